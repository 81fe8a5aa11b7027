/*
 * Loads the compiled XAML page, then gives its subscriptions list a cell template tied to this
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalCardPage : BasePage
    {
        public PersonalCardPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates SubscriptionsList.
            SubscriptionsList.ItemTemplate = new DataTemplate(new SubscriptionCellTemplate(this).LoadDataTemplate);
        }
    }
}
