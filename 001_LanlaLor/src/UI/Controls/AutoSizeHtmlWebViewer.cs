/*
 * Extends the platform WebView with bindable settings for auto-sizing, font size, scrolling,
 * scroll bars, zoom and padding, each with a default that holds until a binding or setter supplies
 * another. The class only stores these values through GetValue and SetValue and acts on none of
 * them itself, so any effect they have comes from code that reads the control. Every property
 * flows one way from a bound source into the control; Padding names no mode, which falls back to
 * OneWay.
 */
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    public class AutoSizeHtmlWebViewer: WebView
    {
        #region [...AutoSize...]

        /// <summary>
        /// The interpolated nameof yields just the plain property name, which must match the CLR
        /// wrapper below for XAML and bindings to find it; auto-sizing is on by default.
        /// </summary>
        public static readonly BindableProperty IsAutoSizeNeedProperty =
            BindableProperty.Create($"{nameof(IsAutoSizeNeed)}", typeof(bool), typeof(AutoSizeHtmlWebViewer), true,
                                    BindingMode.OneWay);

        public bool IsAutoSizeNeed
        {
            get { return (bool)GetValue(IsAutoSizeNeedProperty); }
            set { SetValue(IsAutoSizeNeedProperty, value); }
        }

        /// <summary>
        /// Typed as int with a default of 16, so only whole sizes can be held.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
           BindableProperty.Create($"{nameof(FontSize)}", typeof(int), typeof(AutoSizeHtmlWebViewer), 16,
                                   BindingMode.OneWay);

        public int FontSize
        {
            get { return (int)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public static readonly BindableProperty IsScrollEnabledProperty =
           BindableProperty.Create($"{nameof(IsScrollEnabled)}", typeof(bool), typeof(AutoSizeHtmlWebViewer), true,
                                   BindingMode.OneWay);

        public bool IsScrollEnabled
        {
            get { return (bool)GetValue(IsScrollEnabledProperty); }
            set { SetValue(IsScrollEnabledProperty, value); }
        }

        /// <summary>
        /// Default is 200, and no unit for this length is stated anywhere in this class.
        /// </summary>
        public static readonly BindableProperty AutoSizingAppearanceLengthProperty =
         BindableProperty.Create($"{nameof(AutoSizingAppearanceLength)}", typeof(int), typeof(AutoSizeHtmlWebViewer), 200,
                                 BindingMode.OneWay);

        public int AutoSizingAppearanceLength
        {
            get { return (int)GetValue(AutoSizingAppearanceLengthProperty); }
            set { SetValue(AutoSizingAppearanceLengthProperty, value); }
        }

        #endregion

        #region [...ScrollBar...]

        /// <summary>
        /// Both scroll bars default to hidden while IsScrollEnabled defaults to true, so by default
        /// scrolling is allowed but no bar is requested.
        /// </summary>
        public static readonly BindableProperty HorizontalScrollBarEnabledProperty =
          BindableProperty.Create($"{nameof(HorizontalScrollBarEnabled)}", typeof(bool), typeof(AutoSizeHtmlWebViewer), false,
                                  BindingMode.OneWay);

        public bool HorizontalScrollBarEnabled
        {
            get { return (bool)GetValue(HorizontalScrollBarEnabledProperty); }
            set { SetValue(HorizontalScrollBarEnabledProperty, value); }
        }

        public static readonly BindableProperty VerticalScrollBarEnabledProperty =
         BindableProperty.Create($"{nameof(VerticalScrollBarEnabled)}", typeof(bool), typeof(AutoSizeHtmlWebViewer), false,
                                 BindingMode.OneWay);

        public bool VerticalScrollBarEnabled
        {
            get { return (bool)GetValue(VerticalScrollBarEnabledProperty); }
            set { SetValue(VerticalScrollBarEnabledProperty, value); }
        }

        #endregion

        /// <summary>
        /// Zoom is enabled by default.
        /// </summary>
        public static readonly BindableProperty IsZoomEnabledProperty =
            BindableProperty.Create($"{nameof(IsZoomEnabled)}", typeof(bool), typeof(AutoSizeHtmlWebViewer), true,
                                    BindingMode.OneWay);

        public bool IsZoomEnabled
        {
            get { return (bool)GetValue(IsZoomEnabledProperty); }
            set { SetValue(IsZoomEnabledProperty, value); }
        }

        /// <summary>
        /// Defaults to zero on all four sides.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create($"{nameof(Padding)}", typeof(Thickness), typeof(AutoSizeHtmlWebViewer), new Thickness(0));

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }
}
