/*
 * Shows the schools of one partner school type and marks them on a map through event bus messages.
 * LoadDataAsync reads the SchoolTypeObject passed as "PartnerSchool" by PartnerSchoolsViewModel
 * and fetches that type's schools by Id. It stores them in PartnerSchool and sends SetMapPin for
 * each school. Tapping a school sends FocusMapPin. Selecting one posts an application with
 * PartnerSchool.UserId, shows an alert and goes back.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services.Localization;

namespace LanlaLor.ViewModels
{
    class PartnerSchoolViewModel : BaseViewModel
    {
        #region Commands

        public ICommand FocusPinCommand => MakeRelayCommand(FocusPinAction);

        public ICommand SelectSchoolCommand => MakeRelayCommand(SelectSchoolAction);
        #endregion

        #region Properties

        public PartnerSchoolObject PartnerSchool { get => Get<PartnerSchoolObject>(); set => Set(value); }

        #endregion

        #region Command Actions

        private async Task FocusPinAction(object obj)
        {
            if(obj is SchoolObject school)
            {
                // The tapped school travels as the FocusMapPin payload. Anything that is not a
                // SchoolObject is ignored.
                await EventBus.SendAsync(Consts.FocusMapPin, school);
            }
        }

        private async Task SelectSchoolAction(object obj)
        {
            if (obj is SchoolObject school)
            {
                ShowLoading();
                // UserId comes from the loaded PartnerSchool, so this relies on LoadDataAsync
                // having succeeded first.
                var response = await AccountDataService.PostPartnerSchool(school.Id, PartnerSchool.UserId, CancellationToken);
                HideLoading();
                if (response.Status == RequestStatus.Ok)
                {
                    await ShowAlert("", string.Format(Tx.T("Pages_Partner_School_Apply_Success"), school.Name), "Ok");
                    // Goes back only after the alert is closed. A failed request leaves the page
                    // open and shows no message.
                    await NavigateBackAsync("Normal");
                }
            }
        }

        #endregion

        #region Methods

        public override async Task LoadDataAsync()
        {
            State = "Loading";
            if (!InternetConnectionStatus)
            {
                State = "InternetConnectionError";
                return;
            }

            // If the navigation parameter is missing, State becomes "Error" without any request
            // being made.
            if (NavigationParams.TryGetValue("PartnerSchool", out SchoolTypeObject schoolType))
            {
                var partnerSchools = await AccountDataService.GetPartnerSchools(schoolType.Id, CancellationToken);
                if (partnerSchools.Status == RequestStatus.Ok && partnerSchools.Data != null)
                {
                    this.PartnerSchool = partnerSchools.Data;

                    // The pins are sent one at a time in list order, each awaited, and State
                    // becomes "Normal" only after the last one.
                    foreach(var school in PartnerSchool.Schools)
                    {
                        await EventBus.SendAsync(Consts.SetMapPin, school);
                    }

                    State = "Normal";
                }
                else
                {
                    State = "Error";
                }
            }
            else
            {
                State = "Error";
            }
        }
        #endregion
    }
}
