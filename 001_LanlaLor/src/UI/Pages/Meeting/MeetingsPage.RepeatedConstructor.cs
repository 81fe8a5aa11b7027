/*
 * Gives the meetings page its parameterless constructor, which builds the page's compiled XAML
 * layout.
 */
using LanlaLor.DAL.DataObjects.Meeting;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels.Meeting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingsPage : BasePage
    {
        #region Constructors

        public MeetingsPage()
        {
            // Creates the elements declared in XAML; named controls stay null until this call
            // runs.
            this.InitializeComponent();
        }

        #endregion Constructors
    }
}
