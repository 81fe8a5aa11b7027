/*
 * Drives a card payment for a child's subscription inside a web view. LoadDataAsync reads
 * navigation parameters to choose between paying an existing subscription's debt and paying for a
 * new one, and fetches PaymentDetails from the server for that case. ConfirmAction then builds the
 * payment URL from those details and shows the web view. NavigatedAction leaves the page once the
 * web view reaches a result URL. ConfirmAction reads PaymentDetails, so it depends on a load that
 * ended in the Normal state.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    public class SubscriptionPayViewModel : BaseViewModel
    {
        #region Commands

        public ICommand ConfirmCommand => MakeRelayCommand(ConfirmAction);

        public ICommand NavigatedCommand => MakeRelayCommand(NavigatedAction);

        #endregion

        #region Properties

        public string Url { get => Get<string>(); set => Set(value); }

        public PaymentDetailsObject PaymentDetails { get => Get<PaymentDetailsObject>(); set => Set(value); }
        public bool WebViewVisible { get => Get(false); set => Set(value); }

        public ChildObject CurrentChild { get => Get<ChildObject>(); set => Set(value); }
        public SubscriptionObject CurrentSubscription { get => Get<SubscriptionObject>(); set => Set(value); }

        public GroupObject CurrentSubscriptionInfoGroup { get => Get<GroupObject>(); set => Set(value); }

        public SubscriptionPriceObject CurrentSubscriptionPrice { get => Get<SubscriptionPriceObject>(); set => Set(value); }

        #endregion

        #region Methods

        private async Task NavigatedAction(object o)
        {
            // The command parameter must be WebNavigationEventArgs or the cast throws; the test is
            // a case-sensitive substring match on the whole URL, so "Success" or "Fail" anywhere
            // in it, query included, ends the flow.
            var args = (WebNavigationEventArgs)o;

            if (args.Url.Contains("Success") || args.Url.Contains("Fail"))
            {
                // Returns with the "Custom" argument for both outcomes, so success and failure are
                // not told apart here.
                await NavigateBackAsync("Custom");
            }
        }

        private Task ConfirmAction(object o)
        {
            Url = GenerateUrl();
            WebViewVisible = true;
            return Task.CompletedTask;
        }

        private string GenerateUrl()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(PaymentDetails.ShopUrl);

            // The separator after ShopUrl depends on MonetaAccountId: a positive id starts a query
            // string with "?", while zero or a negative id appends "&" to whatever ShopUrl already
            // holds.
            if (PaymentDetails.MonetaAccountId > 0)
            {
                builder.Append("?");
            }
            else
            {
                builder.Append("&");
            }

            builder.Append("MNT_ID=" + PaymentDetails.MonetaAccountId.ToString() + "&");
            // Sum is written with the invariant "F" format, so 1500 becomes "1500.00" regardless
            // of the device culture.
            builder.Append("MNT_AMOUNT=" + PaymentDetails.Sum.ToString("F", CultureInfo.InvariantCulture) + "&");
            builder.Append("MNT_TRANSACTION_ID=" + PaymentDetails.OrderNumber + "&");
            builder.Append("MNT_SIGNATURE=" + PaymentDetails.Signature + "&");
            builder.Append("unitId=card&");
            builder.Append("Payment=" + PaymentDetails.Payment);

            return builder.ToString();
        }

        public override async Task LoadDataAsync()
        {
            // Loading is set before the connectivity check, and every path below ends in Normal,
            // Error or InternetConnectionError.
            State = "Loading";
            if (!InternetConnectionStatus)
            {
                State = "InternetConnectionError";
                return;
            }


            //Если платим за существующую подписку
            if (NavigationParams.TryGetValue("subscription", out SubscriptionObject subscriptionObject) &&
                NavigationParams.TryGetValue("child", out ChildObject childObject))
            {
                // Reached only when both "subscription" and "child" are present with these types.
                CurrentChild = childObject;
                CurrentSubscription = subscriptionObject;

                // Asks the server for payment details covering the existing subscription's debt
                // for this child.
                var result = await AccountDataService.SubscriptionDebtPayment(CurrentSubscription.Id, CurrentChild.Id, CancellationToken);

                if (result.Status == RequestStatus.Ok && result.Data != null)
                {
                    PaymentDetails = result.Data;
                }
                else
                {
                    State = "Error";
                    return;
                }
                State = "Normal";
            }

            //Если формирует новую подписку
            else if (NavigationParams.TryGetValue("CurrentGroup", out GroupObject groupObject) &&
            NavigationParams.TryGetValue("Months", out DateTime month) && NavigationParams.TryGetValue("StartDate", out DateTime startDate) &&
            NavigationParams.TryGetValue("CurrentChild", out ChildObject currentChildObject) &&
            NavigationParams.TryGetValue("CurrentPrice", out SubscriptionPriceObject priceObject))
            {
                // Reached only when all five new-subscription parameters are present with the
                // right types; the SubscriptionObject built here carries only display fields taken
                // from the price and the group.
                CurrentChild = currentChildObject;
                CurrentSubscriptionInfoGroup = groupObject;
                CurrentSubscriptionPrice = priceObject;
                CurrentSubscription = new SubscriptionObject()
                {
                    Name = CurrentSubscriptionPrice.Name,
                    Group = CurrentSubscriptionInfoGroup.Name,
                    Price = CurrentSubscriptionPrice.Price
                };

                DateTime datetime;
                // A default DateTime means no value was set, so it is replaced by the current
                // time; the start date below follows the same rule.
                if (month == default) datetime = DateTime.Now; else datetime = month;

                DateTime starttime;
                if (startDate == default) starttime = DateTime.Now; else starttime = startDate;

                // Both dates are sent as year-month-day with literal dashes, and the subscription
                // type is sent as its int value.
                var result = await AccountDataService.NewSubscriptionPayment
                (CurrentChild.Id, CurrentSubscriptionInfoGroup.Id, starttime.ToString("yyyy'-'MM'-'dd"),
                (int)CurrentSubscriptionPrice.SubscriptionType, datetime.ToString("yyyy'-'MM'-'dd"), CurrentSubscriptionPrice.Id, CancellationToken);

                if (result.Status == RequestStatus.Ok && result.Data != null)
                {
                    PaymentDetails = result.Data;
                }
                else
                {
                    State = "Error";
                    return;
                }
                State = "Normal";
            }
            else
            {
                // Any other parameter combination, such as a missing price, ends in Error without
                // sending a request.
                State = "Error";
            }
        }

        #endregion
    }
}
