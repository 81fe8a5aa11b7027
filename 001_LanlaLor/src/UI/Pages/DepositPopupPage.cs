/*
 * Shows a popup whose view model wraps the given deposit list. A StackLayout draws one templated
 * row per item of DepositViewModel.Deposits through BindableLayout, and the OK button closes the
 * popup.
 */
using System.Collections.Generic;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Localization;
using LanlaLor.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LanlaLor.UI.Pages
{
    /// <summary>
    /// Lists the child's deposits: school and sum per row, a separator between rows.
    /// </summary>
    public class DepositPopupPage : PopupPage
    {
        public DepositPopupPage(List<DepositObject> deposits)
        {
            // Rows bind by path to DepositViewModel.Deposits, and each row's template then binds
            // to its own DepositObject, so the template's paths name DepositObject members.
            BindingContext = new DepositViewModel(deposits);

            var list = new StackLayout();
            list.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(DepositViewModel.Deposits)));
            BindableLayout.SetItemTemplate(list, new DataTemplate(() =>
            {
                var school = new Label { FontSize = 16 };
                school.SetBinding(Label.TextProperty, new Binding(nameof(DepositObject.SchoolsName)));
                var sum = new Label { FontSize = 16, FontAttributes = FontAttributes.Bold };
                // The sum passes through SumAsStringConverter before it is shown, while the school
                // label shows SchoolsName unchanged.
                sum.SetBinding(Label.TextProperty, new Binding(nameof(DepositObject.Sum), converter: Converters.Converters.SumAsStringConverter));
                var separator = new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray };
                separator.SetBinding(IsVisibleProperty, new Binding(nameof(DepositObject.IsNotLast)));
                return new StackLayout { Children = { school, sum, separator } };
            }));

            var close = new Button { Text = Tx.T("Dialogs_Ok") };
            // PopAsync removes the topmost popup on PopupNavigation's stack, which is this page as
            // long as no other popup was pushed over it.
            close.Clicked += async (sender, e) => await PopupNavigation.Instance.PopAsync();

            Content = new Frame
            {
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = Tx.T("Pages_Subscriptions_Deposits"), FontSize = 18, FontAttributes = FontAttributes.Bold },
                        new ScrollView { Content = list },
                        close
                    }
                }
            };
        }
    }
}
