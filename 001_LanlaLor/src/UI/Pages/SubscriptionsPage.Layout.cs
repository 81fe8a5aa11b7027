/*
 * Builds the subscriptions page in code: two toolbar buttons, and a state container whose Normal
 * state shows a grid with a scrolling, bound list of subscriptions above a new-subscription
 * button.
 */
using System;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Views.DefaultStates;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace LanlaLor.UI.Pages
{
    public partial class SubscriptionsPage : BasePage
    {
        private Grid MainGrid;

        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("Language",
                converter: Converters.Converters.LocalizeConverter,
                converterParameter: "Pages_Subscriptions"));

            var depositIcon = new FontImageSource
            {
                FontFamily = (string)GetStaticResource("FontAwesomeSolid900"),
                Glyph = "\uF51E",
                Size = 18,
                Color = Color.White
            };
            var depositItem = new BindableToolbarItem { IconImageSource = depositIcon };
            depositItem.SetBinding(MenuItem.CommandProperty, new Binding("OpenCreditPopupCommand"));
            depositItem.SetBinding(BindableToolbarItem.IsVisibleProperty, new Binding("IsDepositButtonVisible"));
            ToolbarItems.Add(depositItem);

            var clubCardsIcon = new FontImageSource
            {
                FontFamily = (string)GetStaticResource("FontAwesomeSolid900"),
                Glyph = "\uF2C2",
                Size = 18,
                Color = Color.White
            };
            var clubCardsItem = new BindableToolbarItem { IconImageSource = clubCardsIcon };
            clubCardsItem.SetBinding(MenuItem.CommandProperty, new Binding("OpenClubCardsPopupCommand"));
            clubCardsItem.SetBinding(BindableToolbarItem.IsVisibleProperty, new Binding("IsClubCardsButtonVisible"));
            ToolbarItems.Add(clubCardsItem);

            var stateContainer = new StateContainer();
            stateContainer.SetBinding(StateContainer.StateProperty, new Binding("State"));
            stateContainer.Conditions.Add(new ClearState());
            stateContainer.Conditions.Add(new LoadingState());
            stateContainer.Conditions.Add(new ErrorState());
            stateContainer.Conditions.Add(new InternetConnectionErrorState());

            var normalState = new StateCondition { State = "Normal" };

            MainGrid = new Grid
            {
                StyleId = "MainGrid",
                BackgroundColor = Color.FromRgb(241, 241, 241),
                RowSpacing = 0
            };
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var sharedStyles = new ResourceDictionary();
            sharedStyles.SetAndLoadSource(
                new Uri("../Styles/Style.xaml;assembly=LanlaLor", UriKind.RelativeOrAbsolute),
                "UI/Styles/Style.xaml",
                typeof(SubscriptionsPage).Assembly,
                null);
            MainGrid.Resources.Add(sharedStyles);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Gray });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 18d });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(35, 10, 0, 0) });
            MainGrid.Resources.Add("label", labelStyle);

            var subscriptionsLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            subscriptionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("CurrentChild.AllSubscriotions"));
            BindableLayout.SetItemTemplate(subscriptionsLayout, CreateSubscriptionTemplate());

            var scrollView = new ScrollView { Content = subscriptionsLayout };
            MainGrid.Children.Add(scrollView);

            var newSubscriptionButton = new Button
            {
                Margin = new Thickness(20, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("BigButton", MainGrid.Resources),
                Text = (string)new TExtension { Key = "Pages_Subsription_NewSubscription_button" }.ProvideValue(null)
            };
            Grid.SetRow(newSubscriptionButton, 1);
            newSubscriptionButton.SetBinding(Button.CommandProperty, new Binding("NewSubscriptionCommand"));
            MainGrid.Children.Add(newSubscriptionButton);

            normalState.Content = MainGrid;
            stateContainer.Conditions.Add(normalState);

            Content = stateContainer;
        }

        /// <summary>
        /// Searches the given dictionary first, then the page's resources, then the application's.
        /// It returns null when no level has the key, so the casts at the call sites yield null
        /// rather than throwing.
        /// </summary>
        private object GetStaticResource(string key, ResourceDictionary local = null)
        {
            object value;
            if (local != null && local.TryGetValue(key, out value))
                return value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
