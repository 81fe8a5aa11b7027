/*
 * Loads the coaches of the child whose id is held in SettingsService and exposes them as a list.
 * Picking an item in that list opens the coach detail page, with the chosen coach passed under the
 * key "SelectedCoach". LoadDataAsync runs the fetch inside LoadDataLayer and reports success to it
 * as a boolean.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class CoachesViewModel : BaseViewModel
    {
        #region Commands

        public ICommand SelectCoachCommand => MakeRelayCommand(SelectCoachAction);

        #endregion

        #region Properties

        public List<CoachObject> Coaches { get => Get<List<CoachObject>>(); set => Set(value); }

        public bool IsTeachers { get => Get<bool>(); set => Set(value); }

        #endregion

        #region Actions

        /// <summary>
        /// Expects the list's SelectedItemChangedEventArgs. Any other parameter, or a selected item
        /// that is not a CoachObject, leaves the page where it is.
        /// </summary>
        async Task SelectCoachAction(object obj)
        {
            if (obj is SelectedItemChangedEventArgs selectedItemChangedEventArgs)
            {
                if (selectedItemChangedEventArgs.SelectedItem is CoachObject coachObject)
                {
                    await NavigateToAsync(Helpers.PageNameEnum.CoachDetail, Helpers.NavigationModeEnum.Normal, new Dictionary<string, object>() { { "SelectedCoach", coachObject } });
                }
            }
        }
        void setSchoolSpecificSettings()
        {
        }
        #endregion

        #region Methods

        public async override Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                setSchoolSpecificSettings();
                var result = await AccountDataService.GetChildCoaches(SettingsService.CurrentChildId, CancellationToken);
                // Only an Ok status with non-null data counts as loaded. Any other outcome returns
                // false and leaves Coaches and State as they were.
                if (result.Status == RequestStatus.Ok && result.Data != null)
                {
                    Coaches = new List<CoachObject>(result.Data);
                    State = "Normal";
                    return true;
                }

                return false;
            });
        }

        #endregion

    }
}
