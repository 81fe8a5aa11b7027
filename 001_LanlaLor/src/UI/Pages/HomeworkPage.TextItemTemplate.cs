/*
 * Builds a data template that shows each bound item as black, vertically centred text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    public partial class HomeworkPage : BasePage
    {
        private DataTemplate CreateTextItemTemplate()
        {
            // The factory runs once per rendered item, so each gets its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "." path binds to the item itself rather than to one of its properties.
                label.SetBinding(Label.TextProperty, ".");
                return label;
            });
        }
    }
}
