/*
 * Builds the offer agreement page from its view model and supplies a row template for a document
 * list. Each document appears as a bold label whose fade-animated behavior sends that document to
 * the page view model's PDF-opening command.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Connectivity;
using LanlaLor.Services.DependencyServices;
using LanlaLor.Services.Localization;
using LanlaLor.Services.NavigationService;
using LanlaLor.Services.Notifications;
using LanlaLor.Services.RESTService;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Helpers;
using LanlaLor.ViewModels;
using Syncfusion.SfTreeView.XForms;

using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferAgreementPage : BasePage
    {
        #region Constructors
        public OfferAgreementPage(OfferAgreementViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();

            // InitializeComponent must run first so that labelRu and labelKy exist before the
            // locale label references point at them.
            localeLabelRu = labelRu;
            localeLabelKy = labelKy;
        }

        public OfferAgreementPage() : base()
        {
        }
        #endregion

        #region Templates
        private DataTemplate CreateDocumentItemTemplate()
        {
            // The factory runs for each row it realizes, so every row gets its own label and
            // behavior.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.FromHex("#2B5A92"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, nameof(DocObject.DisplayNameWithDate));

                var animationBehavior = new AnimationBehavior
                {
                    AnimationType = new FadeAnimation { Duration = 55 }
                };
                // The source is the page, not the row, because a row's BindingContext is its
                // document while the command lives on the page's view model.
                animationBehavior.SetBinding(EventToCommandBehavior.CommandProperty,
                    new Binding("BindingContext.OpenPdfCommand", source: this));
                // The "." path passes the row's own document as the command parameter.
                animationBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");

                label.Behaviors.Add(animationBehavior);
                return label;
            });
        }
        #endregion
    }
}
