/*
 * Loads the visit list for a subscription that arrives in navigation parameters under the key
 * Subscription, which SubscriptionsViewModel.ShowVisitAction supplies, and exposes it through
 * SubscriptionVisit.
 */
using System.Linq;
using System.Threading.Tasks;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    public class SubscriptionVisitViewModel : BaseViewModel
    {
        #region -- Public properties --

        public SubscriptionVisitObject SubscriptionVisit
        {
            get => Get<SubscriptionVisitObject>();
            set => Set(value);
        }

        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // A missing Subscription parameter, a non-Ok status or null data all fall through
                // to return false, which reports the load as failed to LoadDataLayer.
                if (NavigationParams.TryGetValue("Subscription", out SubscriptionObject subscription))
                {
                    var requestResult = await AccountDataService.GetSubscriptionVisit(subscription.Id, 1, 100, CancellationToken);

                    if (requestResult.Status == RequestStatus.Ok && requestResult.Data != null)
                    {
                        // An empty visit list still counts as a successful load: the layout
                        // switches to NoData and SubscriptionVisit is left unset.
                        if (!requestResult.Data.Visits.Any())
                        {
                            State = LayoutState.NoData;
                            return true;
                        }

                        SubscriptionVisit = requestResult.Data;

                        State = LayoutState.Normal;
                        return true;
                    }
                }

                return false;
            });
        }

        #endregion
    }
}
