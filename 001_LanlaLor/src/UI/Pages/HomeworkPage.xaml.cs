using LanlaLor.DAL.DataObjects;
using LanlaLor.UI.Controls;
using LanlaLor.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkPage : BasePage
    {
        public HomeworkPage()
        {
            // Builds the compiled XAML; its bindings expect a HomeworkViewModel as BindingContext.
            InitializeComponent();
        }
    }
}
