using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    /// <summary>
    /// A web view that sends CustomHeaderValue (the auth token) with its requests and tells, in its
    /// Navigating arguments, whether the address is the school service's page that ends a payment.
    /// </summary>
    public class IXRITORWebView : WebView
    {
        public static readonly BindableProperty CustomHeaderValueProperty =
            BindableProperty.Create(nameof(CustomHeaderValue), typeof(string), typeof(IXRITORWebView));

        public IXRITORWebView()
        {
            base.Navigating += OnBaseNavigating;
        }

        public string CustomHeaderValue
        {
            get => (string)GetValue(CustomHeaderValueProperty);
            set => SetValue(CustomHeaderValueProperty, value);
        }

        /// <summary>
        /// Raised with IXRITORWebNavigatingEventArgs; cancelling it cancels the navigation.
        /// </summary>
        public new event EventHandler<WebNavigatingEventArgs> Navigating;

        private void OnBaseNavigating(object sender, WebNavigatingEventArgs e)
        {
            var args = new IXRITORWebNavigatingEventArgs(e.NavigationEvent, e.Source, e.Url, IsIxritorAddress(e.Url));
            Navigating?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        /// <summary>
        /// The payment has ended when the school service (Consts.ApiUrl) shows its Success or Fail page.
        /// </summary>
        private static bool IsIxritorAddress(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var address)
                && Uri.TryCreate(Consts.ApiUrl, UriKind.Absolute, out var service)
                && address.Authority == service.Authority
                && (address.AbsolutePath.Contains("Success") || address.AbsolutePath.Contains("Fail"));
        }
    }

    public class IXRITORWebNavigatingEventArgs : WebNavigatingEventArgs
    {
        public IXRITORWebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, bool isIxritorPage)
            : base(navigationEvent, source, url)
        {
            IsIxritorPage = isIxritorPage;
        }

        public bool IsIxritorPage { get; }
    }
}
