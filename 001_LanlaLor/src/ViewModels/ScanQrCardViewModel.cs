/*
 * Scans a card's QR code and signs in with it. LoadDataAsync requests camera permission and turns
 * on ScanEnable only when permission is granted. Each scan result goes to ScanResultAction, which
 * takes the card guid from the text and asks for the card password. On success it stores the
 * returned access token in settings and opens the personal card.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using static LanlaLor.DAL.DataService;
using LanlaLor.DAL;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZXing;

namespace LanlaLor.ViewModels
{
    class ScanQrCardViewModel: BaseViewModel
    {
        /// <summary>
        /// Результат сканирования qr 
        /// </summary>
        public ICommand ScanResultCommand => MakeRelayCommand(ScanResultAction);

        /// <summary>
        /// Включить сканирование (Нужно для реактивности, скан будет работать только когда страница полностью открылась)
        /// </summary>
        public bool ScanEnable
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Обработать данные
        /// </summary>
        /// <param name="obj"></param>
        private async Task ScanResultAction(object obj)
        {
            // Scanning is turned off before any check, and nothing in this method turns it back
            // on, even after a wrong code or a blank password.
            ScanEnable = false;
            if (obj is Result result)
            {
                if (!result.Text.Contains("cardGuid"))
                {
                    await ShowAlert(null, Tx.T("Pages_QrCodeIncorrect"), "Ok");
                    return;
                }
                // The guid is the text between the first and second "=". For example,
                // "x?cardGuid=abc" gives "abc".
                var guid = result.Text.Split("=")[1];

                // A blank entry returns before the loading indicator is shown.
                var password = await ShowEntryAlert(Tx.T("Pages_PasswordFromTheCard"), null, Tx.T("Dialogs_Cancel"), "Ok", null, InputType.NumericPassword);
                if (string.IsNullOrWhiteSpace(password))
                    return;
                ShowLoading();
                var response = await AccountDataService.AuthByCard(guid, password, CancellationToken);

                if (response.Status == RequestStatus.Ok)
                {
                    SettingsService.AuthorizeToken = response.Data.AccessToken;
                    await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Master);
                }
                else if (response.Status == RequestStatus.BadRequest)
                {
                    await ShowAlert(null, Tx.T("Pages_InvalidCardPassword"), "Ok");
                    await NavigateToAsync(PageNameEnum.Authorization, NavigationModeEnum.Root);
                }
                // Reached for every status, so the indicator is hidden after Ok, BadRequest or any
                // other result. Other statuses show no message.
                HideLoading();
            }
        }


        public override async Task LoadDataAsync()
        {
            (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera)).TryGetValue(Permission.Camera, out var cameraStatus);
            // Only Granted enables scanning. Any other status, or a result with no camera entry,
            // navigates back.
            var isAccessGranted = cameraStatus == PermissionStatus.Granted;
            if (isAccessGranted)
            {
                ScanEnable = true;
            }
            else
            {
                await NavigateBackAsync(nameof(NavigationModeEnum.Normal));
            }
        }

    }
}
