/*
 * Wraps the platform WebView so a page's view model can drive and follow its navigation through
 * bindings. Most properties are OneWayToSource, so values the control writes flow out to the bound
 * source rather than in from it. The constructor publishes GoBack and GoForward as Action values,
 * and a Navigated handler refreshes the can-go flags and the current URL after each page.
 */
using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    public class HtmlWebViewer : WebView
    {
        public HtmlWebViewer()
        {
            // Hands the page's view model this view's own back/forward and where it can go after each page.
            GoBackAction = GoBack;
            // Set in the constructor, before any binding is attached, so a OneWayToSource binding
            // applied later pushes these delegates to its source when it is set.
            GoForwardAction = GoForward;
            // The flags are read only once a navigation completes, so until the first Navigated
            // event they keep their false defaults and CurrentUrl stays empty.
            Navigated += (s, e) => { IsCanGoBack = CanGoBack; IsCanGoForward = CanGoForward; CurrentUrl = e.Url; };
        }

        /// <summary>
        /// Unlike the other properties this one is OneWay, although the control itself writes it on
        /// each Navigated event.
        /// </summary>
        public static readonly BindableProperty CurrentUrlProperty =
            BindableProperty.Create($"{nameof(CurrentUrl)}", typeof(string), typeof(HtmlWebViewer), string.Empty,
                BindingMode.OneWay);

        public string CurrentUrl
        {
            get { return (string)GetValue(CurrentUrlProperty); }
            set { SetValue(CurrentUrlProperty, value); }
        }

        public static readonly BindableProperty GoBackActionProperty =
            BindableProperty.Create($"{nameof(GoBackAction)}", typeof(Action), typeof(HtmlWebViewer), null,
                BindingMode.OneWayToSource);

        public Action GoBackAction
        {
            get { return (Action)GetValue(GoBackActionProperty); }
            set { SetValue(GoBackActionProperty, value); }
        }

        public static readonly BindableProperty IsCanGoBackProperty =
           BindableProperty.Create($"{nameof(IsCanGoBack)}", typeof(bool), typeof(HtmlWebViewer), false,
               BindingMode.OneWayToSource);

        public bool IsCanGoBack
        {
            get { return (bool)GetValue(IsCanGoBackProperty); }
            set { SetValue(IsCanGoBackProperty, value); }
        }

        public static readonly BindableProperty IsCanGoForwardProperty =
         BindableProperty.Create($"{nameof(IsCanGoForward)}", typeof(bool), typeof(HtmlWebViewer), false,
             BindingMode.OneWayToSource);

        public bool IsCanGoForward
        {
            get { return (bool)GetValue(IsCanGoForwardProperty); }
            set { SetValue(IsCanGoForwardProperty, value); }
        }

        public static readonly BindableProperty GoForwardActionProperty =
            BindableProperty.Create($"{nameof(GoForwardAction)}", typeof(Action), typeof(HtmlWebViewer), null,
                BindingMode.OneWayToSource);

        public Action GoForwardAction
        {
            get { return (Action)GetValue(GoForwardActionProperty); }
            set { SetValue(GoForwardActionProperty, value); }
        }
    }
}
