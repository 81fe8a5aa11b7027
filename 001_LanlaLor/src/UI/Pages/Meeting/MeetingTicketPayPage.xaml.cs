/*
 * A Xamarin.Forms page with compiled XAML whose constructor only loads its markup.
 */
using LanlaLor.UI.Converters;
using LanlaLor.UI.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingTicketPayPage : BasePage
    {
        public MeetingTicketPayPage()
        {
            // Builds the controls declared in XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
