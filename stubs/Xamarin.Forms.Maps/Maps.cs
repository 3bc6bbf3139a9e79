// Stand-in for Xamarin.Forms.Maps, which no registry serves: only the types and members that src/ calls
// or its XAML sets, built on Xamarin.Forms. The host draws the pins and the visible region as text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public enum MapType { Street }

    public enum PinType { Generic, Place }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        public double Meters { get; private set; }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance { Meters = kilometers * 1000 };
        }
    }

    public class MapSpan
    {
        // Metres in one degree of latitude, on a sphere of the earth's mean radius.
        const double metersPerDegree = 6371000 * Math.PI / 180;

        public Position Center { get; private set; }
        public double LatitudeDegrees { get; private set; }
        public double LongitudeDegrees { get; private set; }

        /// <summary>
        /// A span that reaches radius from the centre each way; a degree of longitude narrows away
        /// from the equator.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2 * radius.Meters / metersPerDegree;
            return new MapSpan
            {
                Center = center,
                LatitudeDegrees = latitudeDegrees,
                LongitudeDegrees = latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180)
            };
        }
    }

    public class PinClickedEventArgs : EventArgs
    {
    }

    public class Pin
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
        public PinType Type { get; set; }

        public event EventHandler<PinClickedEventArgs> InfoWindowClicked;

        /// <summary>
        /// Called by the host when the pin's info window is tapped.
        /// </summary>
        public void clickInfoWindow()
        {
            InfoWindowClicked?.Invoke(this, new PinClickedEventArgs());
        }
    }

    public class Map : View
    {
        public MapType MapType { get; set; }
        public bool HasZoomEnabled { get; set; }
        public bool HasScrollEnabled { get; set; }
        public bool IsShowingUser { get; set; }
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan region)
        {
            VisibleRegion = region;
        }
    }
}
