/*
 * Shows a child's QR card as SVG: LoadDataAsync fetches card data for the child id stored in
 * SettingsService and encodes it with ZXing, and OpenInBrowserAction writes the resulting SVG to
 * the cache folder and hands it to the system launcher.
 */
using LanlaLor.DAL;
using static LanlaLor.DAL.DataService;
using LanlaLor.Services;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using ZXing;
using ZXing.Common;

namespace LanlaLor.ViewModels
{
    class StudentQrCardsViewModel : BaseViewModel
    {
        #region Commands

        public ICommand OpenInBrowserCommand => MakeRelayCommand(OpenInBrowserAction);

        #endregion

        #region Properties

        public string QrCardsStr { get => Get<string>(); set => Set(value); }

        #endregion

        #region Methods

        private async Task OpenInBrowserAction(object obj)
        {
            // QrCardsStr holds SVG markup at this point, so it is saved to a file that the launcher opens.
            var path = Path.Combine(FileSystem.CacheDirectory, "qrcard.svg");
            // Overwrites the same cache file on every call, so only the latest card is kept there.
            File.WriteAllText(path, QrCardsStr);
            await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(path, "image/svg+xml") });
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // The stored child id is cast to int for this call.
                var result = await AccountDataService.GetStudentQrCards((int)SettingsService.CurrentChildId, CancellationToken);

                if (result.Status == RequestStatus.Ok && result.Data != null)
                {
                    QrCardsStr = GenerateQR(result.Data.ToString());
                }

                // Covers a failed or empty response: when QrCardsStr is still blank, the code
                // encodes "ChildId=" followed by the stored id instead.
                if (string.IsNullOrWhiteSpace(QrCardsStr))
                {
                    QrCardsStr = GenerateQR($"ChildId={SettingsService.CurrentChildId.ToString()}");
                }

                State = "Normal";

                return true;
            });
        }

        /// <summary>
        /// Renders codeValue as a 600 by 600 QR code with ZXing's SVG writer and returns the SVG
        /// markup text rather than an image.
        /// </summary>
        private string GenerateQR(string codeValue)
        {
            var writer = new BarcodeWriterSvg()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Height = 600,
                    Width = 600
                }
            };

            return writer.Write(codeValue).Content;
        }

        #endregion
    }
}
