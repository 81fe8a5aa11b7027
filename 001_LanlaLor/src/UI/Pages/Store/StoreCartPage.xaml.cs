/*
 * Shows a store cart by binding a new StoreCartViewModel, giving it the cart id and asking it to
 * load its data.
 */
using LanlaLor.DAL.BaseObjects;
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.UI.Messages;
using LanlaLor.UI.Navigation;
using LanlaLor.UI.Navigation.Pages;
using LanlaLor.ViewModels.Store;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreCartPage : BasePage
    {
        private readonly StoreCartViewModel _viewModel;

        /// <summary>
        /// Takes the cart id from NavigationManager.StoreCart() instead of from the caller.
        /// </summary>
        public StoreCartPage() : this(NavigationManager.StoreCart())
        {
        }

        public StoreCartPage(string storeCartId)
        {
            MessageBox = new MessageBoxHost(this);
            InitializeComponent();
            BindingContext = _viewModel = new StoreCartViewModel();
            // The id is set before UpdateData runs, so the load sees which cart to fetch.
            _viewModel.StoreCartId = storeCartId;
            _viewModel.UpdateData();
        }
    }
}
