/*
 * Shows a skills card image passed in by navigation and lets the user share it as a PNG file or
 * save it to the gallery. LoadDataAsync copies the bytes from the skillsCardImg navigation
 * parameter into SillsCardImg. Both commands return early while that property is null.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using NativeMedia;
using System.IO;
using System;

namespace LanlaLor.ViewModels
{
    public class SkillsCardViewModel : BaseViewModel
    {
        /// <summary>
        /// Image bytes from navigation; null until LoadDataAsync finds them.
        /// </summary>
        public byte[] SillsCardImg { get => Get<byte[]>(default); set => Set(value); }

        public ICommand SaveSkillsCardCommand { get => MakeRelayCommand(SaveSkillsCardAction); }

        public ICommand ShareSkillsCardCommand { get => MakeRelayCommand(ShareSkillsCardAction); }

        /// <summary>
        /// Метод вызывается при открытии страницы
        /// </summary>
        public override async Task LoadDataAsync()
        {
            State = "Loading";

            // Если нет интернет соединения выходим с ошибкой
            if (InternetConnectionStatus == false)
            {
                State = "InternetConnectionError";
                return;
            }

            // Only a byte array under the skillsCardImg key is accepted. A missing key or a value
            // of another type falls through to the Error state.
            if (NavigationParams.TryGetValue("skillsCardImg", out var skillsCardImg))
            {
                if (skillsCardImg is byte[] skillsCardByte)
                {
                    if (skillsCardImg != null)
                    {
                        SillsCardImg = skillsCardByte;
                        // Waits one second before switching to Normal.
                        await Task.Delay(1000);
                        State = "Normal";
                        return;
                    }
                }
            }

            // Что - то пошло не так :(
            State = "Error";
        }

        /// <summary>
        /// Writes the image to the cache directory under a name made of a new GUID and the
        /// lower-cased school type, so each share gets a distinct file. It then opens the system
        /// share sheet for that file. Any exception is caught and ignored.
        /// </summary>
        async Task ShareSkillsCardAction()
        {
            if (SillsCardImg == null)
                return;

            try
            {
                string fileName = Path.Combine(FileSystem.CacheDirectory, $"{Guid.NewGuid()}_{Consts.SchoolTypeValue.ToString().ToLower()}_skills_card.png");
                await File.WriteAllBytesAsync(fileName, SillsCardImg);

                var share = new ShareFileRequest()
                {
                    Title = "",
                    File = new ShareFile(fileName)
                };
                await Share.RequestAsync(share);
            }
            catch (Exception)
            {
            }
        }

        async Task SaveSkillsCardAction()
        {
            // Saving needs SaveMediaPermission and an image; otherwise it returns without a
            // message. The bytes then go to the gallery with the same naming scheme as sharing,
            // followed by a Saved toast.
            if (await Permissions.RequestAsync<SaveMediaPermission>() != PermissionStatus.Granted || SillsCardImg == null)
                return;

            // Сохраняем файл
            await MediaGallery.SaveAsync(MediaFileType.Image, SillsCardImg, $"{Guid.NewGuid()}_{Consts.SchoolTypeValue.ToString().ToLower()}_skills_card.png");

            // Сообщение "Сохранено"
            ShowToast(Tx.T("Pages_Saved"));
        }
    }
}
