/*
 * Drives the subscriptions screen for the current child. It fetches the child with all its
 * subscriptions, the club cards and the child's deposits, and sets the layout state from the
 * results. Its commands open the new-subscription, payment and visit pages or the deposit and club
 * card popups. LoadDataAsync must fill CurrentChild before the new-subscription or pay commands
 * can pass a child along, and the popups read the Deposits and ClubCards lists it fills.
 */
using System;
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
using LanlaLor.UI.Converters;
using LanlaLor.UI.Pages;
using Rg.Plugins.Popup.Services;

namespace LanlaLor.ViewModels
{
    class SubscriptionsViewModel : BaseViewModel
    {
        #region -- Public properties --

        public ICommand NewSubscriptionCommand => MakeRelayCommand(NewSubscriptionAction);

        public ICommand PayCommand => MakeRelayCommand(PayAction);

        public ICommand ShowVisitCommand => MakeRelayCommand(ShowVisitAction);

        public ICommand OpenCreditPopupCommand => MakeRelayCommand(OpenCreditPopupAction);

        public ICommand OpenClubCardsPopupCommand => MakeRelayCommand(OpenClubCardsPopupAction);

        public ChildObject CurrentChild
        {
            get => Get<ChildObject>();
            set => Set(value);
        }

        public List<DepositObject> Deposits
        {
            get => Get<List<DepositObject>>();
            set => Set(value);
        }

        public List<ClubCardObject> ClubCards
        {
            get => Get<List<ClubCardObject>>();
            set => Set(value);
        }

        public bool IsClubCardsButtonVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsDepositButtonVisible
        {
            get => Get<bool>();
            set => Set(value);
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// Passes only the child's id, under CurrentChildId. CurrentChild must already be set,
        /// which LoadDataAsync does when the child request succeeds.
        /// </summary>
        private async Task NewSubscriptionAction(object o)
        {
            await NavigateToAsync(PageNameEnum.NewSubscription, NavigationModeEnum.Normal, new Dictionary<string, object>
            {
                ["CurrentChildId"] = CurrentChild.Id,
            });
        }

        /// <summary>
        /// Expects the command parameter to be a SubscriptionObject, and the cast throws for
        /// anything else. The subscription's Name is overwritten with the converter's text for its
        /// Type before it is handed to the payment page together with the current child.
        /// </summary>
        private async Task PayAction(object o)
        {
            var subscription = (SubscriptionObject)o;
            subscription.Name = Converters.SubscriptionName(subscription.Type);

            await NavigateToAsync(PageNameEnum.SubscriptionPay, NavigationModeEnum.Normal, new Dictionary<string, object>
            {
                ["subscription"] = subscription,
                ["child"] = CurrentChild,
            });
        }

        /// <summary>
        /// Any parameter that is not a subscription is ignored. The key Subscription is the one
        /// SubscriptionVisitViewModel looks up.
        /// </summary>
        private async Task ShowVisitAction(object obj)
        {
            if (obj is SubscriptionObject subscription)
            {
                await NavigateToAsync(PageNameEnum.SubscriptionVisit,
                    NavigationModeEnum.Normal,
                    new Dictionary<string, object>
                    {
                        ["Subscription"] = subscription,
                    });
            }
        }

        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            State = LayoutState.Loading;

            if (!InternetConnectionStatus)
            {
                State = LayoutState.InternetConnectionError;
                return;
            }

            // The child and club card requests run one after another. The club card button is made
            // visible whenever its request returns a non-empty list, even if the child request
            // fails and the screen ends in Error.
            var childRequest = await AccountDataService.GetChildInfo(SettingsService.CurrentChildId, CancellationToken);
            var clubCardsRequest = await AccountDataService.GetClubCards("Football", CancellationToken);

            if(clubCardsRequest.Status == RequestStatus.Ok && clubCardsRequest.Data != null && clubCardsRequest.Data.Any())
            {
                ClubCards = clubCardsRequest.Data.ToList();
                // The non-empty check above guarantees that LastOrDefault returns an item here.
                // Only the final card has IsNotLast cleared by this line.
                ClubCards.LastOrDefault().IsNotLast = false;
                IsClubCardsButtonVisible = true;
            }

            if (childRequest.Status == RequestStatus.Ok && childRequest.Data != null)
            {
                // Subscriptions are ordered with active or future ones first, because true sorts
                // above false when descending, and then by newest start within each group. For
                // example, a past subscription that started later still comes after an active one
                // that started earlier.
                childRequest.Data.AllSubscriotions = childRequest.Data.AllSubscriotions
                    .OrderByDescending(x => x.IsActive || x.IsFuture)
                    .ThenByDescending(x => x.StartDateTime)
                    .ToList();

                CurrentChild = childRequest.Data;

                // Deposits are fetched only once the child is known. A failed or empty deposit
                // request leaves the deposit button hidden, but the screen still becomes Normal.
                var depositsRequest = await AccountDataService.GetDeposit(CurrentChild.Id, CancellationToken);

                if(depositsRequest.Data != null && depositsRequest.Status == RequestStatus.Ok && depositsRequest.Data.Any())
                {
                    Deposits = depositsRequest.Data.ToList();
                    Deposits.LastOrDefault().IsNotLast = false;
                    IsDepositButtonVisible = true;
                }

                State = LayoutState.Normal;

                return;
            }

            State = LayoutState.Error;
        }

        #endregion

        #region -- Async methods --

        private async Task OpenCreditPopupAction()
        {
            await PopupNavigation.Instance.PushAsync(new DepositPopupPage(Deposits));
        }

        private async Task OpenClubCardsPopupAction()
        {
            await PopupNavigation.Instance.PushAsync(new ClubCardsPopupPage(ClubCards));
        }

        #endregion
    }
}
