/*
 * This view model backs an insurance list. LoadDataAsync fetches the current child's insurances
 * inside LoadDataLayer, keeps at most four of them with active ones first, and sets State to
 * "NoData" or "Normal". One command asks through an action sheet whether to buy or add an
 * insurance and then navigates to the matching page. The other command opens the detail page for a
 * tapped item, passing that item under the "Insurance" key.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Insurance;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;


namespace LanlaLor.ViewModels.Insurance
{
    class InsurancesViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// This expression-bodied property calls MakeRelayCommand on every get.
        /// </summary>
        public ICommand CreateInsuranceCommand =>
            MakeRelayCommand(CreateInsuranceAction);

        public ICommand InsuranceDetailCommand =>
            MakeRelayCommand(InsuranceDetailAction);

        public List<InsuranceObject> Insurances
        {
            get => Get<List<InsuranceObject>>();
            set => Set(value);
        }

        #endregion
        #region Commands

        private async Task CreateInsuranceAction(object obj)
        {
            // ShowSheet returns the chosen caption. It is compared below against the same
            // literals, so a caption must be changed in both places. Cancelling matches neither
            // branch, so nothing happens.
            var res = await ShowSheet(null, "Отмена", null, "Купить страховку", "Добавить страховку");

            if (res == "Купить страховку")
            {
                await NavigateToAsync(PageNameEnum.BuyInsurance);
            }
            else if (res == "Добавить страховку")
            {
                await NavigateToAsync(PageNameEnum.CustomInsurance);
            }
        }

        private async Task InsuranceDetailAction(object obj)
        {
            if (obj is InsuranceObject insuranceObject)
            {
                // Items without an OrderId do not navigate anywhere.
                if (insuranceObject.OrderId.HasValue)
                {
                    await NavigateToAsync(PageNameEnum.InsuranceDetail, NavigationModeEnum.Normal, 
                    new Dictionary<string, object>
                    {
                        { "Insurance", insuranceObject }
                    });

                }
            }
        }
        #endregion

        public override async Task LoadDataAsync()
        {

            await LoadDataLayer(async () =>
           {
               var requestResult = await AccountDataService.GetInsurances(SettingsService.CurrentChildId,CancellationToken);
               if (requestResult.Status == RequestStatus.Ok && requestResult.Data != null)
               {
                   // Sorting a bool in descending order puts true first, and the sort is stable.
                   // For example, with six items of which the third and fifth are active, the list
                   // becomes the third, the fifth, the first and the second.
                   Insurances = requestResult.Data.OrderByDescending( x => x.IsActive).Take(4).ToList();

                   // Insurances is assigned before the state is chosen, so an empty list is still
                   // stored.
                   if (!requestResult.Data.Any())
                   {
                       State = "NoData";
                   }
                   else
                   {
                       State = "Normal";
                   }

                   return true;
               }

               return false;

           });
        }
       

    
    }
}
