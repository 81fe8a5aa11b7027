/*
 * Runs the insurance purchase form. The user picks a period type, start and end dates, a coverage
 * sum on a slider, and either lesson-only or around-the-clock cover, and the form shows the price
 * the server returns. Every input change leads to UpdateCost, and CanRequest debounces those calls
 * so a burst of changes makes one server call. ChangePolicyType and DaysValidation keep the end
 * date within the period's maximum span before a price is requested. BuyAction passes the choices
 * on to the detail-data page.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.DAL.Enums;
using LanlaLor.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using System.ComponentModel;
using LanlaLor.UI.Helpers;
using Color = Xamarin.Forms.Color;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance;
using LanlaLor.UI;
using LanlaLor.UI.Styles;
using LanlaLor.Services;

namespace LanlaLor.ViewModels.Insurance
{
    internal class BuyInsuranceViewModel : BaseViewModel
    {
        /// <summary>
        /// Each UpdateCost call increments this counter. CanRequest takes a snapshot of it and
        /// treats any later change as a newer request that replaces the current one.
        /// </summary>
        private int _requestCount;

        public List<string> InsurancePeriods
        {
            get => Get<List<string>>();
            set => Set(value);
        }

        public ICommand OnlyLessonsButtonCommand => MakeRelayCommand(OnlyLessonsButtonAction);
        public ICommand AroundTheClockButtonCommand => MakeRelayCommand(AroundTheClockButtonAction);
        public ICommand BuyCommand => MakeRelayCommand(BuyAction);

        /// <summary>
        /// The two button colors are also the selection state. The chosen button has
        /// MainStyle.ColorPrimary and the other is Gray. Requests send 1 when
        /// OnlyLessonsButtonColor is Gray (around the clock chosen) and 0 otherwise.
        /// </summary>
        public Color OnlyLessonsButtonColor
        {
            get => Get<Color>(MainStyle.ColorPrimary);
            set => Set(value);
        }
        public Color AroundTheClockButtonColor
        {
            get => Get<Color>(Xamarin.Forms.Color.Gray);
            set => Set(value);
        }
        public Color DatePickerMaxDaysColor
        {
            get => Get<Color>(Xamarin.Forms.Color.Gray);
            set => Set(value);
        }
        public string DatePickerMaxDaysStr
        {
            get => Get<string>();
            set => Set(value);
        }
        /// <summary>
        /// Coverage sum, 50000 until it is set. Each change starts a new price calculation.
        /// </summary>
        public int RangeSliderValue
        {
            get => Get<int>(50000);
            set
            {
                Set(value);
                UpdateCost();
            }
        }
        public bool PolicyEndDateIsEnable
        {
            get => Get<bool>(false);
            set => Set(value);
        }
        public bool CostVisible
        {
            get => Get<bool>(false);
            set => Set(value);
        }
        public string CostText
        {
            get => Get<string>();
            set => Set(value);
        }
        public int Cost
        {
            get => Get<int>(0);
            set => Set(value);
        }
        /// <summary>
        /// Defaults to tomorrow. In the Year period the end picker is disabled, so moving the start
        /// also moves the end to start plus 363 days.
        /// </summary>
        public DateTime PolicyStartDate
        {
            get => Get<DateTime>(DateTime.Now.AddDays(1));
            set
            {
                Set(value);

                if (_selectedInsurancePeriod == InsurancePeriodEnum.Year)
                {
                    ChangePolicyType();
                }

                DaysValidation();
            }
        }
        /// <summary>
        /// A value on or before the start is not stored. ChangePolicyType resets the end to the
        /// period's default span instead.
        /// </summary>
        public DateTime PolicyEndDate
        {
            get => Get<DateTime>(DateTime.Now.AddDays(1));
            set
            {
                if (value <= PolicyStartDate)
                {
                    ChangePolicyType();
                }
                else
                {
                    Set(value);

                    DaysValidation();
                }
            }
        }
        /// <summary>
        /// Exposed as Description text so it matches the InsurancePeriods items. A non-null value
        /// is parsed back to the enum and reapplies that period's end date and hint.
        /// </summary>
        public string SelectedInsurancePeriod
        {
            get => _selectedInsurancePeriod.GetAttributeOfType<DescriptionAttribute>().Description;
            set
            {
                if (value != null)
                {
                    _selectedInsurancePeriod = value.GetValueFromDescription<InsurancePeriodEnum>();
                    ChangePolicyType();
                }
                Set(value);

            }
        }

        private InsurancePeriodEnum _selectedInsurancePeriod = InsurancePeriodEnum.Once;

        public BuyInsuranceViewModel()
        {
            InsurancePeriods = ((InsurancePeriodEnum[])Enum.GetValues(typeof(InsurancePeriodEnum))).Cast<Enum>().Select(
                val => val.GetAttributeOfType<DescriptionAttribute>().Description).ToList();
        }

        /// <summary>
        /// Hides the price and shows a calculating label, then waits for the debounce. If a newer
        /// call arrives in that time, this call quits and the newer one sets the label. On a failed
        /// request the price stays hidden.
        /// </summary>
        private async void UpdateCost()
        {
            _requestCount++;

            CostVisible = false;

            CostText = "Считаем...";

            if (!await CanRequest())
            {
                return;
            }

            var result = await AccountDataService.InsuranceCalc(PolicyStartDate.ToString("MM.dd.yyyy"),
                                                        PolicyEndDate.ToString("MM.dd.yyyy"),
                                                        RangeSliderValue,
                                                        (int)_selectedInsurancePeriod,
                                                        OnlyLessonsButtonColor == Color.Gray ? 1 : 0,
                                                        CancellationToken);

            if (result.Status == RequestStatus.Ok)
            {
                Cost = (int)result.Data.InsuranceSum;

                CostVisible = true;

                CostText = "Стоимость: ";
            }
        }

        /// <summary>
        /// Maximum spans in days: Once 29, Year 363, Camp 89. These match the spans
        /// ChangePolicyType sets. Any other period passes unchecked.
        /// </summary>
        private void DaysValidation()
        {
            bool canRequest = true;

            switch (_selectedInsurancePeriod)
            {
                case InsurancePeriodEnum.Once:
                    canRequest = DateCheck(29);
                    break;
                case InsurancePeriodEnum.Year:
                    canRequest = DateCheck(363);
                    break;
                case InsurancePeriodEnum.Camp:
                    canRequest = DateCheck(89);
                    break;
            }

            if (canRequest)
                UpdateCost();
        }
        /// <summary>
        /// Example: start on the 1st and end on the 31st gives 30 days, which is over the Once
        /// limit of 29. The hint turns red and no price is requested. An end on the 30th gives 29,
        /// which passes.
        /// </summary>
        private bool DateCheck(int days)
        {
            if ((PolicyEndDate - PolicyStartDate).TotalDays > days)
            {
                DatePickerMaxDaysColor = Color.Red;

                return false;
            }
            else
            {
                DatePickerMaxDaysColor = Color.Gray;

                return true;
            }
        }

        /// <summary>
        /// Polls _requestCount on a pool thread for 1500 ms. It returns false as soon as the count
        /// differs from the value read at the start. With three quick changes, the first two calls
        /// drop out, and the third reaches the server if nothing else changes for 1.5 s.
        /// </summary>
        private async Task<bool> CanRequest()
        {
            return await Task.Run(() =>
            {
                int requestCount = _requestCount;

                var timer = new System.Diagnostics.Stopwatch();

                timer.Start();

                while (timer.Elapsed.TotalMilliseconds < 1500d)
                {
                    if (requestCount != _requestCount)
                    {
                        timer.Stop();
                        return false;
                    }
                }
                timer.Stop();
                return true;
            });
        }

        private async Task OnlyLessonsButtonAction()
        {
            OnlyLessonsButtonColor = MainStyle.ColorPrimary;

            AroundTheClockButtonColor = Color.Gray;

            UpdateCost();
        }

        private async Task AroundTheClockButtonAction()
        {
            AroundTheClockButtonColor = MainStyle.ColorPrimary;

            OnlyLessonsButtonColor = Color.Gray;

            UpdateCost();
        }

        /// <summary>
        /// Uses the same date format and coverage flag as the price request, with SchoolType fixed
        /// at 0. FillInsuranceDetailDataViewModel reads the DTO under the "Insurance" key.
        /// </summary>
        private async Task BuyAction()
        {
            var insuranceRequestDto = new InsuranceRequestDto
            {
                ChildId = (int)SettingsService.CurrentChildId,
                StartDate = PolicyStartDate.ToString("MM.dd.yyyy"),
                EndDate = PolicyEndDate.ToString("MM.dd.yyyy"),
                Type = OnlyLessonsButtonColor == Color.Gray ? 1 : 0,
                Sum = RangeSliderValue,
                SchoolType = 0,
                InsurancePeriod = (int)_selectedInsurancePeriod
            };

            await NavigateToAsync(PageNameEnum.FillInsuranceDetailData, NavigationModeEnum.Normal, new Dictionary<string, object>
                {
                    { "Insurance", insuranceRequestDto }
                });
        }

        /// <summary>
        /// Moves the end date to start plus 363, 29 or 89 days and disables the picker only for
        /// Year. Setting PolicyEndDate already triggers UpdateCost through DaysValidation. The
        /// debounce merges that call with the one at the end.
        /// </summary>
        private void ChangePolicyType()
        {
            PolicyEndDateIsEnable = true;

            if (_selectedInsurancePeriod == InsurancePeriodEnum.Year)
            {
                DatePickerMaxDaysStr = "Страховой полис действителен в течении одного года вне зависимости от того, занимается ли ребёнок в нашей школе или нет.";

                PolicyEndDateIsEnable = false;

                PolicyEndDate = PolicyStartDate.AddDays(363);
            }
            else if (_selectedInsurancePeriod == InsurancePeriodEnum.Once)
            {
                DatePickerMaxDaysStr = "Максимальная продолжительность данного страхового полиса - 30 дней.";

                PolicyEndDate = PolicyStartDate.AddDays(29);
            }
            else if (_selectedInsurancePeriod == InsurancePeriodEnum.Camp)
            {
                DatePickerMaxDaysStr = "Максимальная продолжительность данного страхового полиса - 90 дней.";

                PolicyEndDate = PolicyStartDate.AddDays(89);
            }

            UpdateCost();
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                State = LoadStateEnum.Normal.ToString();

                return true;
            });
        }
    }
}
