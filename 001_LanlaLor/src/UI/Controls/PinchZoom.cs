using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    /// <summary>
    /// Holds one view that a two-finger pinch scales (1x to 4x) around the pinch point.
    /// </summary>
    public class PinchZoom : ContentView
    {
        public PinchZoom()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;
            if (e.Status == GestureStatus.Started)
            {
                Content.AnchorX = e.ScaleOrigin.X;
                Content.AnchorY = e.ScaleOrigin.Y;
            }
            else if (e.Status == GestureStatus.Running)
                Content.Scale = Math.Min(4, Math.Max(1, Content.Scale * e.Scale));
        }
    }
}
