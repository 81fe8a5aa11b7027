/*
 * Saves an edited profile picture for either a child or the user. LoadDataAsync picks the subject
 * from navigation parameters and sets the current and thumbnail URLs. The constructor's EventBus
 * subscription makes SaveAction run whenever the editor sends image bytes under
 * Consts.SendImageFromEditor. SaveAction then uploads the bytes for whichever subject was set and
 * returns to that subject's card page.
 */
using System;
using System.Threading.Tasks;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    class ThumbnailViewModel : BaseViewModel
    {
        #region -- Constructors --

        public ThumbnailViewModel()
        {
            EventBus.Subscribe<byte[]>(this, Consts.SendImageFromEditor, async x => await SaveAction(x), EventBus.EventType.Default);
        }

        #endregion

        #region -- Public properties --

        public string CurrentUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        public string ThumbnailUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        public UserObject CurrentUser
        {
            get => Get<UserObject>();
            set => Set(value);
        }

        public ChildObject CurrentChild
        {
            get => Get<ChildObject>();
            set => Set(value);
        }

        #endregion

        #region -- Private helpers --

        private async Task SaveAction(byte[] value)
        {
            // An empty byte array is ignored before any loading indicator is shown.
            if(value.Length == 0)
            {
                return;
            }
           
            ShowLoading(null, true);

            // The user branch is checked first. LoadDataAsync sets only one of CurrentUser or
            // CurrentChild per load, because it returns as soon as it finds the child. The flag
            // passed to UploadThumbnail is false for the user and true for the child.
            if (CurrentUser != null)
            {
                var requestResult = await AccountDataService.UploadThumbnail(CurrentUser.Id, false, "image.jpg", value, CancellationToken);

                if (requestResult.Status == RequestStatus.Ok)
                {
                    await NavigateToAsync(PageNameEnum.UserCard, NavigationModeEnum.Detail);
                }
            }
            else if(CurrentChild != null)
            {
                var requestResult = await AccountDataService.UploadThumbnail((int)CurrentChild.Id, true, "image.jpg", value, CancellationToken);

                if (requestResult.Status == RequestStatus.Ok)
                {
                    // Only the child branch broadcasts UpdateThumbnail, using the same child
                    // thumbnail URL that LoadDataAsync built, before it navigates back to the
                    // personal card.
                    await EventBus.SendAsync(Consts.UpdateThumbnail, string.Format(Consts.ChildThumbnail, CurrentChild.Id));

                    await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Detail);
                }
            }

            // Loading is hidden in every case, including a failed upload or when neither subject
            // is set.
            HideLoading();
        }

        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            // The lookup is synchronous, so the lambda wraps its bool in Task.FromResult. A
            // CurrentChild parameter wins over CurrentUser, and finding neither returns false to
            // LoadDataLayer.
            await LoadDataLayer(() =>
            {
                if (NavigationParams.TryGetValue("CurrentChild", out ChildObject child))
                {
                    CurrentUrl = child.PhotoPath;
                    ThumbnailUrl = string.Format(Consts.ChildThumbnail, child.Id);

                    CurrentChild = child;

                    State = LayoutState.Normal;
                    return Task.FromResult(true);
                }

                if (NavigationParams.TryGetValue("CurrentUser", out UserObject user))
                {
                    CurrentUrl = user.PhotoPath;
                    ThumbnailUrl = string.Format(Consts.UserThumbnail, user.Id);

                    CurrentUser = user;

                    State = LayoutState.Normal;

                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });
        }

        #endregion
    }
}
