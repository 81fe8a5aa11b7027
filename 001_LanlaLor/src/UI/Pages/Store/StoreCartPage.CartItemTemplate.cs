using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Store;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{


    public partial class StoreCartPage : BasePage
    {

        #region Templates

        /// <summary>
        /// Cart item template
        /// </summary>
        public static readonly DataTemplate CartItemTemplate = new DataTemplate(() =>
        {
            // Single-cell grid: the content stack and the activity indicator share one cell, so
            // the indicator is drawn over the entry while payment is in progress.
            var itemLayout = new Grid();

            var itemTap = new TapGestureRecognizer();
            // "." binds the parameter to the whole StoreOrderObject of this entry, so a command
            // attached later receives the item rather than one of its properties.
            itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            itemLayout.GestureRecognizers.Add(itemTap);

            var processingIndicator = new ActivityIndicator();
            processingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(StoreOrderObject.IsBeingProcessedByPaymentSystem));

            var previewImage = new Image();
            previewImage.SetBinding(Image.SourceProperty, nameof(StoreOrderObject.ItemPreviewPath));

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, nameof(StoreOrderObject.ItemName));

            var characteristicsLayout = new StackLayout();
            // The characteristics stack is hidden when the list is null or empty, so entries
            // without characteristics take no space.
            characteristicsLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(StoreOrderObject.ItemCharacteristicValues), converter: new ListIsNotNullOrEmptyConverter());
            characteristicsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(StoreOrderObject.ItemCharacteristicValues));
            BindableLayout.SetItemTemplate(characteristicsLayout, CharacteristicValueTemplate);

            var quantityLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The whole quantity row is disabled while the payment system processes the order, so
            // the quantity cannot change mid-payment.
            quantityLayout.SetBinding(VisualElement.IsEnabledProperty, nameof(StoreOrderObject.IsBeingProcessedByPaymentSystem), converter: new InvertedBoolConverter());

            var decreaseButton = new Button { Text = "-" };
            // IntToBoolConverter treats zero as false, so the decrease button is hidden at a
            // quantity of 0.
            decreaseButton.SetBinding(VisualElement.IsVisibleProperty, nameof(StoreOrderObject.Quantity), converter: new IntToBoolConverter());
            // The button also carries its own disabled state bound to the same flag as its row.
            decreaseButton.SetBinding(VisualElement.IsEnabledProperty, nameof(StoreOrderObject.IsBeingProcessedByPaymentSystem), converter: new InvertedBoolConverter());
            decreaseButton.SetBinding(Button.CommandParameterProperty, ".");

            var quantityLabel = new Label();
            quantityLabel.SetBinding(Label.TextProperty, nameof(StoreOrderObject.Quantity));

            var increaseButton = new Button { Text = "+" };
            increaseButton.SetBinding(Button.CommandParameterProperty, ".");

            quantityLayout.Children.Add(decreaseButton);
            quantityLayout.Children.Add(quantityLabel);
            quantityLayout.Children.Add(increaseButton);

            var totalCostLabel = new Label();
            totalCostLabel.SetBinding(Label.TextProperty, nameof(StoreOrderObject.TotalCost));

            var removeButton = new Button { Text = "×" };
            removeButton.SetBinding(Button.CommandParameterProperty, ".");

            var contentLayout = new StackLayout();
            contentLayout.Children.Add(previewImage);
            contentLayout.Children.Add(nameLabel);
            contentLayout.Children.Add(characteristicsLayout);
            contentLayout.Children.Add(quantityLayout);
            contentLayout.Children.Add(totalCostLabel);
            contentLayout.Children.Add(removeButton);

            itemLayout.Children.Add(contentLayout);
            // Added after the content so it sits on top in z-order.
            itemLayout.Children.Add(processingIndicator);

            return itemLayout;
        });

        #endregion


    }
}
