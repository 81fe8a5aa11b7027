/*
 * A Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace LanlaLor.UI.Pages
{
    public partial class PartnerSchoolsPage : BasePage
    {
        public PartnerSchoolsPage()
        {
            InitializeComponent();
        }
    }
}
