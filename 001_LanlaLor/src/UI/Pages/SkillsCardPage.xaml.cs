/*
 * A page whose layout is compiled from XAML at build time.
 */
using LanlaLor.ViewModels;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkillsCardPage : BasePage
    {
        public SkillsCardPage()
        {
            // Builds the XAML-declared controls; named elements are null before this call.
            InitializeComponent();

        }
    }
}
