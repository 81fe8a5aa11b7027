// Stands in for Map, Pin, Position, MapSpan and Distance of package Xamarin.Forms.GoogleMaps: a map that keeps its pins and region, draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>Holds <see cref="Pins"/>, the <see cref="SelectedPin"/> and the region last moved to (<see cref="VisibleRegion"/>).</summary>
    public class Map : View
    {
        public static readonly BindableProperty SelectedPinProperty =
            BindableProperty.Create(nameof(SelectedPin), typeof(Pin), typeof(Map), null, BindingMode.TwoWay);

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public Pin SelectedPin { get => (Pin)GetValue(SelectedPinProperty); set => SetValue(SelectedPinProperty, value); }

        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// In this stub MoveToRegion sets VisibleRegion at once and ignores animate, whereas in
        /// Xamarin.Forms.GoogleMaps the call asks the renderer to move the camera and VisibleRegion
        /// is updated only after the camera has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true) => VisibleRegion = mapSpan;
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class Pin : BindableObject
    {
        public PinType Type { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        public object Tag { get; set; }

        public bool IsVisible { get; set; } = true;
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => $"{Latitude}, {Longitude}";
    }

    public struct Distance
    {
        const double MetersPerKilometer = 1000.0;

        public Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public double Kilometers => Meters / MetersPerKilometer;

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    public sealed class MapSpan
    {
        const double KilometersPerLatitudeDegree = 111.32;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>A span of two radii each way around <paramref name="center"/>.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Kilometers / KilometersPerLatitudeDegree;
            var longitudeDegrees = latitudeDegrees / Math.Max(Math.Cos(center.Latitude * Math.PI / 180), 1e-6);
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
