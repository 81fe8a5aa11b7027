/*
 * Creates the schedule page and loads its XAML-defined layout when it is constructed.
 */
using LanlaLor.DAL;
using LanlaLor.Models;
using LanlaLor.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePage : BasePage
    {
        public SchedulePage()
        {
            // Named XAML elements stay null until this call builds them, so it must precede any
            // access to them.
            InitializeComponent();            
        }
    }
}
