/*
 * Resets a password with a code sent by SMS. When given a Phone navigation parameter,
 * LoadDataAsync asks the server to generate the code and stores the phone. ResetAction then checks
 * the two new passwords, sends the phone, both passwords and the code, and goes back on success.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using static LanlaLor.DAL.DataService;
using LanlaLor.DAL;
using LanlaLor.Helpers;
using LanlaLor.Services.Localization;

namespace LanlaLor.ViewModels
{
    class ResetPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Сменить пароль
        /// </summary>
        public ICommand ResetCommand => MakeRelayCommand(ResetAction);
        
        /// <summary>
        /// Номер телефона
        /// </summary>
        public string Phone { get; set; }
        
        /// <summary>
        /// Новый пароль
        /// </summary>
        public string NewPassword
        {
            get => Get<string>();
            set => Set(value);
        }
        
        /// <summary>
        /// Подтверждение нового пароля
        /// </summary>
        public string NewPasswordConfirmation
        {
            get => Get<string>();
            set => Set(value);
        }
        
        /// <summary>
        /// Код из смс
        /// </summary>
        public string CodeWithSms
        {
            get => Get<string>();
            set => Set(value);
        }
        
        /// <summary>
        /// Видимость подсказки о несоответствии пароля
        /// </summary>
        public bool ValidationVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Сменить пароль
        /// </summary>
        /// <param name="obj"></param>
        private async Task ResetAction(object obj)
        {
            // Two null passwords compare equal and pass this check, then fail the length check
            // below.
            if (NewPassword != NewPasswordConfirmation)
            {
                ValidationVisible = true;
                return;
            }

            // Example: a matching "12345" passes the equality check but has length 5, so the
            // method returns without a message and ValidationVisible keeps its previous value.
            if ((NewPassword?.Length ?? 0) < 10)
                return;

            ValidationVisible = false;
            ShowLoading();
            var result = await AccountDataService.ResetPassword(Phone, NewPassword, NewPasswordConfirmation, CodeWithSms, CancellationToken);
            HideLoading();
            if (result.Status == RequestStatus.Ok)
            {
                await NavigateBackAsync(nameof(NavigationModeEnum.Normal));
            } else
            {
                await ShowAlert(null, Tx.T("Pages_ResetPassword_IncorrectSmsCode"), "Ok");
            }
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // Without a Phone parameter, no code is requested and the lambda returns false.
                if (NavigationParams.TryGetValue("Phone", out string phone))
                {
                    var result = await AccountDataService.ResetPasswordGenerateCode(phone, CancellationToken);
                    // The phone is stored before the status check, so it is kept even when code
                    // generation fails and the page navigates back.
                    Phone = phone;
                    if (result.Status != RequestStatus.Ok)
                    {
                        await ShowAlert(null, Tx.T("Pages_ResetPassword_IncorrectPhone"), "Ok");
                        await NavigateBackAsync(nameof(NavigationModeEnum.Normal));
                        return false;
                    }
                    State = "Normal";
                    return true;
                }
                return false;
            });
        }
    }
}
