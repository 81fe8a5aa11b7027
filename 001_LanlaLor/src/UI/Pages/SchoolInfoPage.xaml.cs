/*
 * Sets up a page whose school list shows each item in a cell built from a fresh info view.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolInfoPage : BasePage
    {
        public SchoolInfoPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates SchoolsList; the factory lambda builds
            // a new view for each cell rather than sharing one.
            SchoolsList.ItemTemplate = new DataTemplate(() => new ViewCell { View = CreateSchoolInfoView() });
        }
    }
}
