/*
 * Backs the user profile screen. LoadDataAsync fetches the current user and keeps a second copy of
 * its editable fields. ApplyChangesCommand sends only the fields that are filled in and, for most
 * of them, differ from that copy. ChangePasswordCommand changes the password, then clears the
 * session and returns to authorization. The page edits CurrentUser while CurrentUserNotEdited
 * stays as loaded, so the comparison depends on LoadDataAsync having run first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;

namespace LanlaLor.ViewModels
{
    class UserCardViewModel : BaseViewModel
    {
        #region -- Public properties --

        public ICommand ApplyChangesCommand => MakeRelayCommand(ApplyChangesAction);

        public ICommand ChangePasswordCommand => MakeRelayCommand(ChangePasswordAction);

        public ICommand ChangeProfileImageCommand => MakeRelayCommand(ChangeProfileImageAction);

        public string OldPassword
        {
            get => Get<string>();
            set => Set(value);
        }

        public string NewPassword
        {
            get => Get<string>();
            set => Set(value);
        }

        public UserObject CurrentUser
        {
            get => Get<UserObject>();
            set => Set(value);
        }

        public UserObject CurrentUserNotEdited
        {
            get => Get<UserObject>();
            set => Set(value);
        }

        #endregion

        #region -- Async methods --

        private async Task ChangePasswordAction(object o)
        {
            // For these two exact logins the action returns at once, before any loading indicator
            // or request.
            if(SettingsService.Login == "+70000000001" || SettingsService.Login == "+70000000002")
            {
                return;
            }

            ShowLoading(null, true);

            // Both password fields must be non-blank; otherwise no request is made and the
            // indicator is simply shown and hidden.
            if (!string.IsNullOrWhiteSpace(OldPassword) && !string.IsNullOrWhiteSpace(NewPassword))
            {
                var requestResult = await AccountDataService.ChangePassword(OldPassword, NewPassword, CancellationToken);

                if (requestResult.Status == RequestStatus.Ok)
                {
                    await ShowAlert(null, Tx.T("Pages_UserCard_PasswordHasBeenChanged"), "Ok");

                    // After a successful change, the stored child id is reset to 0 and the token
                    // is cleared before navigating, so the Authorization page opens as the new
                    // root without the old session.
                    SettingsService.CurrentChildId = 0; 
                    SettingsService.AuthorizeToken = null;

                    // переходим новый логин сеанса
                    await NavigateToAsync(PageNameEnum.Authorization, NavigationModeEnum.Root);
                }
            }

            HideLoading();
        }

        private async Task ChangeProfileImageAction(object obj)
        {
            // The edit page receives the key Client with a null value.
            await NavigateToAsync(PageNameEnum.ProfileImageEdit, NavigationModeEnum.Normal, new Dictionary<string, object>
            {
                ["Client"] = null,
            });
        }

        /// <summary>
        /// Each field goes out as its own awaited request, one after another. A blank or unchanged
        /// email, VK link or OK link is skipped, as is a null or unchanged birthday.
        /// </summary>
        private async Task ApplyChangesAction(object o)
        {
            ShowLoading(null, true);

            if (!string.IsNullOrWhiteSpace(CurrentUser.Email))
            {
                if(CurrentUserNotEdited.Email != CurrentUser.Email)
                {
                    await AccountDataService.UpdateUserEmail(CurrentUser.Email, CancellationToken);
                }
            }

            if (!string.IsNullOrWhiteSpace(CurrentUser.UrlToVk))
            {
                if (CurrentUserNotEdited.UrlToVk != CurrentUser.UrlToVk)
                {
                    await AccountDataService.UpdateUserVk(CurrentUser.UrlToVk, CancellationToken);
                }
            }

            if (!string.IsNullOrWhiteSpace(CurrentUser.UrlToOk))
            {
                if (CurrentUserNotEdited.UrlToOk != CurrentUser.UrlToOk)
                {
                    await AccountDataService.UpdateUserOk(CurrentUser.UrlToOk, CancellationToken);
                }
            }

            if (CurrentUser.Birthday != null)
            {
                if (CurrentUserNotEdited.Birthday != CurrentUser.Birthday)
                {
                    // Birthday is nullable, so .Value is read only after the null check above. It
                    // is sent as separate year, month and day numbers.
                    await AccountDataService.UpdateUserBirthday(CurrentUser.Birthday.Value.Year, 
                                                                CurrentUser.Birthday.Value.Month, 
                                                                CurrentUser.Birthday.Value.Day,
                                                                CancellationToken);
                }
            }

            // Unlike the fields above, the names are not compared with the loaded copy. All three
            // must be non-blank, and then they are sent together on every apply.
            if (!string.IsNullOrWhiteSpace(CurrentUser.FirstName) && 
                !string.IsNullOrWhiteSpace(CurrentUser.LastName) && 
                !string.IsNullOrWhiteSpace(CurrentUser.MiddleName))
            {
                await AccountDataService.UpdateUserPersonalInfo(CurrentUser.FirstName, CurrentUser.LastName, CurrentUser.MiddleName, CancellationToken);
            }

            HideLoading();
        }

        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            State = LayoutState.Loading;

            if (!InternetConnectionStatus)
            {
                State = LayoutState.InternetConnectionError;
                return;
            }

            var request = await AccountDataService.CurrentUser(CancellationToken);

            if (request.Status == RequestStatus.Ok && request.Data != null)
            {
                CurrentUser = request.Data;

                // A new object is built field by field instead of keeping a reference to
                // CurrentUser, so edits bound to CurrentUser do not change this baseline.
                CurrentUserNotEdited = new UserObject
                {
                    Email = CurrentUser.Email,
                    UrlToVk = CurrentUser.UrlToVk,
                    UrlToFb = CurrentUser.UrlToFb,
                    UrlToOk = CurrentUser.UrlToOk,
                    FirstName = CurrentUser.FirstName,
                    LastName = CurrentUser.LastName,
                    MiddleName = CurrentUser.MiddleName,
                    Birthday = CurrentUser.Birthday,
                };

                State = LayoutState.Normal;

                return;
            }

            State = LayoutState.Error;
        }

        #endregion
    }
}
