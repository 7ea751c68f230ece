/*
 * Code-behind for a grid of sites and a map panel. It forwards row selection, context-menu
 * commands and remote-connect clicks to the FleetViewModel taken from DataContext. It also keeps
 * grid sorting and map content in step with app-wide events. The constructor attaches handlers to
 * the SymProAppContext singleton (row selection, sort reload), to the grid's Sorting event and to
 * internet availability changes. A user's sort is recorded in a static SortDescription that
 * ReloadSort later re-applies, while the next-connection column is sorted by a custom comparer
 * instead. The map panel swaps between one FleetMap and one no-map message element when the view
 * loads and whenever availability changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Utilities = Belmeto.LoggerApp.SymPro.Wpf.AppCode.Utilities;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Action = System.Action;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    ///     Interaction logic for FleetView.xaml
    /// </summary>
    public partial class FleetView
    {

        /// <summary>
        /// Static, so one value is shared by every FleetView and reset to ascending by site
        /// description each time one is constructed; GetSortingInfo overwrites it in place and
        /// ReloadSort re-applies it.
        /// </summary>
        private static SortDescription _sortDescription;
        
        /// <summary>
        /// Built once and reused; LoadMap only swaps which of these two elements is the map
        /// control's content.
        /// </summary>
        private readonly FleetMap _fleetMap;
        private readonly Grid _noMapMessageElement;

        #region Constructors

        public FleetView()
        {
            InitializeComponent();

            _fleetMap = new FleetMap();
            _noMapMessageElement = Site.Map.CreateNoMapMessageElement();
            Loaded += OnLoaded;

            // These events are raised through the shared app context from code outside this view;
            // ReloadSort marshals onto the UI thread itself.
            SymProAppContext.Instance.SelectGridRow += SelectRow;
            SymProAppContext.Instance.ReloadSortOrder += ReloadSort;

            FleetGrid.Sorting += GetSortingInfo;

            InternetAvailability.AvailabilityChanged += InternetAvailability_AvailabilityChanged;

            _sortDescription = new SortDescription
                                   {
                                       Direction = ListSortDirection.Ascending,
                                       PropertyName = "CommonDescriptor.Identification.PrintableSiteDescription"
                                   };
        }

        /// <summary>
        /// Availability is checked at call time, so a later call that finds no connection replaces
        /// a shown map with the message element, and vice versa.
        /// </summary>
        private void LoadMap()
        {
            if (InternetAvailability.IsInternetAvailable())
                FleetMapControl.Content = _fleetMap;
            else
                FleetMapControl.Content = _noMapMessageElement;
        }

        #endregion

        #region User Interface Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {   //load map when opening fleet view
            LoadMap();
        }

        /// <summary>
        /// The event carries no arguments; BeginInvoke queues LoadMap and returns at once, so the
        /// raising thread is not blocked until the content is swapped.
        /// </summary>
        void InternetAvailability_AvailabilityChanged()
        {
            // application’s dispatcher to execute the method on the main UI thread
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(LoadMap));
        }


        /// <summary>
        /// Looks up the view model's SelectedRow among the grid items by reference and selects the
        /// first match; when nothing matches, the grid selection is left as it was.
        /// </summary>
        private void SelectRow(object sender, EventArgs e)
        {
            var fvm = SymProAppContext.Instance.GetFleetViewModel();
            var selectedSite = fvm.SelectedRow;

            foreach (var item in FleetGrid.Items)
            {
                var s = item as ISymPROSite;
                if (s == selectedSite)
                {
                    FleetGrid.SelectedItem = item;
                    break;
                }
 
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs synchronously on the UI thread, so the sort is added and the view
        /// refreshed before the raiser continues; the stored sort is appended to whatever sort
        /// descriptions the grid already holds.
        /// </summary>
        private void ReloadSort(object sender, EventArgs e) {
            this.Dispatcher.Invoke(new Action(() => {
                FleetGrid.Items.SortDescriptions.Add(_sortDescription);
                FleetGrid.Items.Refresh();
            }));
        }

        /// <summary>
        ///     Store the Sorting info in a private variable so that we can re-sort the grid
        ///     to the last used sorting.
        /// </summary>
        private void GetSortingInfo(object sender, DataGridSortingEventArgs args)
        {
            var dataGridColumn = args.Column;
            // The recorded direction is the reverse of the column's current one: an Ascending
            // column records Descending, while a Descending or unsorted (null) column records
            // Ascending, matching what the click is about to apply.
            _sortDescription.Direction = dataGridColumn.SortDirection.Equals(ListSortDirection.Ascending) ? 
                                                                 ListSortDirection.Descending : 
                                                                 ListSortDirection.Ascending;
            _sortDescription.PropertyName = dataGridColumn.SortMemberPath;

            // handle custom sorting for next connection start
            if (dataGridColumn.SortMemberPath.Equals("NextExpectedConnection.Start", StringComparison.InvariantCultureIgnoreCase)) {
                // For this column the built-in sort is cancelled by Handled and replaced by a
                // comparer on the view model's site collection, so the column's SortDirection has
                // to be set by hand here.
                args.Handled = true;
                dataGridColumn.SortDirection = _sortDescription.Direction;
                // refresh the grid so that the arrows show correct sort order
                var vm = (FleetViewModel)DataContext;
                // deal with local time vs. PC time sorting, this is local time relative to each site not PC time
                var s = new SymProSiteListNextConnectionStartComparer(dataGridColumn.SortDirection, vm.ShowLoggerTime);
                ((ListCollectionView)CollectionViewSource.GetDefaultView(vm.SymPROSites)).CustomSort = s; // perform the custom sort
                return;
            }
        }

        /// <summary>
        /// Does nothing when no row is selected; otherwise it passes the selected site with false,
        /// the same call ViewLoggerAsync makes.
        /// </summary>
        private async void SiteSelectedAsync(object sender, EventArgs e)
        {
            if (FleetGrid.SelectedItems.Count <= 0) return;

            var selectedSite = (ISymPROSite) FleetGrid.SelectedItem;
            var fvm = (FleetViewModel) DataContext;
            await fvm.OnSelectSiteAsync(selectedSite, false);
        }

        /// <summary>
        /// Handles remote connection button click.  This will either process a tunnel connect or a remote dial.
        /// </summary>
        private async void RemoteConnectButton_ClickAsync(object sender, RoutedEventArgs e)
        {
            var fvm = (FleetViewModel)DataContext;
            var selectedSite = (ISymPROSite)FleetGrid.SelectedItem;
            // With no selection this is null and both branches below are skipped.
            var connectedDevices = selectedSite?.ConnectedDevices;

            // Only sites whose transport is a tunnel dial go through the tunnel path; a null
            // selection does nothing.
            if (connectedDevices != null && connectedDevices.ConnectionTransport == ConnectionProtocol.Tunnel)
            {   // this is a tunnel connection, process accordingly (the buttons are the same)
                await ProcessTunnelConnectionClickAsync(selectedSite, fvm);
                // Sent only on the tunnel path, after the tunnel handling has finished.
                Messenger.Default.Send(true, MessengerType.SitesSelectedChanged);
            }
            else if (selectedSite != null)
            {   // tunneling is not involved, so run the remote connection
                await fvm.OnRemoteConnectAsync(selectedSite.CommonDescriptor.Identification.PrintableSiteDescription);
            }
        }

        /// <summary>
        ///     Process a TUNNELED remote connection.
        /// </summary>
        private static async Task ProcessTunnelConnectionClickAsync(ISymPROSite selectedSite, FleetViewModel fleetViewModel)
        {
            // Checked again here because this static method can be called with any site.
            IConnectedDevicesManager connectedDevices = selectedSite?.ConnectedDevices;
            if (connectedDevices == null)
                return;

            // Statuses other than Active and Available do nothing.
            switch (connectedDevices.ConnectionStatus)
            {
                case ConnectionStatus.Active:
                    // Perform a remote dial as normal.
                    await fleetViewModel.OnRemoteConnectAsync(selectedSite.CommonDescriptor.Identification.PrintableSiteDescription);
                    break;
                case ConnectionStatus.Available:
                    // Attempt to connect through tunnel 
                    var tunnelConnection = connectedDevices.ActiveConnections.FirstOrDefault(c => c.Protocol == ConnectionProtocol.Tunnel);
                    // Both a tunnel entry in ActiveConnections and IsTunnelConnectionValid are
                    // required; without them an Available site gets no action.
                    if (tunnelConnection != null && connectedDevices.IsTunnelConnectionValid)
                    {
                        var ability = await selectedSite.ConnectedDevices.ClaimConnectionUseAsync();
                        // The status is marked Active only when the claim returns true.
                        if (ability)
                            connectedDevices.ConnectionStatus = ConnectionStatus.Active;
                        // The connection is opened with the SiteInfo of the tunnel entry found
                        // above.
                        await SymProAppContext.Instance.NewConnectionAsync(tunnelConnection.SiteInfo); 
                    }
                    break;
            }
        }

        /// <summary>
        /// The header names the action the item will perform: the HideMap text while the map is
        /// visible, the ShowMap text otherwise.
        /// </summary>
        private void HideShowMap_Loaded(object sender, RoutedEventArgs e)
        {
            var menuItem = e.OriginalSource as RadMenuItem;
            if (menuItem != null)
                menuItem.Header = SymProAppContext.Instance.GetFleetViewModel().MapVisible ? App.GetUIString("HideMap", false) : App.GetUIString("ShowMap", false);
        }

        private void ContextMenu1_Opening(object sender, RadRoutedEventArgs e)
        {   // This is for the context menu in the collection grid icons header
            // A negative Y means the pointer is above this control's top edge; marking the event
            // handled keeps the menu from opening.
            var parentLocation = Utilities.GetMousePosition(this);
            if (parentLocation.Y < 0)
                e.Handled = true;
        }

        /// <summary>
        /// The site comes from the clicked item's DataContext, the row the menu belongs to; nothing
        /// happens unless the routed event's original source is a RadMenuItem.
        /// </summary>
        private async void RemoteConnectionSettingsAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            await fvm.OnRemoteSettingsAsync((ISymPROSite)menu.DataContext);

            // The feature is tracked only after the awaited call returns without throwing; an
            // exception in an async void handler goes to the dispatcher instead.
            App.AnalyticsMonitor.TrackFeature("Home.Menu.RemoteConnectionSettings");
        }

        private async void NewOutboundConnectionAsync(object sender, RadRoutedEventArgs e)
        {
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel)DataContext;

            if (mi == null)
                return;

            await fvm.NewRemoteConnectionAsync();

            // The current first sort is re-added only when one exists.
            if (FleetGrid.Items.SortDescriptions.Count > 0)
            {
                var sort = FleetGrid.Items.SortDescriptions[0];
                FleetGrid.Items.SortDescriptions.Add(sort);
            }
            FleetGrid.Items.Refresh();

            App.AnalyticsMonitor.TrackFeature("Home.Menu.NewOutboundConnection");
        }

        private async void ViewSiteAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;

            var fvm = (FleetViewModel) DataContext;
            // Differs from ViewLoggerAsync only in passing true as the second argument.
            await fvm.OnSelectSiteAsync((ISymPROSite) menu.DataContext, true);

            App.AnalyticsMonitor.TrackFeature("Home.Menu.ViewSite");
        }

        private async void ViewLoggerAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;

            var fvm = (FleetViewModel) DataContext;
            await fvm.OnSelectSiteAsync((ISymPROSite) menu.DataContext, false);

            App.AnalyticsMonitor.TrackFeature("Home.Menu.ViewLogger");
        }

        private async void CreateSiteAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            await fvm.CreateSiteAsync((ISymPROSite) menu.DataContext);

            App.AnalyticsMonitor.TrackFeature("Home.Menu.CreateSite");
        }

        private async void ResetLoggerAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            // Unlike the create, delete and view handlers, the two reset handlers record no
            // analytics feature.
            await fvm.OnResetLoggerAsync((ISymPROSite) menu.DataContext);
        }

        private async void ResetIPackAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            await fvm.OnResetIPackAsync((ISymPROSite) menu.DataContext);
        }

        private async void DeleteSiteAsync(object sender, RadRoutedEventArgs e)
        {
            var menu = (RadMenuItem) sender;
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            await fvm.DeleteSiteAsync((ISymPROSite) menu.DataContext);

            App.AnalyticsMonitor.TrackFeature("Home.Menu.DeleteSite");
        }

        private async void RefreshSiteListAsync(object sender, RadRoutedEventArgs e)
        {
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            // Passes false to the refresh call, and tracks the feature only once it completes.
            await fvm.OnRefreshSitesUpgradeAsync(false);

            App.AnalyticsMonitor.TrackFeature("Home.Menu.RefreshSiteList");
        }

        private void HideShowMap(object sender, RadRoutedEventArgs e)
        {
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel) DataContext;

            if (mi == null)
                return;

            // Both labels are chosen before MapVisible flips: s names the action just taken, for
            // analytics, and the header gets the opposite label for the next click. Example: with
            // the map visible, s is the HideMap text, the header becomes the ShowMap text and
            // MapVisible becomes false.
            var s = App.GetUIString(fvm.MapVisible ? "HideMap" : "ShowMap", true);
            mi.Header = App.GetUIString(fvm.MapVisible ? "ShowMap" : "HideMap", false);
            fvm.MapVisible = !fvm.MapVisible;

            // Spaces are removed so that a multi-word label yields a single-token feature name
            // after the Home.Menu. prefix.
            App.AnalyticsMonitor.TrackFeature("Home.Menu." + s.Replace(" ",string.Empty));
        }

        /// <summary>
        /// While logger time is shown the header offers ShowPcTime, otherwise ShowLoggerTime, in
        /// the same way as HideShowMap_Loaded.
        /// </summary>
        private void LocalTime_Loaded(object sender, RoutedEventArgs e)
        {
            var menuItem = e.OriginalSource as RadMenuItem;
            if (menuItem != null)
                menuItem.Header = SymProAppContext.Instance.GetFleetViewModel().ShowLoggerTime ? App.GetUIString("ShowPcTime", false) : App.GetUIString("ShowLoggerTime", false);
        }

        private void ToggleLocalTime(object sender, RadRoutedEventArgs e)
        {
            var mi = e.OriginalSource as RadMenuItem;
            var fvm = (FleetViewModel)DataContext;

            if (mi == null)
                return;

            // Unlike HideShowMap, the header here is computed after the flag flips, while s keeps
            // the old state. Example: with ShowLoggerTime true, s is the ShowPcTime text, the flag
            // becomes false, and the header becomes the ShowLoggerTime text.
            var s = fvm.ShowLoggerTime ? App.GetUIString("ShowPcTime", true) : App.GetUIString("ShowLoggerTime", true);
            fvm.ShowLoggerTime = !fvm.ShowLoggerTime;
            mi.Header = fvm.ShowLoggerTime ? App.GetUIString("ShowPcTime", false) : App.GetUIString("ShowLoggerTime", false);

            App.AnalyticsMonitor.TrackFeature("Home.Menu." + s.Replace(" ", string.Empty));
        }

        #endregion

        /// <summary>
        /// Runs the export synchronously on the UI thread, with no original-source check and no
        /// analytics tracking.
        /// </summary>
        private void ExportSiteListMenuItem_OnClick(object sender, RadRoutedEventArgs e) {
            var fvm = (FleetViewModel)DataContext;
            fvm.ExportSiteList();
        }
    }
}
