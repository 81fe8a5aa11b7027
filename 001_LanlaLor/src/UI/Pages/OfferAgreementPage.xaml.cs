/*
 * A XAML-compiled page built on BasePage, whose constructor only loads the layout declared in its
 * markup.
 */
using LanlaLor.UI.Controls;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferAgreementPage : BasePage
    {
        #region XamlFields



        #endregion

        #region Ctor

        /// <summary>Initializes a new instance of the <see cref="OfferAgreementPage" /> class.</summary>
        public OfferAgreementPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before code in this
            // class uses any named element.
            InitializeComponent();
        }

        #endregion
    }
}
