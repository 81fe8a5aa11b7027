using LanlaLor.BLL.Models.Responses.Material;
using LanlaLor.BLL.ViewModels.Deskboard;
using LanlaLor.BLL.ViewModels.Discussion;
using LanlaLor.BLL.ViewModels.Homework;
using LanlaLor.BLL.ViewModels.ModuleMaterial;
using LanlaLor.UI.Pages.ModuleBaseViews.Deskboard;
using LanlaLor.UI.Pages.ModuleBaseViews.Discussion;
using LanlaLor.UI.Pages.ModuleBaseViews.Homework;
using LanlaLor.UI.Pages.ModuleBaseViews.ModuleMaterialPages;
using Syncfusion.SfTabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EducationMaterialsPage : BasePage
    {
        /// <summary>
        /// The page content is one empty vertical StackLayout.
        /// </summary>
        public EducationMaterialsPage()
        {
            // Builds the XAML content and assigns the MainGrid field; code that uses MainGrid must
            // run after this call or it sees null.
            InitializeComponent();
        }
    }
}
