using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Tunnel;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;


namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public sealed partial class SymProAppContext : INotifyPropertyChanged, IMessageBoxPresenter, IAdvancedModesContainer
    {
        /// <summary>
        /// Sets the AdvancedModeDelayActive with ability to resume monitoring for New connections (via Gateways).
        /// THis action follows the same delay action as new device connections.
        /// </summary>
        /// <param name="modes">Current list of advanced modes.</param>
        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            // This flag controls the delay applied before navigation and refresh.
            AdvancedModeDelayActive = modes.Any(m => m.Code == BELMETOAdvancedMode.BelmetoTunnel);
            IsDatastoreLoggingEnabled = modes.Any(m => m.Code == BELMETOAdvancedMode.DatastoreLogging);

            // ToList takes a snapshot first, because removing items from AdvancedModeCollection
            // while enumerating it would throw. Only modes missing from the incoming list are
            // removed; new modes in that list are not added here.
            foreach (var mode in AdvancedModeCollection.Where(m => modes.All(c => c.Code != m.Code)).ToList())
            {
                AdvancedModeCollection.Remove(mode);
            }

            // A null site list is skipped. Sites without a data store are left unchanged.
            if (SymPROSiteManager.AllSites != null)
            {
                foreach (var site in SymPROSiteManager.AllSites)
                {
                    if (site != null && site.HasDataStore())
                    {
                        site.DataStore.LoggingEnabled = IsDatastoreLoggingEnabled;
                    }
                }
            }
        }

        internal async Task NavigateToSiteAsync(ISymPROSite site, bool forceSiteGeneral = false)
        {
            if (site == null)
                return;

            // Disable the live data view.
            site.DisableLiveData();

            #region If not currently connecting to site

            // A second call made while a navigation is in progress is dropped, not queued. The
            // live data view has already been disabled above even in that case.
            if (!_navigatingToSite)
            {
                _navigatingToSite = true;
                try
                {
                    // Display progress spinner
                    Messenger.Default.Send(App.GetUIString("NavigatingToSite"), MessengerType.BusyData);

                    // Allow defined time to elapse to avoid collision with advanced mode
                    // feature (e.g. Tunnel) negotiation.
                    await CheckForAdvancedModeDelayAsync();

                    if (site.HasDataStore() && !site.HasDataStoreFile())
                    {
                        ShowMessageBox(App.GetUIString("SiteFileNotFound"), App.GetUIString("SiteFileAccessError"));
                        _navigatingToSite = false;
                        // The exception goes to the caller after the user has been shown the
                        // message. The finally block still cancels the spinner, clears the flag
                        // and refreshes the last known equipment info.
                        throw new FileNotFoundException(App.GetUIString("SiteFileNotFound", true));
                    }

                    // If we are in Fleet View we need to dispose of the reference to another site.
                    if (IsShowingFleetView)
                    {
                        // The Fleet View is disposed before the site view loads, so it no longer
                        // holds the other site.
                        FleetViewModel.Dispose();
                    }

                    // Update the Connected Status Message
                    App.MainVM.IsConnected = site.IsConnected;
                    App.MainVM.IsConnectedOrCached = site.IsConnectedOrCached;

                    // Force Site General if the site is not related to a logger.
                    var siteViewModel = await LoadSiteViewAsync(site, forceSiteGeneral);

                    // Handlers receive the view before the IPack is loaded below, so IPack data
                    // may not be present yet.
                    NavigateToSiteEvent?.Invoke(this, new NavigateToSiteEventArgs(siteViewModel, site));

                    // LoadIPack from equipment if needed.
                    if (siteViewModel.IsConnected && site.HasIPack())
                    {
                        // The IPack is read only when the view reports a live connection and the
                        // site has an IPack.
                        await siteViewModel.LoadIPackAsync();
                    }
                }
                finally
                {
                    // Cancel progress spinner.
                    Messenger.Default.Send(true, MessengerType.BusyDataCancel);
                    // The flag is reset on every exit, including exceptions, so a failed
                    // navigation does not block later ones.
                    _navigatingToSite = false;
                    var siteManager = site;
                    siteManager?.RefreshLastKnownEquipmentInfo();
                }
            }

            #endregion If not currently connecting to site
        }

        /// <summary>
        /// Refreshes the site information. Will try existing communication settings. If no logger is available locally, then try
        /// available connectors and check for a remote logger connection.
        /// </summary>
        /// <param name="site"></param>
        internal async Task RefreshSiteAsync(ISymPROSite site)
        {
            // Only the busy message and the advanced-mode delay run here.
            Messenger.Default.Send(App.GetUIString("RefreshingSiteData"), MessengerType.BusyData);

            // Allow defined time to elapse to avoid collision with advanced mode feature (e.g. Tunnel) negotiation.
            await CheckForAdvancedModeDelayAsync();
        }

        /// <summary>
        /// A new connection has been identified - create a temporary site to facilitate the new connection.
        /// </summary>
        internal async Task<ISymPROSite> NewConnectionAsync(SiteInfo siteInfo)
        {
            var newSite = await SymPROSiteManager.OnNewDeviceConnectionAsync(siteInfo.Info.ConnectionId, siteInfo.Info.Protocol,
                Resources.RawFileSearch, Resources.DatabaseExtension, siteInfo);

            // For a Tunnel connection the shared SiteInfo is marked Active using
            // the fully qualified Logger.Communication status when the new site already reports an
            // active connection.
            if (IsProtocolTunnelAndConnectionStatusActive(siteInfo, newSite))
                siteInfo.Info.Status = Logger.Communication.ConnectionStatus.Active;

            return await NewSiteConnectionAsync(siteInfo.Info.ConnectionId, newSite);
        }

        internal bool IsProtocolTunnelAndConnectionStatusActive(SiteInfo siteInfo, ISymPROSite site)
        {
            // site must be non-null. A Tunnel connection whose site is not Active gives false.
            return siteInfo.Info.Protocol == ConnectionProtocol.Tunnel &&
                   site.ConnectedDevices.ConnectionStatus == ConnectionStatus.Active;
        }

        /// <summary>
        /// A new connection has been identified - create a temporary site to facilitate the new connection.
        /// </summary>
        internal async Task<ISymPROSite> NewConnectionAsync(uint connectionId, ConnectionProtocol connectionTransport)
        {
            var newSite = await SymPROSiteManager.OnNewDeviceConnectionAsync(connectionId, connectionTransport, Resources.RawFileSearch, Resources.DatabaseExtension);
            return await NewSiteConnectionAsync(connectionId, newSite);
        }

        /// <summary>
        /// Handles assigning the new connection to an existing SymPROSite connection.
        /// 
        /// Builds a site, if one doesn't already exist, to enable structured UI on each possible component, like a logger
        /// or a SmartRain Snow Gauge.
        /// </summary>
        /// <param name="connectionId">Connection ID</param>
        /// <param name="site">Site object</param>
        private async Task<ISymPROSite> NewSiteConnectionAsync(uint connectionId, ISymPROSite site)
        {
            #region Information about the Site

            // If a site is active and is connected, go with it otherwise try available methods to connect.
            if (site.ConnectedDevices.ConnectionStatus == ConnectionStatus.Active)
            {
                // Handle logging event.
                string connInfo = BuildSiteInfoForLogMessage(connectionId, site);
                Messagelogger.LogActionMessage(connInfo);

                // If an autoaction is running, then allow that routine to load, otherwise proceed with the normal
                // Load cached information from equipment (standard operation).
                if (!(site.HasDataStore() && site.DataStore.GetAutoActionSetting().AutoActionEnabled))
                {
                    // Record basic equipment descriptor information even if authentication is required to obtain more information.
                    await site.ConnectedDevices.CachedData.LoadMissingDataFromLoggerAsync(
                        site.ConnectedDevices.Logger,
                        Resources.RawFileSearch);
                }
            }

            // Record basic equipment descriptor information even if authentication is required to obtain more information.
            await LoadCommonDescriptorInformationAsync(site);

            #endregion Information about the Site

            #region Update UI

            // If we are in Site or Logger view, update the last connected site, else skip update.
            if (!IsShowingFleetView && !IsShowingOfflineEditor)
            {
                // Sites are matched by display name, not by reference, so two sites with the same
                // display name count as the same site. DeviceViewModel.SymPROSite must be non-null
                // in Site or Logger view.
                if (DeviceViewModel.SymPROSite.GetDisplayName() == site.GetDisplayName())
                {
                    // Same site, update the SiteView and chosen tab values, as appropriate.
                    SiteViewModel.SymPROSite = site;
                    DeviceViewModel.SymPROSite = site;

                    // Update the Connected Status Message
                    App.MainVM.IsConnected = site.IsConnected;
                    App.MainVM.IsConnectedOrCached = site.IsConnectedOrCached;

                    // Two snoop entries are written: the first is timestamped with the connection
                    // type, the second has neither timestamp nor trailing period.
                    App.AddGPPISnoop(DateTime.UtcNow.ToString("HH:mm:ss.fff") + "\tAction: \t" +
                                     App.GetUIString("DeviceReconnected", true) + site.GetDisplayConnectionType() + @".");
                    App.AddGPPISnoop(App.GetUIString("DeviceReconnected", true) + site.GetDisplayConnectionType());
                }
                else
                {
                    App.AddGPPISnoop(DateTime.UtcNow.ToString("HH:mm:ss.fff") + "\tAction: \t" +
                                     App.GetUIString("DeviceConnected", true) + App.GetUIString("ConnectionType", true) +
                                     site.GetDisplayConnectionType() + @".");
                }
                // LastConnected is updated only outside the Fleet View and the Offline Editor.
                LastConnected = site;
            }
            else
            {
                App.AddGPPISnoop(DateTime.UtcNow.ToString("HH:mm:ss.fff") + "\tAction: \t" +
                                 App.GetUIString("DeviceConnected", true) + App.GetUIString("ConnectionType", true) +
                                 App.GetUIString("ConnectionType", true) + site.GetDisplayConnectionType() + @".");
            }

            // Handle building a view of the fleet.
            FleetViewModel.SymPROSites = new ObservableCollection<ISymPROSite>(SymPROSiteManager.AllSites);

            // If advancedmodes are available and ArcGIS is enabled, get the GPS location if available.
            await RefreshMapLocationsAsync();

            #endregion Update UI

            return site;
        }

        /// <summary>
        /// Build the string used for logging.
        /// </summary>
        private static string BuildSiteInfoForLogMessage(uint connectionId, ISymPROSite site)
        {
            // Example: for connection 7 with a logger and an IPack, the message ends in " Logger:
            // <serial> IPack: <serial>/<firmware> Id=7".
            var connInfo = App.GetUIString("DeviceConnected", true) + App.GetUIString("ConnectionType", true) +
                           site.GetDisplayConnectionType() + @".";

            if (site.ConnectedDevices.HasLogger())
            {
                connInfo += $@" {App.GetUIString("Logger", true)}: {site.ConnectedDevices.Logger.Descriptor.SerialNumber}";
            }

            if (site.ConnectedDevices.IPackPresent())
            {
                connInfo +=
                    $@" {App.GetUIString("IPack", true)}: {site.ConnectedDevices.IPack.Descriptor.SerialNumber}/{site.ConnectedDevices.IPack.Descriptor.FirmwareVersion}";
            }

            connInfo += $@" {App.GetUIString("Id", true)}={connectionId}";

            return connInfo;
        }

        #region Tunnel specific code

        /// <summary>
        /// Releases the tunnel connection of the site's logger and marks it as available again.
        /// </summary>
        /// <param name="site"></param>
        internal void DisconnectFromTunnelLoggerConnection(ISymPROSite site)
        {
            // Inform Logger of its disconnected connection status.
            Messagelogger.LogActionMessage(App.GetUIString("DeviceDisconnected", true) + " ID=" +
                                           site.ConnectedDevices.ConnectionId);

            // The order is: release the use, mark the site Available, clear the user, then free the
            // tunnel entry.
            site.ConnectedDevices.ReleaseConnectionUse();
            site.ConnectedDevices.ConnectionStatus = ConnectionStatus.Available;
            site.ConnectedDevices.InUseBy = string.Empty;

            // Only the first Tunnel connection is marked Available again. If none exists, only the
            // site-level release above applies.
            var tunnelConnection = site.ConnectedDevices.ActiveConnections.FirstOrDefault(s => s.Protocol == ConnectionProtocol.Tunnel);
            if(tunnelConnection != null)
            {
                tunnelConnection.SiteInfo.Info.Status = Logger.Communication.ConnectionStatus.Available;
            }

            // Update UI items
            App.AddGPPISnoop(DateTime.UtcNow.ToString("HH:mm:ss.fff") + "\tAction: \t" +
                             App.GetUIString("DeviceConnected", true) + App.GetUIString("ConnectionType", true) +
                             App.GetUIString("ConnectionType", true) + site.GetDisplayConnectionType() + @".");
        }

        #endregion Tunnel specific code

        /// <summary>
        /// Load the common descriptor information.
        /// </summary>
        /// <param name="site">SymPROSite containing a device</param>
        private static async Task LoadCommonDescriptorInformationAsync(ISymPROSite site)
        {
            // Nothing is queried when authentication is still required, so the descriptor keeps
            // its previous values.
            if (site.ConnectedDevices.HasLogger() && !site.AuthenticationRequired())
            {
                // The cast throws InvalidCastException if the logger descriptor is not a
                // CommonDescriptor.
                site.CommonDescriptor.Location.TimeZoneOffset = ((CommonDescriptor)site.ConnectedDevices.Logger.Descriptor).Location.TimeZoneOffset;
                var lastConnection = site.CommonDescriptor.LastConnection;
                var time = await site.ConnectedDevices.Logger.QueryTimeAsync();
                lastConnection.Start = time;
                // The voltage is stored in tenths as a short, truncated toward zero. For example,
                // 12.64 V becomes 126.
                site.CommonDescriptor.LastConnection.MainBattery = (short) (site.ConnectedDevices.Logger.Descriptor.BatteryVoltage*10);
            }
        }

        /// <summary>
        /// Performs a summary validation to trap errors between database and actual equipment.
        /// </summary>
        /// <param name="site"></param>
        internal void ValidateIPack(ISymPROSite site)
        {
            if (site.HasIPack())
            {
                // The warning is shown when the reported model is not in the selectable list, or
                // when it is Unknown.
                if (GetSiteViewModel().IPackViewModel.IPackModelList.All(m => (IPackModel) m.Value != site.ConnectedDevices.IPack.Descriptor.Model)
                || site.ConnectedDevices.IPack.Descriptor.Model == IPackModel.Unknown)
                {
                    // The site number is zero-padded to six digits. For example, 42 becomes
                    // "000042".
                    var message = string.Format(App.GetUIString("EquipmentWarning"), site.CommonDescriptor.Identification.SiteNumber.ToString("000000"),
                        site.ConnectedDevices.IPack.Descriptor.DisplayModelAndNumber);
                    ShowMessageBox(message, App.GetUIString("EquipmentWarningTitle"));
                }
            }
        }

        /// <summary>
        /// Base logic for managing a new disconnection event via the Symphony monitor or gateway disconnection events.
        /// </summary>
        internal async Task NewDisconnectionAsync(SiteInfo siteInfo)
        {
            // This overload always passes isDisconnected as true. It skips all UI processing when
            // the manager returns no site, unlike the overload below.
            var disconnectedSite =
                await
                    SymPROSiteManager.OnDeviceDisconnectionAsync(siteInfo.Info.ConnectionId, siteInfo.Info.Protocol);
            if (disconnectedSite != null)
                await ProcessNewDisconnectionAsync(siteInfo.Info.ConnectionId, true, disconnectedSite);
        }

        /// <summary>
        /// Base logic for managing a new disconnection event via the Symphony monitor or gateway disconnection events.
        /// </summary>
        internal async Task NewDisconnectionAsync(uint connectionId, ConnectionProtocol connectionTransport)
        {
            // Determine if the connection being disconnected is the same as the site rendered in the UI.
            var isDisconnected =
                ((SymPROSiteManager.CurrentSite?.ConnectedDevices != null) &&
                 (SymPROSiteManager.CurrentSite.ConnectedDevices.ConnectionId == connectionId) &&
                 (SymPROSiteManager.CurrentSite.ConnectedDevices.ConnectionTransport == connectionTransport));

            var disconnectedSite =
                await SymPROSiteManager.OnDeviceDisconnectionAsync(connectionId, connectionTransport);

            // disconnectedSite may be null here. In that case only the logging, the fleet refresh,
            // the IsConnected reset and the map refresh run.
            await ProcessNewDisconnectionAsync(connectionId, isDisconnected, disconnectedSite);
        }

        /// <summary>
        /// A disconnection has occurred - update the UI as appropriate.
        /// </summary>
        /// <param name="connectionId"></param>
        /// <param name="isDisconnected"></param>
        /// <param name="site"></param>
        internal async Task ProcessNewDisconnectionAsync(uint connectionId, bool isDisconnected, ISymPROSite site)
        {
            // Handle logging event.
            Messagelogger.LogActionMessage(App.GetUIString("DeviceDisconnected", true) + " ID=" + connectionId);

            var connInfo = new StringBuilder();
            connInfo.AppendLine(DateTime.UtcNow.ToString("HH:mm:ss.fff") + "\tAction: \t" + App.GetUIString("DeviceDisconnected", true));

            App.AddGPPISnoop(connInfo.ToString());   // Send to UI

            // Determine if the Fleet View is currently being displayed.
            if (IsShowingFleetView)
            {
                // Update the fleet page display.
                FleetViewModel.SymPROSites = new ObservableCollection<ISymPROSite>(SymPROSiteManager.AllSites);
            }
            else if (!IsShowingFleetView && site != null)
            {
                // Update the Connection screen if it is listening for changes.
                Messenger.Default.Send(site, MessengerType.ChangedDevicesInSite);

                // Latest logged information available to UI.
                site.RaiseCommonDescriptorUpdatedEvent();

                if (isDisconnected)
                {
                    // When a firmware disconnect is expected, dialogs stay open and the IPack
                    // status timer and GPS are left running.
                    if (!Instance.BusinessContext.ExpectingFirmwareDisconnect)
                    {
                        // Must release dialog use or we could
                        // corrupt memory when shutting down.

                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            // Invoke is synchronous, so the dialogs are closed before the IPack
                            // timers are toggled off.
                            CloseModalDialog();
                            CloseIPackStatus();
                        }));

                        SiteViewModel.IPackViewModel.ToggleStatusTimerOff();
                        SiteViewModel.IPackViewModel.ToggleGPSOff();
                    }

                    // The user is prompted only when there are unsaved changes, no firmware
                    // disconnect is expected and no save is in progress. Both answers end by
                    // navigating for the connection change.
                    if ((SiteViewModel.SiteInstrumentChanged || SiteViewModel.SiteSensorsChanged ||
                         SiteViewModel.CommSettingsChanged || SiteViewModel.IPackChanged) && (!Instance.BusinessContext.ExpectingFirmwareDisconnect && !IsSavingConfigs))
                    {
                        // Ask the user to save or discard the changes, then navigate to the details page.
                        if (ShowMessageBox(App.GetUIString("ConnectionLostSaveSettings"),
                                                App.GetUIString("WarningUnsavedChanges"),
                                                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            await SaveInstrumentConfigurationFileAsync();
                            await SiteViewModel.NavigateOnConnectionChangeAsync(site);
                        }
                        else
                        {
                            // Changes are discarded before navigating, so the new view does not
                            // show stale edits.
                            SiteViewModel.Reset();  //DISCARDING CHANGES
                            await SiteViewModel.NavigateOnConnectionChangeAsync(site);
                        }
                    }
                    else if (!IsSavingConfigs)
                    {
                        await SiteViewModel.NavigateOnConnectionChangeAsync(site);
                    }
                }

                // If the disconnected site is in view, update the connected status here.
                var currentSiteViewModel = Instance.GetSiteViewModel();
                // This uses reference equality, so a different instance of the same site does not
                // update the status.
                if (currentSiteViewModel?.SymPROSite != null && currentSiteViewModel.SymPROSite == site)
                {
                    // IsConnected is set to false at the end of this method unless the current
                    // site is still connected.
                    App.MainVM.IsConnected = site.IsConnected;
                }

                // This is updated for the disconnected site whether or not it is in view.
                App.MainVM.IsConnectedOrCached = site.IsConnectedOrCached;
            }

            // If the site in view is not connected, set to false.
            if (App.MainVM != null && !(SymPROSiteManager.CurrentSite?.IsConnected ?? false)) App.MainVM.IsConnected = false;

            await RefreshMapLocationsAsync();
        }

        internal async Task RefreshCallScheduleAsync(ISymPROSite site)
        {
            // No query is made without a logger or while authentication is required.
            if ((site.ConnectedDevices.HasLogger()) && (!site.AuthenticationRequired()))
            {
                // Both exception kinds are reported to the user and not rethrown, so callers
                // cannot tell that the read failed.
                try
                {
                    var cs = await site.ConnectedDevices.Logger.QueryCallScheduleAsync();
                    Instance.SaveCallSettings(site, cs);
                }
                catch (GppiException ex)
                {
                    Instance.ShowCommError(ex);
                }
                catch (Exception ex)
                {
                    Instance.ShowError(ex,
                        string.Format(App.GetUIString("ErrorReadingLogCommSettings"), ex.Message),
                        App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
            }
        }

        public bool OnSaveReportCommand(string reportName, ReportDescriptor reportDescriptor)
        {
            bool save = true;

            // Prevent saving a report with the
            // same name as an existing report
            if (SiteViewModel.ReportsViewModel.Reports.Any(x => x.ReportName.Equals(reportName)))
            {
                if (ShowMessageBox(string.Format(App.GetUIString("ReportOverwriteMessage"), reportName), App.GetUIString("ReportOverwriteTitle"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The existing report is deleted before the new one is added, so overwriting
                    // replaces it rather than duplicating it.
                    Report reportToDelete = SiteViewModel.ReportsViewModel.Reports.First(x => x.ReportName.Equals(reportName));
                    SymPROSiteManager.CurrentSite.DataStore.DeleteReport(reportToDelete);
                }
                else
                {
                    // Returns false only when the user declines the overwrite.
                    save = false;
                }
            }

            if (save)
            {
                var report = new Report
                {
                    ReportName = reportName,
                    ReportType = (int)reportDescriptor.Type
                };

                SymPROSiteManager.CurrentSite.DataStore.Add(report);

                // Series are added after the report and take its ReportID as read at that point. A
                // descriptor with no series stores the report alone.
                foreach (var series in reportDescriptor.DataSeries)
                {
                    SymPROSiteManager.CurrentSite.DataStore.Add(new SeriesDefinition
                    {
                        ReportID = report.ReportID,
                        Channel = series.Channel,
                        DataType = (byte)series.DataType,
                        SensorType = (byte)series.SensorType,
                        Units = series.Units
                    });
                }
            }

            return save;
        }

        #region EVENTS

        public event PropertyChangedEventHandler PropertyChanged;
        internal event EventHandler<NavigateToSiteEventArgs> NavigateToSiteEvent;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler DatabaseFileAddedOrRemoved;

        /// <summary>
        /// Raises a change event which allows the left panel site list to reload the list of available sites.
        /// </summary>
        public void RaiseDatabaseFileAddedOrRemovedEvent()
        {
            DatabaseFileAddedOrRemoved?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SelectGridRow;

        /// <summary>
        /// Raises an event to select a grid row.
        /// </summary>
        public void RaiseSelectGridRowEvent()
        {
            SelectGridRow?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ReloadSortOrder;

        /// <summary>
        /// Raise an event to indicate a new reload of the library grid is needed.
        /// </summary>
        public void RaiseReloadSortOrderEvent()
        {
            ReloadSortOrder?.Invoke(this, EventArgs.Empty);
        }

        internal event EventHandler<NewConnectionEventArgs> NewConnectionComplete;

        /// <summary>
        /// Prepares the popup and shows it with the connection change information.
        /// </summary>
        /// <param name="vm"></param>
        private void RaiseNewConnectionCompleteEvent(NotifyPopupViewModel vm)
        {
            NewConnectionComplete?.Invoke(this, new NewConnectionEventArgs(vm));
        }

        internal event EventHandler<DatabaseUpgradeEventArgs> DatabaseUpgraded;

        private void RaiseDatabaseUpgradeEvent(string message, bool isComplete)
        {
            DatabaseUpgraded?.Invoke(this, new DatabaseUpgradeEventArgs(message, isComplete));
        }

        #endregion EVENTS

        #region SERVICES

        public ISymPROSiteManager SymPROSiteManager
        {
            get
            {
                if (_siteManager == null)
                {
                    // Reading this property may create ConnectorsGateway, which also assigns
                    // ConnectedDevicesManager.Gateways.
                    _siteManager = new SymPROSiteManager(Monitor.GetInstance(UserSettings.LogFilePath.Value), new List<ISymPROSite>(), ConnectorsGateway);
                }
                return _siteManager;
            }
        }
        public ConnectorsGateway ConnectorsGateway
        {
            get
            {
                if (_connectorsGateway == null)
                {
                    _connectorsGateway = new ConnectorsGateway();
                    // Only the lazily created gateway is handed to ConnectedDevicesManager. A
                    // value given through the internal setter is not.
                    ConnectedDevicesManager.Gateways = _connectorsGateway;
                }
                return _connectorsGateway;
            }
            internal set { _connectorsGateway = value; }
        }

        public SensorConfigurationFactory SensorConfigurationFactory
        {
            get
            {
                if (_sensorConfigurationFactory == null)
                {
                    _sensorConfigurationFactory = new SensorConfigurationFactory();

                    // The handler is attached before LoadConfigurations, so failures during the
                    // first load are logged.
                    _sensorConfigurationFactory.SensorDefinitionLoadFailed += (sender, args) =>
                    {
                        Messagelogger.LogInfoMessage(args.ErrorMessage);
                    };

                    _sensorConfigurationFactory.LoadConfigurations(SymPro.App.DistributedSensorConfigurationsPath, UserSettings.SensorConfigurationsPath.Value);
                }
                return _sensorConfigurationFactory;
            }
        }

        #endregion SERVICES

        /// <summary>
        /// Loads a configuration for GPPI over IP (Tunnel) and sets up handlers for identified connection endpoints provided by configuration.
        /// </summary>
        public void LoadConnectionGateways()
        {
            // Setup runs only when the tunnel mode is active. The SimpleIoc registration below
            // then acts as a run-once guard, so later calls return early and do not subscribe the
            // gateway handlers a second time.
            if (!IsAdvancedModeIsActive(BELMETOAdvancedMode.BelmetoTunnel)) return;
            if (SimpleIoc.Default.IsRegistered<Tunnel.IConfiguration>()) return;

            // Load configuration file that identifies tunnel connectors that are to be available on a periodic basis.
            var tunnelConfigs = new ConfigurationFactory();
            tunnelConfigs.ConfigurationValidationFailed += (sender, args) => Instance.Messagelogger.LogWarningMessage(args.Message); // Log error.

            var tunnelConfig = tunnelConfigs.GetConfigurations();
            // Validity only decides whether the success message is logged. An invalid
            // configuration is still registered, and its tunnels are still added below.
            if (tunnelConfig.IsValid)
            {
                // Configuration file is valid and ready to use.
                Messagelogger.LogInfoMessage("Tunnel Configuration file successfully read.");
            }

            // Register tunnel configuration instance.
            SimpleIoc.Default.Register<Tunnel.IConfiguration>(() => tunnelConfig);

            // Setup tunnel(s) as described in configuration file.
            foreach (var tunnel in tunnelConfig.TunnelConfigurations)
            {
                AddTunnel(tunnel);
            }

            // When a connection is identified via the MonitorConnectors, raise a new connection change event if needed.
            ConnectorsGateway.SiteConnectionAvailable += OnSiteConnectionViaConnectorsGateway;

            // Capture when the gateway thinks we are disconnected.
            ConnectorsGateway.SiteConnectionDisconnected += OnSiteDisconnectViaConnectorsGateway;
            // Capture a use/release event which updates the Memory Model View
            ConnectorsGateway.SiteConnectionInUse += OnSiteConnectionInUse;
        }

        /// <summary>
        /// Adds a tunnel connector to the Connectors Gateway from the configuration file.
        /// </summary>
        /// <param name="config"></param>
        private void AddTunnel(TunnelConfiguration config)
        {
            // Without a configured port, the constructor without a port is used.
            ISiteConnectorCollection tunnelConnectorCollection = config.Port.HasValue ? 
                new TunnelSiteConnectorsCollection(config.Name, config.ServerAddress, config.TunnelToken, config.Port.Value) : // New with port.
                new TunnelSiteConnectorsCollection(config.Name, config.ServerAddress, config.TunnelToken);

            ConnectorsGateway.SiteConnectorCollections.Add(tunnelConnectorCollection);

            // Monitor balance of tunnel connectors.
            // Manager should update it's notion of possible connections with this information integration.
            // Thus it's possible the UI view of the world will have to be refreshed.
            tunnelConnectorCollection.ConnectionStateChanged += OnTunnelConnectionStateChange;

            // Keep track of the tunnels activity.
            tunnelConnectorCollection.DebugMessageAvailable += OnTunnelDebugMessageAvailable;
        }

    }
}
