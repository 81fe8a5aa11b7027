/*
 * Code-behind for a page built on BasePage whose XAML is compiled at build time; it adds no
 * behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using LanlaLor.ViewModels;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;

using LanlaLor.UI.Helpers;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoachesPage : BasePage
    {
        public CoachesPage()
        {
            // Builds the page's elements from its XAML, so named elements are not set before this
            // call.
            InitializeComponent();
        }
    }
}
