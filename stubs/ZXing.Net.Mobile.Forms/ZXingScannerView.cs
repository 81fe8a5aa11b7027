// Stands in for ZXingScannerView of package ZXing.Net.Mobile.Forms: the "camera" is a picture file handed to the device.
using System.Windows.Input;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// When scanning starts (<see cref="IsScanning"/> and <see cref="IsAnalyzing"/> both true) the view takes the next picture
    /// from <see cref="DeviceStandIn.PickedFiles"/>, decodes it with ZXing.Net and, if it holds a code, runs
    /// <see cref="ScanResultCommand"/> with the <see cref="Result"/>.
    /// No picture, or one without a code, gives no result.
    /// </summary>
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ZXingScannerView)b).OnScanStateChanged());

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ZXingScannerView)b).OnScanStateChanged());

        public static readonly BindableProperty ScanResultCommandProperty =
            BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView));

        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }

        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }

        public ICommand ScanResultCommand { get => (ICommand)GetValue(ScanResultCommandProperty); set => SetValue(ScanResultCommandProperty, value); }

        /// <summary>Decodes the first barcode in a picture file; null when the file is no picture or holds no code.</summary>
        public static Result Decode(string path)
        {
            using var bitmap = SKBitmap.Decode(path);
            if (bitmap == null)
                return null;
            using var bgra = bitmap.Copy(SKColorType.Bgra8888);
            var pixels = new byte[bgra.Width * bgra.Height * 4];
            for (var y = 0; y < bgra.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(bgra.GetPixels() + y * bgra.RowBytes, pixels, y * bgra.Width * 4, bgra.Width * 4);
            var source = new RGBLuminanceSource(pixels, bgra.Width, bgra.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
            var reader = new BarcodeReaderGeneric { AutoRotate = true };
            reader.Options.TryHarder = true;
            return reader.Decode(source);
        }

        /// <summary>The result comes after the change that started scanning has finished, the way a camera frame arrives later.</summary>
        void OnScanStateChanged()
        {
            if (IsScanning && IsAnalyzing)
                Device.BeginInvokeOnMainThread(ScanPicture);
        }

        void ScanPicture()
        {
            if (!IsScanning || !IsAnalyzing)
                return;
            var path = DeviceStandIn.TakePickedFile("scanner");
            var result = path == null ? null : Decode(path);
            if (result == null)
                return;
            if (ScanResultCommand?.CanExecute(result) ?? false)
                ScanResultCommand.Execute(result);
        }
    }
}
