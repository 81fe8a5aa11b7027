/*
 * Backs a XAML-compiled resource dictionary, filling its entries from markup at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Style : ResourceDictionary
    {
        public Style()
        {
            // Without this call, the entries declared in the markup are never added.
            InitializeComponent();
        }
    }
}
