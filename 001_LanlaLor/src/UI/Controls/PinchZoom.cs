/*
 * Adds a pinch recognizer and a pan recognizer to this view, and both act only on Content.
 * Pinching changes Content.Scale. Panning changes Content.TranslationX and TranslationY, but only
 * while the content is zoomed in.
 */
using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    /// <summary>
    /// Shows its Content; pinching scales the content (1 to 4 times) around the pinch point, and
    /// panning moves the zoomed content within its bounds.
    /// </summary>
    public class PinchZoom : ContentView
    {
        /// <summary>
        /// Content translation saved at the start of a pan; each running update adds the pan's
        /// total offset to it.
        /// </summary>
        private double _x, _y;

        public PinchZoom()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;
            if (e.Status == GestureStatus.Started)
            {
                // The scale origin becomes the anchor, so the content grows around the pinch point
                // instead of its centre.
                Content.AnchorX = e.ScaleOrigin.X;
                Content.AnchorY = e.ScaleOrigin.Y;
            }
            else if (e.Status == GestureStatus.Running)
            {
                // e.Scale is the change since the last update, so multiplying accumulates the
                // zoom; for example, 1.5 × 3 = 4.5 is clamped to 4.
                Content.Scale = Math.Min(4, Math.Max(1, Content.Scale * e.Scale));
            }
            else if (e.Status == GestureStatus.Completed && Content.Scale <= 1)
            {
                // Once the content is back at scale 1, the pan offset is cleared so the content
                // sits in place again.
                Content.TranslationX = Content.TranslationY = 0;
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (Content == null || Content.Scale <= 1)
                return;
            if (e.StatusType == GestureStatus.Started)
            {
                _x = Content.TranslationX;
                _y = Content.TranslationY;
            }
            else if (e.StatusType == GestureStatus.Running)
            {
                // For example, with Width 300 and Scale 2 the content is 600 wide, so it may shift
                // at most 150 either way.
                var maxX = Width * (Content.Scale - 1) / 2;
                var maxY = Height * (Content.Scale - 1) / 2;
                Content.TranslationX = Math.Min(maxX, Math.Max(-maxX, _x + e.TotalX));
                Content.TranslationY = Math.Min(maxY, Math.Max(-maxY, _y + e.TotalY));
            }
        }
    }
}
