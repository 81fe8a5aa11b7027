/*
 * Xamarin.Forms page whose compiled XAML layout is built when it is constructed.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : BasePage
    {
        public NewsPage()
        {
            InitializeComponent();
        }
    }
}
