// Stands in for SfButton and SfCheckBox of package Syncfusion.Xamarin.Buttons.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum Alignment
    {
        Start,
        Top,
        End,
        Bottom,
        Left,
        Right
    }

    /// <summary>A Forms Button (Text, TextColor, FontSize, BorderColor, BorderWidth, CornerRadius, ImageSource, Command come from it) with the SfButton layout settings kept.</summary>
    public class SfButton : Button
    {
        /// <summary>
        /// HorizontalTextAlignment, VerticalTextAlignment, ImageAlignment, ImageWidth and ShowIcon
        /// are plain properties here, not bindable ones as in the library, so bindings and styles
        /// cannot target them, and nothing reads them: the Forms Button draws text and image its
        /// own way.
        /// </summary>
        public TextAlignment HorizontalTextAlignment { get; set; } = TextAlignment.Center;

        public TextAlignment VerticalTextAlignment { get; set; } = TextAlignment.Center;

        public Alignment ImageAlignment { get; set; } = Alignment.Start;

        public double ImageWidth { get; set; } = -1;

        public bool ShowIcon { get; set; }
    }

    /// <summary>
    /// Drawn with plain Forms views: a CheckBox followed by a Label with <see cref="Text"/>. Ticking the CheckBox or tapping the
    /// Label toggles <see cref="IsChecked"/> (two-way; null = undetermined, shown unticked).
    /// </summary>
    public class SfCheckBox : ContentView
    {
        /// <summary>
        /// The library's SfCheckBox also raises a StateChanged event and can show an undetermined
        /// state; here a change is seen only through IsChecked.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfCheckBox), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfCheckBox)b).ShowChecked());

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfCheckBox), string.Empty);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfCheckBox), Color.Default);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfCheckBox), 14d);

        public static readonly BindableProperty LineBreakModeProperty =
            BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(SfCheckBox), LineBreakMode.WordWrap);

        readonly CheckBox box = new CheckBox();
        bool showing;

        public SfCheckBox()
        {
            var label = new Label { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            label.SetBinding(Label.LineBreakModeProperty, new Binding(nameof(LineBreakMode), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => box.IsChecked = !box.IsChecked;
            label.GestureRecognizers.Add(tap);
            box.CheckedChanged += (s, e) =>
            {
                if (!showing)
                    IsChecked = e.Value;
            };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { box, label } };
        }

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }

        void ShowChecked()
        {
            showing = true;
            box.IsChecked = IsChecked == true;
            showing = false;
        }
    }
}
