/*
 * Builds a page whose content comes entirely from its compiled XAML markup, adding nothing beyond
 * loading it.
 */
using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Views.DefaultStates;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : BasePage
    {
        public RegistrationPage()
        {
            // Creates the XAML-declared elements; fields for named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
