/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using LanlaLor.Services;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoLessonsPage : BasePage
    {
        public VideoLessonsPage()
        {
            // Builds the XAML-declared elements; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
