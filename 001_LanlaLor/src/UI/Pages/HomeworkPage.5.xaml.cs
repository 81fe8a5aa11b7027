using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanlaLor.Common;
using LanlaLor.BL.Utils;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkPage : BasePage
    {
        public HomeworkPage()
        {
            // InitializeComponent runs before PageName is set, so the XAML-built controls exist
            // first.
            InitializeComponent();

            PageName = PageNames.HomeworkPage;
        }

        private DataTemplate CreateTextItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binding to "." makes the label show the item itself, so each item in the bound
                // list is expected to be a plain string rather than an object with a text
                // property.
                label.SetBinding(Label.TextProperty, ".");
                return label;
            });
        }
    }
}
