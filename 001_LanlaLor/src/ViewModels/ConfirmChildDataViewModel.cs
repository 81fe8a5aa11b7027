/*
 * Steps through the children handed in under the navigation key "Children", one at a time, so that
 * each child's name, patronymic and birthday can be confirmed on the server. CurrentChild and
 * Birthday hold the child being edited. Each successful confirmation flags that child in Children
 * and moves on to the next unconfirmed one. When none remain, the personal card page opens in
 * Master mode.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels
{
    class ConfirmChildDataViewModel : BaseViewModel
    {
        #region Commands

        public ICommand ConfirmCommand => MakeRelayCommand(ConfirmAction);
        #endregion
        #region Properties
        public List<ChildObject> Children { get => Get<List<ChildObject>>(); set => Set(value); }

        public ChildObject CurrentChild { get => Get<ChildObject>(); set => Set(value); }
        public DateTime? Birthday { get => Get<DateTime>(); set => Set(value); }

        #endregion
        #region Actions
        async Task ConfirmAction(object obj)
        {
            // Nothing happens, not even a message, unless both first and last name contain
            // non-whitespace text. The birthday goes to the service split into year, month and
            // day.
            if(!string.IsNullOrWhiteSpace(CurrentChild.FirstName) && !string.IsNullOrWhiteSpace(CurrentChild.LastName))
            {
                ShowLoading();
                var result = await AccountDataService.ConfirmChildData(((int)CurrentChild.Id), CurrentChild.FirstName, CurrentChild.LastName, ((DateTime)Birthday).Year, ((DateTime)Birthday).Month, ((DateTime)Birthday).Day, CurrentChild.Patronymic, CancellationToken);
                // The loading indicator is hidden before the status is checked, so it goes away on
                // success and on failure alike.
                HideLoading();
                if (result.Status == RequestStatus.Ok)
                {
                    Children.FirstOrDefault(x => x.Id == CurrentChild.Id).ConfirmedData = true;
                    
                    // CurrentChild was taken from Children, so the flag set above makes this
                    // lookup skip it. With three children, confirming the first selects the
                    // second; confirming the third yields null and leaves the page.
                    CurrentChild = Children.FirstOrDefault(x => x.ConfirmedData == false);
                    if(CurrentChild == null)
                    {
                        await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Master);
                        return;
                    }
                    // A child with no stored birthday starts from 1 January 2015, the same default
                    // LoadDataAsync uses.
                    Birthday = CurrentChild.Birthday ?? new DateTime(2015, 1, 1);
                }
                else
                {
                    // On failure the same child stays current, so the user can retry.
                    ShowToast(Tx.T("Toast_Unsuccessful"));
                }

            }
        }

        #endregion
        #region Methods

        public async override Task LoadDataAsync()
        {
            await LoadDataLayer(() =>
            {
                if (NavigationParams.TryGetValue("Children", out List<ChildObject> data))
                {
                    Children = data;
                    // Starts with the first child in the list, whatever its ConfirmedData flag.
                    CurrentChild = Children.FirstOrDefault();
                    Birthday = CurrentChild.Birthday ?? new DateTime(2015, 1, 1);
                    State = "Normal";
                    return Task.FromResult(true);
                }
                return Task.FromResult(false);
            });
        }
        #endregion
    }
}
