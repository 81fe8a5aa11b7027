/*
 * Collects registration details for a client and one child, checks them and registers the account.
 * LoadDataAsync fills the city list that CurrentCity is picked from. The Password setter keeps the
 * length hint in step as the user types. RegistrationAction runs its checks in a fixed order,
 * calls Register only when all of them pass, and then moves to the authorization page.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services.Localization;

namespace LanlaLor.ViewModels
{
    public class RegistrationViewModel : BaseViewModel
    {
        /// <summary>
        /// Регистрация
        /// </summary>
        public ICommand RegistrationCommand => MakeRelayCommand(RegistrationAction);

        /// <summary>
        /// Коллекция городов
        /// </summary>
        public ObservableCollection<CityObject> CitiesCollection
        {
            get => Get<ObservableCollection<CityObject>>();
            set => Set(value);
        }

        /// <summary>
        /// Текущий город
        /// </summary>
        public CityObject CurrentCity
        {
            get => Get<CityObject>();
            set => Set(value);
        }

        /// <summary>
        /// Выбранный спортивный зал
        /// </summary>
        public SchoolObject CurrentSchool
        {
            get => Get<SchoolObject>();
            set => Set(value);
        }

        /// <summary>
        /// Имя заказчика
        /// </summary>
        public string ClientName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Имя ребенка
        /// </summary>
        public string ChildName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Логин (телефон)
        /// </summary>
        public string Login
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password
        {
            get => Get<string>();
            set
            {
                Set(value);
                // Example: "abc" (3 characters) or a blank value keeps the hint shown, and a
                // 10-character password hides it. RegistrationAction checks the same limit of 10
                // again.
                IsPassLengthPromptVisible = string.IsNullOrWhiteSpace(Password) || Password?.Length < 10;
            }
        }

        /// <summary>
        /// Статус согласия с условиями
        /// </summary>
        public bool AcceptRegisterTerms
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Видимость подсказки с длиной пароля
        /// </summary>
        public bool IsPassLengthPromptVisible
        {
            // Defaults to true, so the hint is visible before any password is entered.
            get => Get<bool>(true);
            set => Set(value);
        }

        /// <summary>
        /// Регистрация
        /// </summary>
        /// <param name="obj"></param>
        private async Task RegistrationAction(object obj)
        {
            // City and school are not part of this check. The city is checked later, and the
            // school is optional.
            if (string.IsNullOrWhiteSpace(ChildName)
                || string.IsNullOrWhiteSpace(ClientName)
                || string.IsNullOrWhiteSpace(Password)
                || string.IsNullOrWhiteSpace(Login))
            {
                await ShowAlert(null, Tx.T("Pages_Register_All_fields_must_filled"), "Ok");
                return;
            }
            ShowLoading();
            // The phone check runs before the password-length and city checks, so a registered
            // number is reported even when those fields are also wrong. A Data value of true means
            // the number is already taken.
            var checkPhone = await AccountDataService.CheckRegisteredPhone(Login, CancellationToken);
            HideLoading();

            if (checkPhone.Data)
            {
                await ShowAlert(null, Tx.T("Pages_PhoneAlreadyRegistered"), "Ok");
                return;
            }

            if (Password.Length < 10)
            {
                await ShowAlert(null, Tx.T("Pages_Login_Messages_PasswordLenghtError"), "Ok");
                return;
            }

            // A missing city and a city with Id 0 both count as not selected.
            if ((CurrentCity?.Id ?? 0) == 0)
            {
                await ShowAlert(null, Tx.T("Pages_Login_Messages_SelectCity"), "Ok");
                return;
            }

            ShowLoading();
            // The city id is cast to int, and a missing school is sent as 0. The 3 and "Football"
            // arguments are the same for every registration.
            var request = await AccountDataService.Register((int)(CurrentCity?.Id ?? 0), CurrentSchool?.Id ?? 0, ClientName,
                ChildName, Login, 3, "Football", Password, CancellationToken
            );
            HideLoading();

            // Only an Ok status shows the toast and navigates. Any other status leaves the form as
            // filled, with no message.
            if (request.Status == RequestStatus.Ok)
            {
                ShowToast(Tx.T("Pages_Login_Successful_Registration"));
                await NavigateToAsync(PageNameEnum.Authorization, NavigationModeEnum.Normal);
            }
        }

        /// <summary>
        /// Загрузка данных
        /// </summary>
        /// <returns></returns>
        public override async Task LoadDataAsync()
        {
            State = "Loading";
            var result = await AccountDataService.GetCities("Football", Language, CancellationToken);
            if (result.Status == RequestStatus.Ok)
            {
                CitiesCollection = new ObservableCollection<CityObject>(result.Data);
            }
            else
            {
                // A failed request still sets an empty collection, so the city list is never null.
                // State returns to Normal in either case.
                CitiesCollection = new ObservableCollection<CityObject>();
            }
            State = "Normal";
        }
    }
}
