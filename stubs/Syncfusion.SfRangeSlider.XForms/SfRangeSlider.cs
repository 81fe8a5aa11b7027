// Stands in for SfRangeSlider of package Syncfusion.Xamarin.SfRangeSlider.
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Syncfusion.SfRangeSlider.XForms
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>A Forms Slider (Minimum, Maximum, two-way Value come from it); a Value set between steps snaps to the nearest step of <see cref="StepFrequency"/>.</summary>
    public class SfRangeSlider : Slider
    {
        public double StepFrequency { get; set; }

        public double TickFrequency { get; set; }

        public bool ShowRange { get; set; } = true;

        public Orientation Orientation { get; set; }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != nameof(Value) || StepFrequency <= 0)
                return;
            var snapped = Math.Min(Maximum, Minimum + Math.Round((Value - Minimum) / StepFrequency) * StepFrequency);
            if (snapped != Value)
                Value = snapped;
        }
    }
}
