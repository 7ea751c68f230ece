// Stands in for the WPF map control: Map keeps its view (centre, zoom level), credentials and mode
// and lays its layers over each other; it asks no map service for tiles, so it shows only its
// layers. MapLayer, MapItemsControl and Pushpin are the nearest WPF panel and controls, a Pushpin
// keeping its Location.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Maps.MapControl.WPF
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }
    }

    public abstract class CredentialsProvider
    {
    }

    public class ApplicationIdCredentialsProvider : CredentialsProvider
    {
        public ApplicationIdCredentialsProvider(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; set; }
    }

    public abstract class MapMode
    {
    }

    public class AerialMode : MapMode
    {
        public AerialMode(bool labels)
        {
            Labels = labels;
        }

        public bool Labels { get; set; }
    }

    public class Map : Grid
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            nameof(Center), typeof(Location), typeof(Map), new PropertyMetadata(null));

        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            nameof(ZoomLevel), typeof(double), typeof(Map), new PropertyMetadata(0d));

        public static readonly DependencyProperty CredentialsProviderProperty = DependencyProperty.Register(
            nameof(CredentialsProvider), typeof(CredentialsProvider), typeof(Map), new PropertyMetadata(null));

        public Location Center
        {
            get { return (Location)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        public CredentialsProvider CredentialsProvider
        {
            get { return (CredentialsProvider)GetValue(CredentialsProviderProperty); }
            set { SetValue(CredentialsProviderProperty, value); }
        }

        public MapMode Mode { get; set; }

        public void SetView(Location center, double zoomLevel)
        {
            Center = center;
            ZoomLevel = zoomLevel;
        }
    }

    public class MapLayer : Grid
    {
    }

    public class MapItemsControl : ItemsControl
    {
    }

    public class Pushpin : ContentControl
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register(
            nameof(Location), typeof(Location), typeof(Pushpin), new PropertyMetadata(null));

        public Location Location
        {
            get { return (Location)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
    }
}
