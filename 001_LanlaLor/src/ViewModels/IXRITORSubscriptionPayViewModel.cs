/*
 * Builds the address of the server's payment form from the group, child, price and dates passed
 * through navigation, and drives a web view through two commands. NavigatingCommand shows the
 * loading indicator for ordinary pages and goes back with the "Custom" argument when the IXRITOR
 * page is reached. NavigatedCommand hides the indicator again. Url stays unset until LoadDataAsync
 * finds all its parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using LanlaLor.UI.Controls;
using GroupObject = LanlaLor.DAL.DataObjects.GroupObject;
using System.Windows.Input;

namespace LanlaLor.ViewModels
{
    /// <summary>
    /// Shows the web payment form for a child's group subscription and goes back once navigation
    /// reaches the page flagged as the IXRITOR page.
    /// </summary>
    class IXRITORSubscriptionPayViewModel : BaseViewModel
    {
        public string Url
        {
            get => Get<string>();
            set => Set(value);
        }

        public string AuthToken
        {
            // Read through Get with the SettingsService.AuthorizeToken key; there is no setter, so
            // this class never changes the token.
            get => Get(Services.SettingsService.AuthorizeToken);
        }

        public ICommand NavigatedCommand
            => MakeRelayCommand(NavigatedAction);

        public ICommand NavigatingCommand
            => MakeRelayCommand(NavigatingAction);

        public override Task LoadDataAsync()
        {
            // All five parameters must be present with the expected types; if any one is missing,
            // Url is left unset.
            if (NavigationParams.TryGetValue("CurrentGroup", out GroupObject currentGroup)
                && NavigationParams.TryGetValue("Months", out DateTime month)
                && NavigationParams.TryGetValue("StartDate", out DateTime date)
                && NavigationParams.TryGetValue("CurrentChild", out ChildObject currentChild)
                && NavigationParams.TryGetValue("CurrentPrice", out SubscriptionPriceObject currentPrice))
            {
                // An unset (default) month or start date falls back to the current day, written as
                // four-digit year, month and day joined by hyphens. The type is the enum's numeric
                // value, and fromMobileApp is written as "True".
                var param = new Dictionary<string, string>()
                {
                    ["childId"] = currentChild.Id.ToString(),
                    ["groupId"] = currentGroup.Id.ToString(),
                    ["type"] = ((int)currentPrice.SubscriptionType).ToString(),
                    ["month"] = (month == default ? DateTime.Now : month).ToString("yyyy'-'MM'-'dd"),
                    ["priceId"] = currentPrice.Id.ToString(),
                    ["fromMobileApp"] = true.ToString(),
                    ["startDate"] = (date == default ? DateTime.Now : date).ToString("yyyy'-'MM'-'dd"),
                };

                Url = GenerateIXRITORUrl(param);
            }
            return Task.CompletedTask;
        }

        private Task NavigatedAction(object args)
        {
            HideLoading();

            return Task.CompletedTask;
        }

        private async Task NavigatingAction(object args)
        {
            // Reaching the flagged page ends the payment flow. Any other navigation shows the
            // loading indicator until NavigatedAction hides it.
            if ((args as IXRITORWebNavigatingEventArgs).IsIxritorPage)
            {
                await NavigateBackAsync("Custom");
            }
            else
            {
                ShowLoading();
            }
        }
        
        private string GenerateIXRITORUrl(Dictionary<string, string> queryParams)
        {
            var sb = new StringBuilder();

            sb.Append(Consts.ApiUrl + "/api/ClientApplication/v1/Payment/OpenSubmitFormInWebView");

            // If any value is null, only the base path followed by a lone "&" is returned, with no
            // query string.
            if (queryParams.Any(q => q.Value == null))
            {
                sb.Append("&");
                return sb.ToString();
            }

            sb.Append("?");

            // Each pair is appended as key=value& in the dictionary's enumeration order.
            foreach (var p in queryParams)
            {
                sb.Append($"{p.Key + "=" + p.Value}&");
            }

            // Removes the "&" left after the last pair. For example, pairs a=1 and b=2 give
            // "?a=1&b=2".
            sb.Length--;
            return sb.ToString();
        }
    }
}
