// Stands in for ChartView of package Microcharts.Forms: keeps the chart, draws nothing.
using System.Linq;
using Xamarin.Forms;

namespace Microcharts.Forms
{
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView));

        public Chart Chart { get => (Chart)GetValue(ChartProperty); set => SetValue(ChartProperty, value); }

        /// <summary>What a person reads off the drawn chart: each point's label and value.</summary>
        public string Text => Chart?.Entries == null ? null : string.Join(", ", Chart.Entries.Select(e => $"{e.Label} = {e.ValueLabel}"));
    }
}
