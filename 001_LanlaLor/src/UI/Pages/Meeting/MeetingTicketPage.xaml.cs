/*
 * Code-behind for a XAML page compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingTicketPage : BasePage
    {
        public MeetingTicketPage()
        {
            // Loads the XAML-declared controls into this page.
            InitializeComponent();
        }
    }
}
