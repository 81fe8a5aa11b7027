/*
 * Lets the user pick a profile photo from the gallery or the camera and upload it for either the
 * signed-in client or one of the client's children. LoadDataAsync reads the navigation parameters
 * to choose which of the two the page edits, then fills CurrentUser or CurrentChild, the current
 * photo path and the thumbnail address. The picker actions store the chosen file in SelectedFile
 * and CurrentUrl. DoneAction uploads that file for whichever of CurrentUser or CurrentChild is
 * set, checking the user first, and opens the matching card page on success.
 */
using LanlaLor.DAL;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using Plugin.Media;
using Plugin.Media.Abstractions;
using StoreCameraMediaOptions = Plugin.Media.Abstractions.StoreCameraMediaOptions;

namespace LanlaLor.ViewModels
{
    class ProfileImageEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Загрузить картинку из галлереи
        /// </summary>
        public ICommand FromGalleryCommand => MakeRelayCommand(FromGalleryAction);

        /// <summary>
        /// Загрузить картинку с камеры
        /// </summary>
        public ICommand FromCameraCommand => MakeRelayCommand(FromCameraAction);

        public ICommand DoneCommand => MakeRelayCommand(DoneAction);

        /// <summary>
        /// Сменить заставку, если карта уже создавалась
        /// </summary>
        public ICommand ChangeThumbnailCommand => MakeRelayCommand(ChangeThumbnailAction);

        /// <summary>
        /// Адресс текущей фотографии
        /// </summary>
        public string CurrentUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Текущий клиент
        /// </summary>
        public UserObject CurrentUser
        {
            get => Get<UserObject>();
            set => Set(value);
        }

        /// <summary>
        /// Текущий ребенок
        /// </summary>
        public ChildObject CurrentChild
        {
           get => Get<ChildObject>();
           set => Set(value);
        }

        /// <summary>
        /// Выбранное медиа
        /// </summary>
        public MediaFile SelectedFile
        {
            get => Get<MediaFile>();
            set
            {
                // The new value is stored first. A non-null file then hides the thumbnail button,
                // and setting null leaves the button's visibility as it was.
                Set(value);
                if (value != null)
                    ThumbnailVisible = false;
            }
        }

        /// <summary>
        /// Адресс заставки, если есть уже созданный профиль
        /// </summary>
        public string ThumbnailUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Видимость кнопки по загрузке заставки карточки
        /// </summary>
        public bool ThumbnailVisible
        {
            // Stays false until LoadDataAsync finds a non-blank photo path.
            get { return Get<bool>(false); }
            set { Set(value); }
        }

        /// <summary>
        /// Сохранить выбранный файл
        /// </summary>
        /// <param name="obj"></param>
        private async Task DoneAction(object obj)
        {
            // Returns when nothing has been picked or the picked file has no path, so there is
            // nothing to open and no loading indicator is shown.
            if (SelectedFile?.Path == null)
                return;
            ShowLoading();
            var fileName = Path.GetFileName(SelectedFile.Path); 
            // The stream stays open for the whole upload and is disposed asynchronously when the
            // block ends, before the loading indicator is hidden.
            await using (var filestream = File.OpenRead(SelectedFile.Path))
            {
                if (CurrentUser != null)
                {
                    // The flag argument is true on this user branch and false on the child branch.
                    // Only an Ok status navigates, so any other status keeps the page and its
                    // selection.
                    var request = await AccountDataService.UploadImages(CurrentUser.Id, fileName, true, filestream, CancellationToken);
                    if (request.Status == RequestStatus.Ok)
                        await NavigateToAsync(PageNameEnum.UserCard, NavigationModeEnum.Detail);
                }
                else if (CurrentChild != null)
                {
                    var request = await AccountDataService.UploadImages(CurrentChild.Id, fileName, false, filestream, CancellationToken);
                    if (request.Status == RequestStatus.Ok)
                        await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Detail);
                }
            }
            // Reached after both Ok and non-Ok upload results, so the indicator is hidden whether
            // or not navigation happened.
            HideLoading();
        }

        /// <summary>
        /// Загрузить из галлереи
        /// </summary>
        /// <param name="obj"></param>
        private async Task FromGalleryAction(object obj)
        {
            // Any exception from the picker is swallowed, leaving CurrentUrl and SelectedFile
            // unchanged.
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                    return;
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
                if (file == null)
                    return;

                // CurrentUrl is set before SelectedFile, so the preview path changes first and the
                // SelectedFile setter then hides the thumbnail button.
                CurrentUrl = file.Path;
                SelectedFile = file;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Загрузить с камеры
        /// </summary>
        /// <param name="obj"></param>
        private async Task FromCameraAction(object obj)
        {
            // Returns silently when the device has no camera or cannot take photos.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                return;
            try
            {
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions());
                if (file == null)
                    return;

                CurrentUrl = file.Path;
                SelectedFile = file;
            }
            catch (Exception e)
            {
                // Unlike the gallery action, this one writes the exception to the console and
                // rethrows it to the command's caller.
                Console.WriteLine(e);
                throw;
            }
        }

        private async Task ChangeThumbnailAction(object obj)
        {
            // The event is sent before either navigation, even when neither CurrentUser nor
            // CurrentChild is set and no page is opened.
            await EventBus.SendAsync(Consts.ChangeMasterPageStatus);
            if (CurrentUser != null)
            {
                // The thumbnail page receives the object under the key "CurrentUser" here and
                // under "CurrentChild" on the child branch.
                await NavigateToAsync(PageNameEnum.Thumbnail, NavigationModeEnum.Normal, new Dictionary<string, object> { { "CurrentUser", CurrentUser } });
            } 
            else if (CurrentChild != null)
            {
                await NavigateToAsync(PageNameEnum.Thumbnail, NavigationModeEnum.Normal, new Dictionary<string, object> { { "CurrentChild", CurrentChild } });
            }
        }

        public override async Task LoadDataAsync()
        {
            var currentUserRequest = await AccountDataService.CurrentUser(CancellationToken);

            if (currentUserRequest.Status != RequestStatus.Ok)
            {
                // Navigation back is started and loading stops here, so Data is not read when the
                // request failed.
                await NavigateBackAsync(nameof(NavigationModeEnum.Normal));
                return;
            }
            
            // Only the presence of the key is checked and its value is ignored. When both keys are
            // given, the child branch wins. With neither key, the page has no user, no child and
            // no photo.
            if (NavigationParams.TryGetValue("Child", out _))
            {
                // The child is looked up by the id kept in settings. If none matches, CurrentChild
                // and CurrentUrl are null, and string.Format renders the null id as an empty slot.
                CurrentChild = currentUserRequest.Data.Children.FirstOrDefault(x => x.Id == SettingsService.CurrentChildId);
                CurrentUrl = CurrentChild?.PhotoPath;
                ThumbnailUrl = string.Format(Consts.ChildThumbnail, CurrentChild?.Id);
            }
            else if (NavigationParams.TryGetValue("Client", out _))
            {
                CurrentUser = currentUserRequest.Data;
                CurrentUrl = CurrentUser.PhotoPath;
                ThumbnailUrl = string.Format(Consts.UserThumbnail, CurrentUser.Id);
            }

            // Example: a client with a stored photo path gets a visible thumbnail button, while a
            // blank or missing path leaves it at its false default.
            if (!string.IsNullOrWhiteSpace(CurrentUrl))
            {
                ThumbnailVisible = true;
            }
        }
    }
}
