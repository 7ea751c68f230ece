/*
 * Hosts an aerial map of site locations and offers two exports: a KML file and a web map opened in
 * the browser. The constructor gives the map its credentials and aerial mode before it loads.
 * Locations picks which collection of points to use based on the data context's concrete type.
 * Both load-time centering and the browser export read points through Locations. A static factory
 * builds a placeholder element with a background image and a localized message, for use when the
 * map cannot load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Maps.MapControl.WPF;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;
using ItemsControl = System.Windows.Controls.ItemsControl;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    public partial class Map : UserControl
    {
        public Map()
        {
            InitializeComponent();
            BingMap.CredentialsProvider = new Microsoft.Maps.MapControl.WPF.ApplicationIdCredentialsProvider(App.BingMapsKey);
            BingMap.Mode = new AerialMode(true);
        }

        private void bingMap_Loaded(object sender, RoutedEventArgs e)
        {
            // With data, the map centres on the first location at zoom 9. With no data context, it
            // shows the whole world at zoom 0.
            if (DataContext != null)
            {
                if (Locations().Count > 0)
                {
                    BingMap.Center = Locations().First().Location;
                    BingMap.ZoomLevel = 9;
                }
            }
            else
            {
                BingMap.Center = new Location(0, 0);
                BingMap.ZoomLevel = 0;
            }
            Wb.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Site view models supply their own MapLocations. Device and offline-device view models
        /// use whatever is bound to MapItems. Any other data context type yields a new empty
        /// collection, so callers can test Count safely.
        /// </summary>
        private ObservableCollection<MapLocation> Locations()
        {
            var result = new ObservableCollection<MapLocation>();
            if (BingMap.DataContext.GetType() == typeof (SiteLocationViewModel))
            {
                result = (BingMap.DataContext as SiteLocationViewModel).MapLocations;
            }
            else if (BingMap.DataContext.GetType() == typeof (DeviceViewModel) ||
                     BingMap.DataContext.GetType() == typeof (OfflineDeviceViewModel))
            {
                result = (ObservableCollection<MapLocation>) MapItems.ItemsSource;
            }

            return result;
        }
       
        /// <summary>
        /// Writes one placemark per location, titling the file after the first location. Any
        /// exception is swallowed, including a null ItemsSource at the Count check, so a failed
        /// export shows nothing to the user.
        /// </summary>
        private void Click_KMLFile(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var mapLocations = (ObservableCollection<MapLocation>) MapItems.ItemsSource;
                if (mapLocations.Count > 0)
                {

                    var kmlFile = new KMLFile(mapLocations[0].Title);
                    foreach (var mapLocation in mapLocations)
                    {
                        // A location is skipped when its latitude or its longitude is exactly
                        // zero; both must be non-zero to be exported.
                        if (mapLocation.Location.Longitude != 0 && mapLocation.Location.Latitude != 0)
                        {
                            kmlFile.AddPlaceMark(mapLocation.Site.GetDisplayName(),
                                                 mapLocation.Description + "\r\n\r\n" + mapLocation.Site.GetDataSummary(),
                                                 mapLocation.Location.Longitude, mapLocation.Location.Latitude,
                                                 mapLocation.Location.Altitude);
                        }
                    }
                    kmlFile.Open();
                }
            } catch { }
        }

        /// <summary>
        /// Each location becomes "lat_lon_site_location", for example "51.5_-0.12_North%20Mast_",
        /// with descriptions percent-escaped and null descriptions treated as empty. Invariant
        /// culture keeps the decimal separator a dot whatever the user's locale.
        /// </summary>
        private void Click_BrowserMap(object sender, MouseButtonEventArgs e)
        {
            var pages = new List<string>();
            foreach (var mapLocation in Locations())
            {
                var page = new List<string>();
                page.Add(mapLocation.Location.Latitude.ToString(CultureInfo.InvariantCulture));
                page.Add(mapLocation.Location.Longitude.ToString(CultureInfo.InvariantCulture));
                page.Add(Uri.EscapeDataString(mapLocation.Site.CommonDescriptor.Identification.SiteDescription ?? string.Empty));
                page.Add(Uri.EscapeDataString(mapLocation.Site.CommonDescriptor.Location.Description ?? string.Empty));
                pages.Add(string.Join("_", page.ToArray()));
            }
            // Because the URL already ends in "point.", joining with "point." puts that prefix
            // before every location. No browser opens when there are no locations.
            if (pages.Count > 0) Process.Start(new ProcessStartInfo("http://www.bing.com/maps/default.aspx?sp=point." + string.Join("point.", pages.ToArray()) ) { UseShellExecute = true });
        }

        public static Grid CreateNoMapMessageElement()
        {
            var aGrid = new Grid
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Children =
                {
                    new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Belmeto.LoggerApp.SymPro.Wpf;component/Images/BackgroundMap.png")) },
                    new Border
                    {
                        Background = new SolidColorBrush(Colors.White),
                        CornerRadius = new CornerRadius(10), Padding = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                        Child = new TextBlock { Text = App.GetUIString("UnableToLoadMapInternet"), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap}
                    }

                }
            };

            return aGrid;
        }
    }
}
