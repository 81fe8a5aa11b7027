// Stands in for Microcharts (package Microcharts): the chart data the app sets, no drawing.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    /// <summary>
    /// Unlike Microcharts, Orientation lacks Vertical and LineMode lacks None and Spline.
    /// </summary>
    public enum Orientation { Horizontal }

    public enum LineMode { Straight }

    public class ChartEntry
    {
        public ChartEntry(float value) { Value = value; }

        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; }
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; } = new List<ChartEntry>();
        public float LabelTextSize { get; set; }
        public SKColor LabelColor { get; set; }
    }

    public class PointChart : Chart
    {
        public float PointSize { get; set; }
        public Orientation LabelOrientation { get; set; }
        public Orientation ValueLabelOrientation { get; set; }
    }

    public class LineChart : PointChart
    {
        public float LineSize { get; set; }
        public LineMode LineMode { get; set; }
    }
}
