/*
 * Shows the fleet's site locations as pushpins on an aerial Bing map and keeps the view fitted to
 * them. The view is fitted when the map loads and again whenever the app context reports a
 * database file added or removed; that second path is marshalled onto the UI thread first. Both
 * paths size the view with BestMapView, which reads the fleet view model's MapLocations. Clicking
 * a pin selects its site in the fleet view model, and double-clicking navigates to that site. Two
 * actions export every location, one to a KML file and one to a Bing Maps URL opened in the
 * browser.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Maps.MapControl.WPF;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for FleetMap.xaml
    /// </summary>
    public partial class FleetMap : UserControl
    {
        public FleetMap()
        {
            // BingMap is a named element from the XAML, so it exists only after this call.
            InitializeComponent();
            // Here we will get our actual BingMaps Key
            BingMap.CredentialsProvider = new ApplicationIdCredentialsProvider(App.BingMapsKey);
            BingMap.Mode = new AerialMode(true);
            //When our map is loaded, we will change the zoom to fit all the devices
            BingMap.Loaded += GetBestView;
            // This event may be raised off the UI thread; the handler below dispatches before
            // touching the map.
            SymProAppContext.Instance.DatabaseFileAddedOrRemoved += this.OnDatabaseFileAddedOrRemoved;
        }

        #region Event Handlers

        void Pushpin_MouseDown(object sender, MouseEventArgs e)
        {
            FrameworkElement pushpin = sender as FrameworkElement;

            if (pushpin != null)
            {

                // The cast expects every pin's Tag to hold a MapLocation and throws for anything
                // else.
                MapLocation location = (MapLocation)pushpin.Tag;
                SymProAppContext.Instance.GetFleetViewModel().SelectedRow = location.Site;
            }
        }


        private void GetBestView(object sender, RoutedEventArgs e)
        {
            // With no locations there is no extent to fit, so the map falls back to the whole
            // world at zoom 0.
            if (SymProAppContext.Instance.GetFleetViewModel().MapLocations.Any())
            {
                MapViewSpecification mapView = this.BestMapView();
                BingMap.SetView(mapView.Center, mapView.ZoomLevel);
            }
            else
            {
                BingMap.Center = new Location(0, 0);
                BingMap.ZoomLevel = 0;
            }
        }
        #endregion
        #region File added or removed
        private void OnDatabaseFileAddedOrRemoved(object sender, EventArgs e)
        {
            // Invoke blocks the raising thread until the map update has run on the UI thread.
            if(Application.Current.Dispatcher.CheckAccess())
            {
                this.OnDatabaseFileAddedOrRemoved();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(this.OnDatabaseFileAddedOrRemoved);
            }
        }
        private void OnDatabaseFileAddedOrRemoved()
        {
            // The emptiness test reads the context's MapLocations, while BestMapView iterates the
            // fleet view model's list.
            if (SymProAppContext.Instance.MapLocations != null && SymProAppContext.Instance.MapLocations.Any())
            {
                MapViewSpecification mapView = this.BestMapView();
                BingMap.SetView(mapView.Center, mapView.ZoomLevel);
            }
            else
            {
                BingMap.Center = new Location(0, 0);
                BingMap.ZoomLevel = 0;
            }
        }
        #endregion

        async void PushPin_MouseDoubleClickAsync(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the double-click from routing further up the tree.
            e.Handled = true;
            var selectedPushPin = sender as FrameworkElement;
            var location = (MapLocation)selectedPushPin?.Tag;
            if (location != null)
            {
                try
                {
                    // Only the two communication exception types are shown to the user; any other
                    // exception escapes this async void handler.
                    await SymProAppContext.Instance.NavigateToSiteAsync(location.Site, false);
                }
                catch (Logger.Communication.SymphoniePro.GppiException gppiException)
                {
                    SymProAppContext.Instance.ShowCommError(gppiException);
                }
                catch (Logger.Communication.SymphoniePro.SymComException comException)
                {
                    SymProAppContext.Instance.ShowCommError(comException);
                }

            }
        }

        #region Auxiliary Functions
        public MapViewSpecification BestMapView()
        {
            Location center = new Location();
            int pins = 0;

            // Each extreme starts at the opposite limit, so the first location overwrites all
            // four.
            double maxLat = -90, minLat = 90, maxLon = -180, minLon = 180, latZoom, lngZoom, zoom;

            foreach (MapLocation mapLoc in SymProAppContext.Instance.GetFleetViewModel().MapLocations)
            {
                var location = mapLoc.Location;
                if (location.Latitude > maxLat)
                    maxLat = location.Latitude;
                if (location.Latitude < minLat)
                    minLat = location.Latitude;
                if (location.Longitude > maxLon)
                    maxLon = location.Longitude;
                if (location.Longitude < minLon)
                    minLon = location.Longitude;

                pins++;
            }

            center.Latitude = (maxLat + minLat) / 2;
            center.Longitude = (maxLon + minLon) / 2;

            var mapHeight = BingMap.ActualHeight;

            double mapWidth = 0;
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // The width is taken from the main window's content panel rather than from the
                // map, and it is read on the UI thread.
                this.GetMainWindowWidth(out mapWidth);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.GetMainWindowWidth(out mapWidth);
                }
                );
            }

            // Each axis gets the zoom at which its span fills the usable pixels, with 256-pixel
            // tiles doubling per level; e.g. a width of 1310 and a 90° longitude span give
            // log2(360·5/90) ≈ 4.32.
            lngZoom = Math.Log(360 * ((mapWidth - 30) / 256) / (maxLon - minLon)) / Math.Log(2);
            latZoom = Math.Log(180 * ((mapHeight - 40) / 256) / (maxLat - minLat)) / Math.Log(2);

            // A single pin has zero span on both axes, so zoom is fixed at 9; otherwise the
            // smaller zoom is used so both spans fit.
            zoom = (pins == 1) ? 9 : (lngZoom < latZoom ? lngZoom : latZoom);

            return new MapViewSpecification(center, zoom);
        }

        private void GetMainWindowWidth(out double width)
        {
            // The main window's Content is expected to be a Panel; the cast throws otherwise.
            width = ((Panel)Application.Current.MainWindow.Content).ActualWidth;
        }
        #endregion


        #region Actions Handlers

        private void Click_KMLFile(object sender, MouseButtonEventArgs e)
        {
            // Any failure while building or opening the file is swallowed, so the click has no
            // visible effect.
            try
            {
                KMLFile fleetkmlFile = new KMLFile("SymphoniePRO Fleet");

                foreach (var mapLoc in SymProAppContext.Instance.GetFleetViewModel().MapLocations)
                {
                    // AddPlaceMark takes longitude before latitude, then altitude.
                    fleetkmlFile.AddPlaceMark(mapLoc.Title, mapLoc.Description, mapLoc.Location.Longitude, mapLoc.Location.Latitude, mapLoc.Location.Altitude);
                }
                fleetkmlFile.Open();
            }
            catch { }
        }

        private void Click_BrowserMap(object sender, MouseButtonEventArgs e)
        {
            //
            // http://msdn.microsoft.com/en-us/library/ff834868.aspx
            //
            //http://www.bing.com/maps/default.aspx?sp=point.LATITUD1_LONGITUD1_NAME1~point.LATITUD2_LONGITUD2_NAME2~...&title=TITLE
            // 
            List<string> points = new List<string>();
            int totalChars = 0;
            foreach (var mapLoc in SymProAppContext.Instance.GetFleetViewModel().MapLocations)
            {
                List<string> pinBingUrl = new List<string>();
                pinBingUrl.Add(mapLoc.Location.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                pinBingUrl.Add(mapLoc.Location.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                pinBingUrl.Add(mapLoc.Site.CommonDescriptor.Identification.PrintableSiteDescription);
                pinBingUrl.Add(App.GetUIString("NotificationProject", false) + mapLoc.Site.CommonDescriptor.Identification.ProjectDescription + " " + App.GetUIString("NotificationLocation", false) + mapLoc.Site.CommonDescriptor.Location.Description);
                // Each point is latitude_longitude_name_description, with the numbers in invariant
                // culture so decimals use a dot.
                string point = string.Join("_", pinBingUrl.ToArray());
                // The extra 7 characters account for the "~point." separator that joins points in
                // the URL.
                int lastPointChars = point.Length + 7;
                totalChars += lastPointChars;
                // The total also grows for points that are skipped, so once the 1770-character
                // budget is passed every later point is dropped; e.g. points counting 900, 850 and
                // 40 keep the first two and skip the third.
                if (totalChars < (1850 - 80))
                {
                    points.Add(point);
                }
            }
            if (points.Count > 0)
            {
                // UseShellExecute hands the URL to the shell, which opens it in the default
                // browser.
                Process.Start(new ProcessStartInfo("http://www.bing.com/maps/default.aspx?sp=point." + string.Join("~point.", points.ToArray())) { UseShellExecute = true });
            }                
        }
        #endregion
        

    }
}
