/*
 * Shows offer agreements that arrive through the event bus. The user can open their documents,
 * tick a check box, accept or log out. The constructor sets State to "Loading" and subscribes to
 * OpenOfferAgreements. The handler fills OfferAgreements and switches to "Normal", so the page
 * waits until that message is sent. Accepting moves ButtonState through Loading to either Success
 * or Error.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using Xamarin.CommunityToolkit.UI.Views;
using LayoutState = Xamarin.CommunityToolkit.UI.Views.LayoutState;

namespace LanlaLor.ViewModels
{
    class OfferAgreementViewModel : BaseViewModel
    {
        #region Commands

        public ICommand OpenPdfCommand => MakeRelayCommand(OpenPdfAction);
        public ICommand LogoutCommand => MakeRelayCommand(LogoutAction);
        /// <summary>
        /// The command flips IsChecked inside Task.Run, so the property is set on a thread-pool
        /// thread.
        /// </summary>
        public ICommand CheckCommand => MakeRelayCommand(() => Task.Run(() => IsChecked = !IsChecked));
        public ICommand AgreeCommand => MakeRelayCommand(AgreeAction);

        #endregion

        #region Constructor

        public OfferAgreementViewModel()
        {
            State = "Loading";
            EventBus.Subscribe<List<OfferAgreementObject>>(this, Consts.OpenOfferAgreements,
                (offerAgreements) =>
                {
                    OfferAgreements = offerAgreements;
                    State = "Normal";
                }, EventBus.EventType.Default);
        }
        #endregion

        #region Properties

        public LayoutState ButtonState { get => Get(LayoutState.Empty); set => Set(value); }

        public List<OfferAgreementObject> OfferAgreements { get => Get<List<OfferAgreementObject>>(); set => Set(value); }

        public bool IsChecked { get => Get(false); set => Set(value); }

        #endregion

        #region Command Actions

        private async Task OpenPdfAction(object obj)
        {
            var doc = obj as DocObject;
            // obj is expected to be a DocObject. Its Url and DisplayNameWithDate go to the PDF
            // viewer under "PdfLink" and "Name", which are the keys PdfViewerViewModel reads.
            await NavigateToAsync(PageNameEnum.PdfViewer, parameters: new System.Collections.Generic.Dictionary<string, object>() { ["PdfLink"] = doc.Url, ["Name"] = doc.DisplayNameWithDate });
        }

        private async Task AgreeAction()
        {
            ButtonState = LayoutState.Loading;
            // Sends true as the acceptance flag. Only RequestStatus.Ok counts as success.
            var acceptResult = await AccountDataService.AcceptOfferAgreements(true, CancellationToken);
            if (acceptResult.Status == RequestStatus.Ok)
            {
                ButtonState = LayoutState.Success;
                // Success shows on the button before the Master navigation to the personal card
                // page.
                await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Master);
            }
            else
            {
                ButtonState = LayoutState.Error;
            }
        }

        private async Task LogoutAction()
        {
            // Settings are cleared before the root navigation, so the authorization page starts
            // logged out.
            SettingsService.Logout();
            await NavigateToAsync(PageNameEnum.Authorization, NavigationModeEnum.Root);
        }

        #endregion
    }
}
