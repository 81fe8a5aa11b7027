/*
 * Builds the cart page's view in code: the constructor wraps a new ListView in a StackLayout and
 * makes that the page's content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StoreCartPage : BasePage
{
    private StackLayout StackLayout;
    private ListView ListView;

    public StoreCartPage()
    {
        InitializeLayout();
    }

    private void InitializeLayout()
    {
        // Created first so the StackLayout initializer below adds a real instance, not null.
        ListView = new ListView();

        StackLayout = new StackLayout
        {
            Children = { ListView }
        };

        Content = StackLayout;
    }
}
