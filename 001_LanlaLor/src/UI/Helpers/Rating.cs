/*
 * Draws the stars as spans of one centred Label and rebuilds the whole label whenever any of the
 * four properties changes. A tap writes Rate, which triggers the next redraw.
 */
using System.Linq;
using Xamarin.Forms;

namespace LanlaLor.UI.Helpers
{
    /// <summary>
    /// A row of TotalStars stars with Rate of them filled; when Editable, a tap on a star sets Rate to its number.
    /// </summary>
    public class Rating : ContentView
    {
        /// <summary>
        /// Two-way by default, so a rate set by a tap reaches a bound source without a Mode in the
        /// binding.
        /// </summary>
        public static readonly BindableProperty RateProperty = BindableProperty.Create(nameof(Rate), typeof(int), typeof(Rating), 0,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Rating)b).Draw());
        public static readonly BindableProperty TotalStarsProperty = BindableProperty.Create(nameof(TotalStars), typeof(int), typeof(Rating), 5,
            propertyChanged: (b, o, n) => ((Rating)b).Draw());
        public static readonly BindableProperty StarMarginProperty = BindableProperty.Create(nameof(StarMargin), typeof(double), typeof(Rating), 0d,
            propertyChanged: (b, o, n) => ((Rating)b).Draw());
        public static readonly BindableProperty EditableProperty = BindableProperty.Create(nameof(Editable), typeof(bool), typeof(Rating), false,
            propertyChanged: (b, o, n) => ((Rating)b).Draw());

        public int Rate { get => (int)GetValue(RateProperty); set => SetValue(RateProperty, value); }
        public int TotalStars { get => (int)GetValue(TotalStarsProperty); set => SetValue(TotalStarsProperty, value); }
        public double StarMargin { get => (double)GetValue(StarMarginProperty); set => SetValue(StarMarginProperty, value); }
        public bool Editable { get => (bool)GetValue(EditableProperty); set => SetValue(EditableProperty, value); }

        /// <summary>
        /// propertyChanged fires only on changes, so the constructor draws the defaults once: five
        /// empty stars.
        /// </summary>
        public Rating() => Draw();

        private void Draw()
        {
            var stars = new FormattedString();
            // TotalStars 0 gives an empty label; a negative value makes Enumerable.Range throw.
            foreach (var number in Enumerable.Range(1, TotalStars))
            {
                // For example, Rate 3 with TotalStars 5 gives ★★★☆☆; a Rate of 0 or less fills
                // none, and a Rate of TotalStars or more fills all.
                var star = new Span { Text = number <= Rate ? "★" : "☆", TextColor = Color.Orange };
                if (Editable)
                    star.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Rate = number) });
                stars.Spans.Add(star);
                // Any positive StarMargin inserts one space between neighbouring stars and none
                // after the last.
                if (StarMargin > 0 && number < TotalStars)
                    stars.Spans.Add(new Span { Text = " " });
            }
            Content = new Label { FormattedText = stars, FontSize = 20, HorizontalTextAlignment = TextAlignment.Center };
        }
    }
}
