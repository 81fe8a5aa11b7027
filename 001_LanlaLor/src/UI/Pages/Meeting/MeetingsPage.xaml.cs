/*
 * Builds the meetings page and gives both of its list views an item template from the same factory
 * method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingsPage : BasePage
    {
        public MeetingsPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the named list views from the
            // XAML.
            ListView.ItemTemplate = CreateMeetingItemTemplate();
            PastListView.ItemTemplate = CreateMeetingItemTemplate();
        }
    }
}
