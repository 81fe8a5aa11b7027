/*
 * Downloads a PDF from the link passed in navigation and exposes it as PdfStream for the viewer,
 * with Title taken from the "Name" parameter. The constructor points the Syncfusion viewer's
 * resource manager at the app's own resource file. PageDisappearingAction closes the stream.
 * DocumentSaveInitiatedAction gets storage-write permission, saves through the platform ISaveFile
 * service and reports the outcome in a toast.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.Helpers.DependencyService;
using LanlaLor.Services.Localization;
using Xamarin.Essentials;
using Xamarin.Forms;
using ISaveFile = LanlaLor.Helpers.DependencyService.ISaveFile;

namespace LanlaLor.ViewModels
{
    class PdfViewerViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Each view model instance owns one client. A request that runs past 15 seconds throws,
        /// the catch block handles it, and the load returns false.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        #endregion

        #region Constructor

        public PdfViewerViewModel()
        {
            // This sets a static manager, so every new instance assigns it again.
            Syncfusion.SfPdfViewer.XForms.PdfViewerResourceManager.Manager = new ResourceManager("LanlaLor.Resx.Syncfusion.SfPdfViewer.XForms", GetType().GetTypeInfo().Assembly);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Plain auto-property without change notification. It is set before State becomes
        /// "Normal".
        /// </summary>
        public System.IO.Stream PdfStream { get; set; }

        public string Title { get => Get<string>(); set => Set(value); }

        #endregion

        #region Commands

        public ICommand PageDisappearingCommand => MakeRelayCommand(PageDisappearingAction);

        public ICommand DocumentSaveInitiatedCommand => MakeRelayCommand(DocumentSaveInitiatedAction);

        #endregion

        #region Methods

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // Both "PdfLink" and "Name" must be present, otherwise the load returns false.
                if (NavigationParams.TryGetValue("PdfLink", out object pdfLink) && NavigationParams.TryGetValue("Name", out object pdfName))
                {
                    var uri = pdfLink as string;
                    Title = pdfName as string;
                    try
                    {                        
                        var response = await _httpClient.GetAsync(uri);

                        // Only 200 OK is accepted. Any other status, such as 404, falls through to
                        // return false.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // The response stream stays open until the page disappears.
                            PdfStream = await response.Content.ReadAsStreamAsync();
                            State = "Normal";
                            return true;
                        }
                    }
                    catch(Exception)
                    {
                        return false;
                    }
                }
                return false;
            });
        }

        private Task PageDisappearingAction()
        {
            // Both calls are null-conditional, so leaving the page before the download finished
            // does nothing here.
            PdfStream?.Close();
            PdfStream?.Dispose();
            return Task.CompletedTask;
        }

        private async Task DocumentSaveInitiatedAction()
        {
            // Permission is requested only when the current status is not Granted. If it is still
            // not granted afterwards, nothing is saved and no toast appears.
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            if (status == PermissionStatus.Granted)
            {
                 // The stream goes to Save as a MemoryStream with the "pdf" extension. Save
                 // returns a bool that chooses the toast text.
                 var saved = await DependencyService.Get<ISaveFile>().Save(PdfStream as System.IO.MemoryStream, "pdf");
                 // The success text differs between Android and every other platform.
                 var successMessage = DeviceInfo.Platform == DevicePlatform.Android ?
                     Tx.T("Pages_PdfViewer_Page_Success_Message_Android") :
                     Tx.T("Pages_PdfViewer_Page_Success_Message_iOS");

                 BaseViewModel.ShowToast(saved ? successMessage : Tx.T("Pages_PdfViewer_Page_Error_Message"), true);
            }
        }

        #endregion
    }
}
