/*
 * Drives the sign-in screen. It holds the entered phone login and password, and its commands sign
 * in, open the registration, QR scanning, selection and password reset pages, compose a support
 * email and toggle password visibility. Signing in stores the login and the encrypted password in
 * settings, then calls the account service with the plain password. On success it saves the access
 * token and expiry, starts push token registration without waiting for it, and routes to the offer
 * agreements page when the server returns any, or to the personal card page otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels
{
    public class AuthorizationViewModel : BaseViewModel
    {
        #region -- Public properties --

        /// <summary>
        /// Each command property returns one cached instance, because MakeRelayCommand keys its
        /// cache by the name of this property.
        /// </summary>
        public ICommand LoginCommand => MakeRelayCommand(LoginAction);
        public ICommand RegistrationCommand => MakeRelayCommand(RegistrationAction);
        public ICommand WriteEmailToSupportCommand => MakeRelayCommand(WriteEmailToSupportAction);
        public ICommand RememberPasswordCommand => MakeRelayCommand(RememberPasswordAction);
        public ICommand ScanQrCommand => MakeRelayCommand(ScanQrAction);
        public ICommand SelectionCommand => MakeRelayCommand(SelectionAction);

        public ICommand HideShowPassCommand => MakeRelayCommand(HideShowPassAction);

        public AuthorizationViewModel()
        {
            // Creating this view model clears the selection-opened flag in settings.
            SettingsService.IsSelectionOpened = false;
        }

        public string Password
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Login
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool SelectionVisible
        {
            get => Get(false);
            set => Set(value);
        }

        public bool IsPassShown
        {
            get => Get(false);
            set => Set(value);
        }

        public string CurrentVersion => Get(VersionTracking.CurrentVersion);

        #endregion

        #region -- Private helpers --

        private async Task WriteEmailToSupportAction(object obj)
        {
            try
            {
                // Opens a draft with an empty subject and body, addressed only to the support
                // address. Any failure, including a device without email, is swallowed and the
                // command ends quietly.
                await Email.ComposeAsync(string.Empty, string.Empty, new[] { Consts.SupportEmail });
            }
            catch (FeatureNotSupportedException ex)
            {
                // Email is not supported on this device
            }
            catch (System.Exception ex)
            {
                // Some other exception occurred
            }
        }

        private async Task RegistrationAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.Registration);
        }

        private async Task ScanQrAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.ScanQrCard);
        }

        private async Task SelectionAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.Selection);
        }

        private async Task RememberPasswordAction(object obj)
        {
            // The trimmed value is written back, so the field shows it and the checks below use
            // it. A null login stays null.
            Login = Login?.Trim();
            // An empty login, or either of these two fixed numbers, gets a prompt to enter a phone
            // number instead of a reset.
            if (string.IsNullOrEmpty(Login) || Login == "+70000000001" || Login == "+79999999999")
            {
                await ShowAlert(null, Tx.T("Pages_Login_Messages_PhoneNumberPlease"), "Ok");
            }
            else
            {
                // The confirmation text is the localized question with the login appended. Only a
                // yes answer opens the reset page, which receives the login under the key Phone.
                if (await ShowQuestion(null, Tx.T("Pages_Login_Messages_DoWantRecoveryPsw") + Login, Tx.T("Dialogs_Yes"), Tx.T("Dialogs_No")))
                {
                    await NavigateToAsync(PageNameEnum.ResetPassword, NavigationModeEnum.Normal, new Dictionary<string, object> { { "Phone", Login } });
                }
            }
        }

        private async Task LoginAction(object arg)
        {
            // Settings are written before validation and before the request, so they hold the
            // entered login and the encrypted password whatever the outcome.
            SettingsService.Login = Login;
            SettingsService.Password = EncryptService.Encrypt(Password, Consts.EncryptPassKey);
            LoginValidation();
            await LoginRequest();
        }

        private async Task LoginRequest()
        {
            ShowLoading();
            // The loading indicator is hidden as soon as the authorization call returns, before
            // any of the follow-up calls.
            var result = await AccountDataService.Authorization(Login, Password,CancellationToken);
            HideLoading();
            if (result.Status == RequestStatus.Ok && result.Data != null)
            {
                SettingsService.AuthorizeToken = result.Data.AccessToken;
                // A missing expiry is stored as the default value of its type.
                SettingsService.AuthorizeTokenExpiredDate = result.Data.Expires.GetValueOrDefault();
                // This call is not awaited, so push token registration runs on its own while the
                // agreements request goes ahead.
                getFcmToken();
                var response = await AccountDataService.GetOfferAgreements(CancellationToken);
                if (response.Status == RequestStatus.Ok && response.Data != null && response.Data.Any())
                {
                    // Navigation is awaited before the agreements list is sent, so the message
                    // goes out only after the root page change has completed.
                    await NavigateToAsync(PageNameEnum.OfferAgreement,NavigationModeEnum.Root);
                    EventBus.Send(Consts.OpenOfferAgreements, response.Data.ToList());
                }
                else
                {
                    await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Master);
                }
            }
            else
            {
                // Any non-Ok status or missing data shows the same wrong-credentials toast.
                ShowToast(Tx.T("Pages_Login_Messages_Wrong"));
            }
        }

        private void LoginValidation()
        {
            if (string.IsNullOrEmpty(Login))
            {
                ShowToast(Tx.T("Pages_Login_Messages_NoPhoneError"));
            }
            else if (string.IsNullOrEmpty(Password))
            {
                ShowToast(Tx.T("Pages_Login_Messages_NoPasswordError"));
            }
        }

        private async void getFcmToken()
        {
            string my_token = await CrossFirebasePushNotification.Current?.GetTokenAsync();
            // A non-empty token is kept in settings and sent to the account service with the value
            // 1.
            if (!string.IsNullOrEmpty(my_token))
            {
                SettingsService.FirebaseToken = my_token;
                await AccountDataService.SendFirebaseToken(my_token, 1);
            }
        }

        private Task HideShowPassAction()
        {
            // Flips visibility synchronously and returns a completed task to fit the parameterless
            // command overload.
            IsPassShown = !IsPassShown;
            return Task.CompletedTask;
        }

        #endregion
    }
}
