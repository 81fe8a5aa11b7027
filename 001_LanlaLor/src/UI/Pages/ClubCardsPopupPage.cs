/*
 * Builds a popup entirely in code. The given card list goes into a ClubCardsViewModel, which
 * becomes the binding context. A stack with a bindable layout renders one row per card from the
 * view model's ClubCards, inside a centred frame with a title and an OK button.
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
    /// Lists the parent's club cards: number, valid from–to and school per row.
    /// </summary>
    public class ClubCardsPopupPage : PopupPage
    {
        public ClubCardsPopupPage(List<ClubCardObject> clubCards)
        {
            // The list's and the rows' bindings below resolve against this view model.
            BindingContext = new ClubCardsViewModel(clubCards);

            var list = new StackLayout();
            // The path is relative to the page's binding context, which the stack inherits.
            list.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(ClubCardsViewModel.ClubCards)));
            // The factory runs once per item, so every row gets its own labels bound to that
            // ClubCardObject.
            BindableLayout.SetItemTemplate(list, new DataTemplate(() =>
            {
                var number = new Label { FontSize = 16, FontAttributes = FontAttributes.Bold };
                // For example, Number 1234 is shown as "№ 1234".
                number.SetBinding(Label.TextProperty, new Binding(nameof(ClubCardObject.Number), stringFormat: "№ {0}"));
                var period = new Label { FontSize = 14 };
                // Formats both dates into a single line as day.month.four-digit year, joined by a
                // dash.
                period.SetBinding(Label.TextProperty, new MultiBinding
                {
                    Bindings = { new Binding(nameof(ClubCardObject.StartDateTime)), new Binding(nameof(ClubCardObject.EndDateTime)) },
                    StringFormat = "{0:dd.MM.yyyy} – {1:dd.MM.yyyy}"
                });
                var school = new Label { FontSize = 14 };
                school.SetBinding(Label.TextProperty, new Binding(nameof(ClubCardObject.SchoolName)));
                var separator = new BoxView { HeightRequest = 1, BackgroundColor = Color.LightGray };
                // A card whose IsNotLast is false shows no line below its row.
                separator.SetBinding(IsVisibleProperty, new Binding(nameof(ClubCardObject.IsNotLast)));
                return new StackLayout { Children = { number, period, school, separator } };
            }));

            var close = new Button { Text = Tx.T("Dialogs_Ok") };
            // Removes the topmost popup from the plugin's stack, which is this page while it is
            // shown.
            close.Clicked += async (sender, e) => await PopupNavigation.Instance.PopAsync();

            Content = new Frame
            {
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = Tx.T("Pages_Subscriptions_ClubCards"), FontSize = 18, FontAttributes = FontAttributes.Bold },
                        new ScrollView { Content = list },
                        close
                    }
                }
            };
        }
    }
}
