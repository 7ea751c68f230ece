namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using EQATEC.Analytics.Monitor;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Messaging;
    using Interfaces;
    using Logger;
    using Logger.Communication;
    using Logger.Communication.Connecting;
    using Logger.Communication.SymphoniePro.Connecting;
    using SiteInfo = Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo;
    using App = Belmeto.LoggerApp.SymPro.Wpf.App;
    using Logger.Export.SymphoniePro.ExportFormatters;
    using Logger.Export.SymphoniePro.SensorConfiguration;
    using Logger.Repository.SymphoniePro;
    using Logger.Repository.SymphoniePro.Types;
    using CommonServiceLocator;
    using Models;
    using Belmeto.Common;
    using PortalStrings;
    using SymPro;
    using SymPro.Export;
    using SymPro.Tunnel;
    using SymPro.Wpf.AppCode;
    using SymPro.Wpf.ViewModels;
    using SymPro.Wpf.ViewModels.Device;
    using SymPro.Wpf.ViewModels.Dialogs;
    using SymProCommon;
    using ConnectionStatus = Logger.Communication.ConnectionStatus;


    /// <summary>
    /// A model of the application state, where the managment of views is centralized
    /// </summary>
    public sealed partial class SymProAppContext : INotifyPropertyChanged, IMessageBoxPresenter, IAdvancedModesContainer
    {

        #region constants

        private static readonly StringsManager PortalStrings = StringsManager.GetInstance();

        #endregion

        #region private properties

        private static readonly Lazy<SymProAppContext> _instance = new Lazy<SymProAppContext>(() =>
            new SymProAppContext());

        #endregion

        #region public methods

        /// <summary>
        /// Reloads the tunnel configuration and server configuration files
        /// </summary>
        public void ReloadConnectionGateways()
        {
            // The old configuration is unregistered first so that the registration below replaces
            // it instead of conflicting with it.
            SimpleIoc.Default.Unregister<IConfiguration>();

            var configurationFactory = new ConfigurationFactory();
            configurationFactory.ConfigurationValidationFailed += (sender, args) =>
            {
                Instance.Messagelogger.LogWarningMessage(args.Message);
            };
            var tunnelConfiguration = configurationFactory.GetConfigurations();

            if (tunnelConfiguration.IsValid)
            {
                Messagelogger.LogInfoMessage("Tunnel Configuration file successfully read.");
            }

            // Registered even when the file failed validation; validation problems are only logged
            // through the handler above.
            SimpleIoc.Default.Register<IConfiguration>(() => tunnelConfiguration);

            List<ISiteConnectorCollection> tunnelsToDelete = new List<ISiteConnectorCollection>();

            // Tunnels are matched to configuration entries only by server address, so two entries
            // with the same address collapse onto the first match.
            foreach (ISiteConnectorCollection tunnel in ConnectorsGateway.SiteConnectorCollections)
            {
                //Find if the tunnel still exists
                if (tunnelConfiguration.TunnelConfigurations.FirstOrDefault(c => c.ServerAddress == ((TunnelSiteConnectorsCollection)tunnel).Server) == null)
                    {
                    //disconnect and remove it
                    ((TunnelSiteConnectorsCollection)tunnel).Disconnect();
                    tunnelsToDelete.Add(tunnel);
                }
            }

            //remove tunnel configurations that are no longer in the file
            foreach (ISiteConnectorCollection td in tunnelsToDelete)
            {
                // Removal happens after the loop because the collection cannot be modified while
                // it is being enumerated.
                ConnectorsGateway.SiteConnectorCollections.Remove(td);
            }

            #region Setup Tunnel Connection gateway
            //setup a connection gateway
            foreach (var config in tunnelConfiguration.TunnelConfigurations)
            {
                //find existing tunnel
                var tunnel = (TunnelSiteConnectorsCollection)ConnectorsGateway.SiteConnectorCollections.FirstOrDefault(t =>
                    ((TunnelSiteConnectorsCollection)t).Server == config.ServerAddress);

                // An existing tunnel with the same token and port is left running untouched; only
                // changed details cause it to be replaced.
                if (tunnel != null) //tunnel exists
                {
                    //check details 
                    if (tunnel.TunnelToken != config.TunnelToken || tunnel.Port != config.Port)
                    {
                        //remove so that we can create a new tunnel below
                        tunnel.Disconnect();
                        ConnectorsGateway.SiteConnectorCollections.Remove(tunnel);
                        // The old tunnel is disconnected and removed from the gateway, like
                        // tunnels dropped from the file.
                        AddTunnel(config);
                    }
                }
                else //tunnel does not exist
                {
                    AddTunnel(config);
                }

            }
            #endregion

        }


        #region Event Handlers

        /// <summary>
        /// Handle when a site's connection is in use
        /// </summary>
        private void OnSiteConnectionInUse(object o, SiteInfo siteInfo)
        {
            // The status is written onto the shared SiteInfo before the view model is looked up,
            // so it holds even when no site matches.
            siteInfo.Info.Status = ConnectionStatus.InUseByOther;
            ISymPROSite foundSite = FindSiteByConnectionId(siteInfo.Info.ConnectionId);
            //UPDATE THE SITE VIEWMODEL
            if (foundSite?.ConnectedDevices != null)
            {
                foundSite.ConnectedDevices.ConnectionStatus = SymProCommon.Enums.ConnectionStatus.InUse;
                foundSite.ConnectedDevices.InUseBy = siteInfo.Info.InUseBy;
            }
            // A new collection is assigned so that bindings to the property see a change.
            GetFleetViewModel().SymPROSites = new ObservableCollection<ISymPROSite>(SymPROSiteManager.AllSites);
        }

        /// <summary>
        /// Search available sites
        /// </summary>
        /// <param name="connectionId"></param>
        /// <returns>Site or null if not found</returns>
        internal ISymPROSite FindSiteByConnectionId(uint connectionId)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            return FleetViewModel?.SymPROSites?.FirstOrDefault(s =>
                s.ConnectedDevices?.ActiveConnections != null && s.ConnectedDevices.ConnectionId == connectionId);
        }

        private void OnTunnelDebugMessageAvailable(object sender, LoggingEventArgs args)
        {
            Messagelogger.LogDebugMessage(args.Message);
            if (args.Exception == null)
                return;
            Messagelogger.LogDebugMessage(args.Exception.Message);
            Messagelogger.LogDebugMessage(args.Exception.StackTrace);
        }

        private async void OnTunnelConnectionStateChange(object sender, CollectionConnectionStateChangedEventArgs args)
        {
            var theTunnel = (TunnelSiteConnectorsCollection)sender;

            var message = string.Empty;
            if (!string.IsNullOrEmpty(args.Message))
            {
                message = " - " + args.Message;
            }
            switch (args.State)
            {
                case SiteConnectorCollectionState.Connecting:
                    break;
                case SiteConnectorCollectionState.Connected:
                    Messagelogger.LogInfoMessage($"Tunnel Connected: {theTunnel.Name} (v{theTunnel.Version}) ({theTunnel.Server}){message}, with {theTunnel.SiteConnectors.Count} loggers connected to the tunnel");

                    break;
                case SiteConnectorCollectionState.Disconnecting:
                    break;
                case SiteConnectorCollectionState.Disconnected:
                    // A disconnect that arrives while the tunnel already reports Connecting is
                    // ignored, so a reconnect in progress does not get a second restart scheduled.
                    if (theTunnel.ConnectionState != SiteConnectorCollectionState.Connecting) //sometimes we get a disconnected event after a Connection event...
                    {
                        // Each qualifying disconnect schedules its own one-off restart of the
                        // tunnel that disconnected.
                        var restartTimer = new Timer(30000);//30s
                        restartTimer.Elapsed += (s, e) => OnTunnelRestartTimer(restartTimer, theTunnel);
                        restartTimer.Start();

                        Messagelogger.LogInfoMessage($"Tunnel Disconnected: {theTunnel.Name} ({theTunnel.Server}){message}");
                    }
                    break;
            }

            // Sites reached through tunnels are rebuilt after every state change, including
            // Connecting and Disconnecting, before the site view is checked.
            await LoadSitesAsync(IsShowingFleetView);//refreshes sites of which device controllers are tunnel loggers

            //if showing site view, go home if we just lost tunnel connection for site
            if (IsShowingFleetView || SiteViewModel == null)
                return;

            // Only applies when a single site is open; the fleet view is refreshed by the reload
            // above.
            if (HasSiteLostTunnelConnection(SiteViewModel))
            {
                GoHomeFromSite();
            }

            //update the Fleet view
            GetFleetViewModel().SymPROSites = new ObservableCollection<ISymPROSite>(SymPROSiteManager.AllSites);
        }

        private void OnTunnelRestartTimer(Timer restartTimer, TunnelSiteConnectorsCollection tunnelToRestart)
        {
            // The timer is stopped before reconnecting so it fires once per disconnect rather than
            // every 30 seconds.
            restartTimer.Stop();
            restartTimer.Dispose();
            // Runs on a thread pool thread from System.Timers.Timer, not the UI thread. A tunnel
            // removed from the gateway in the meantime (replaced or dropped from the file) stays
            // disconnected.
            if (ConnectorsGateway.SiteConnectorCollections.Contains(tunnelToRestart))
            {
                tunnelToRestart.Connect();
            }
        }

        /// <summary>
        /// Verify if the site has become unavailable due to tunnel disconnection. 
        /// (Site is currently tunnel, but tunnel collection no longer has that Site).
        /// </summary>
        /// <param name="siteViewModel"></param>
        /// <returns>True if the site lost the tunnel connection</returns>
        internal bool HasSiteLostTunnelConnection(SiteViewModel siteViewModel)
        {
            // True only when the site is reachable via a tunnel but that tunnel connection is no
            // longer valid; a null site view model or site gives false.
            return siteViewModel?.SymPROSite != null && siteViewModel.SymPROSite.ConnectedDevices.IsAvailableViaTunnel && !siteViewModel.SymPROSite.ConnectedDevices.IsTunnelConnectionValid;
        }

        /// <summary>
        /// Update UI and variables when a site is disconnected with ConnectorsGateway.
        /// </summary>
        private async void OnSiteDisconnectViaConnectorsGateway(object o, SiteInfo siteInfo)
        {
            await NewDisconnectionAsync(siteInfo);
        }

        /// <summary>
        /// Site connection from ConnectorsGateway.
        /// </summary>
        private async void OnSiteConnectionViaConnectorsGateway(object o, SiteInfo siteInfo)
        {
            ISymPROSite foundSite = FindSiteByConnectionId(siteInfo.Info.ConnectionId);
            //Update in use by states
            if (foundSite?.ConnectedDevices != null && foundSite.ConnectedDevices.ConnectionStatus == SymProCommon.Enums.ConnectionStatus.InUse)
            {
                //Update logger front panel (provides a nicer UX before connecting to the logger like most other connection types)
                foundSite.ConnectedDevices.ConnectionStatus = SymProCommon.Enums.ConnectionStatus.Connecting;
                // Clears the user name recorded by the in-use handler.
                foundSite.ConnectedDevices.InUseBy = string.Empty;

                //Update fleet display
                GetFleetViewModel().SymPROSites = new ObservableCollection<ISymPROSite>(SymPROSiteManager.AllSites);
            }
            else
            {
                await NewConnectionAsync(siteInfo);
            }
        }

        /// <summary>
        /// Disables DCI and SNTP settings.
        /// Toggling the settings to false without using on checked events for setting toggles.
        /// </summary>
        /// <remarks>Only needed if we connect or load with a logger configuration that has DCI or SNTP on</remarks>
        /// <remarks>Done with the assumption the user has already been warned this was going to happen</remarks>
        public void DisableDiagnosticCheckInAndSntpServer(bool isOffline)
        {
            var commSettingsViewModel = !isOffline
                ? (BaseCommSettingsViewModel)CommunicationSettingsViewModel
                : OfflineEditorViewModel.CommSettingsViewModel;
            // The backup and SNTP settings' current values are checked for null before the casts
            // below.
            if (commSettingsViewModel == null
                || commSettingsViewModel.EnableBackupInstrumentSetting.CurrentValue == null
                || commSettingsViewModel.EnableSntpInstrumentSetting == null
                || commSettingsViewModel.EnableSntpInstrumentSetting.CurrentValue == null)
            {
                return;
            }

            //Is the setting to be toggled or does the user need to be warned?
            var isDisabled = (bool)commSettingsViewModel.EnableBackupInstrumentSetting.CurrentValue
                                        || (bool)commSettingsViewModel.EnableSntpInstrumentSetting.CurrentValue;

            //Toggle settings
            commSettingsViewModel.EnableBackupInstrumentSetting.CurrentValue = false;
            commSettingsViewModel.EnableSntpInstrumentSetting.CurrentValue = false;

            //Show warning
            if (isDisabled)
                ShowMessageBox(App.GetUIString("DiagnosticAndSntpDisabledWarning"));
        }

        public async Task ExportAsyncWrapper(ISymPROSite symProSite, DateTime? exportStart, DateTime? exportStop, DataExportClass exportClass, bool applyFilters, 
                                              ExportModeDetail exportMode, ExportConfiguration exportConfiguration, string exportFile, bool silentMode, 
                                              bool exportFileOverride)
        {
            // Any pending advanced mode delay completes before the export starts.
            await CheckForAdvancedModeDelayAsync();

            //not created here with explicit path
            if (string.IsNullOrEmpty(exportFile))
                return;

            try
            {
                try
                {
                    App.AnalyticsMonitor.TrackFeatureStart("SiteUtilities.Export.Timing");

                    //Create path if needed
                    var path = Path.GetDirectoryName(exportFile);
                    // A null directory (root or bare file name) or an existing one needs no
                    // creation; otherwise creation is attempted and its result decides whether to
                    // continue.
                    var pathCreated = (path == null || Directory.Exists(path)) || AppCode.Utilities.CreateFilePath(path, Messagelogger);

                    if (!pathCreated)
                    {
                        // In silent mode failures are logged instead of shown, so no dialog blocks
                        // unattended exports.
                        if (silentMode)
                            Messagelogger.LogActionMessage("Export cancelled.");
                        else
                            ShowMessageBox(App.GetUIString("UnableToCreateFilePath"));

                        return;
                    }

                    //task run doesn't do anything asynchronous, this is just to prevent the export dialog from freezing
                    var workTask = Task.Run(() =>
                    {
                        Exporter exporter = new Exporter(symProSite, exportStart, exportStop, exportClass, applyFilters, exportMode.Mode, true, exportConfiguration);
                        // The target name is made unique, so an existing file is not overwritten
                        // and the returned name may differ from exportFile.
                        var fileName = Belmeto.Common.IO.Utilities.MakeUniqueFileName(exportFile);
                        using (StreamWriter sw = new StreamWriter(fileName))
                        {
                            exporter.DumpTxt(sw);
                        }
                        return fileName;
                    });

                    // Timing stops only after the file is fully written and closed.
                    string fileName = await workTask;

                    App.AnalyticsMonitor.TrackFeatureStop("SiteUtilities.Export.Timing");
                    App.AnalyticsMonitor.TrackFeatureValue("SiteUtilities.Export.Class", (long)exportClass);
                    // A missing start or stop date is recorded as -1; present dates are sent as
                    // UTC file times.
                    App.AnalyticsMonitor.TrackFeatureValue("SiteUtilities.Export.StartDate", exportStart?.ToFileTimeUtc() ?? -1);
                    App.AnalyticsMonitor.TrackFeatureValue("SiteUtilities.Export.EndDate", exportStop?.ToFileTimeUtc() ?? -1);
                    App.AnalyticsMonitor.TrackFeatureValue("SiteUtilities.Export.FilterApplied", applyFilters ? 1 : 0);
                    App.AnalyticsMonitor.TrackFeatureValue("SiteUtilities.Export.DefaultFile", exportFileOverride ? 1 : 0);
                    App.AnalyticsMonitor.TrackFeatureValue("SiteUtilities.Export.AdvancedMode", IsAdvancedModeIsActive(BELMETOAdvancedMode.nrgexport) ? 1 : 0);

                    //send message (for sync transfer) with the created file path
                    Messenger.Default.Send(fileName, MessengerType.ExportDataComplete);
                }
                catch (Exception)
                {
                    // The timing feature is cancelled on any failure and the exception is rethrown
                    // so the outer handlers choose the message.
                    App.AnalyticsMonitor.TrackFeatureCancel("SiteUtilities.Export.Timing");
                    throw;
                }
            }
            catch (AveragingIntervalException)
            {
                Instance.ShowMessageBox(App.GetUIString("AveragingIntervalException"));
            }
            catch (Exception e)
            {
                Instance.ShowError(e, string.Format(App.GetUIString("ErrorExportingData"), e.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        /// <summary>
        /// Opens the instrument settings file, selected by the user in a pop-up window
        /// </summary>
        /// <param name="dialog">
        /// dialog: new CommonDialog with title, filetype, and filtername fields defined
        /// </param>
        /// <returns> Task </returns>
        public async Task OpenInstrumentSettingsFile(CommonDialog dialog)
        {
            //Read settings file
            await Task.Run(() => _instrumentConfigController.ReadSettingsFile(dialog.FileName, GetDeviceViewModel(), GetSensorViewModel(), Instance.GetSiteViewModel().IPackViewModel, CommunicationSettingsViewModel));
        }

        #endregion


        #endregion
    }
}
