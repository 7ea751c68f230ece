/*
 * Backs the fleet screen, which lists logger sites, shows them on a map and runs per-site actions:
 * open a site, create a site file, reset the logger or iPack, connect remotely and export the site
 * list. Most work goes to the shared SymProAppContext singleton, and the view model keeps the
 * bound state: the site collection, the selection, map visibility and the logger-time flag. Long
 * operations bracket their work with a ShowProgress message and a CloseProgress message sent from
 * a finally block, so the overlay closes even when a step throws. Messenger registrations made in
 * the constructor react to advanced-mode changes and map hide/show requests. Uninitialize removes
 * those registrations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.LoggerApp.SymPro.Export;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Tunnel;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    /// <summary>
    /// The exporter and message box presenter are injected so ExportSiteList can run against
    /// substitutes, while the parameterless constructor wires in the application context and the
    /// real exporter.
    /// </summary>
    public class FleetViewModel : BaseViewModel, IDisposable
    {
        private readonly IMessageBoxPresenter _messageBoxPresenter;
        private readonly ISiteListExporter _siteListExporter;
        /// <summary>
        /// The constructor subscribes OnSiteListExported to this event, so every successful export
        /// opens Explorer unless a derived class overrides that handler.
        /// </summary>
        public event EventHandler<FileSystemEventArgs> SiteListExported;
        private TunnelsPanelViewModel _tunnelsPanelVm;

        public FleetViewModel() : this(SymProAppContext.Instance, new SiteListExporter())
        {
        }

        public FleetViewModel(IMessageBoxPresenter messageBoxPresenter, ISiteListExporter siteListExporter)
        {
            // Uninitialize is a sealed override, so this call from the constructor cannot reach
            // code in a derived class whose constructor has not yet run.
            Uninitialize();
            _messageBoxPresenter = messageBoxPresenter;
            _siteListExporter = siteListExporter;

            // The registration is keyed by MessengerType token, so only messages sent with
            // AdvancedModeChange reach HandleAdvancedModeChange.
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
            MessengerInstance.Register<string>(this, MessengerType.HideShowMap, HandleHideShowMap);
            PropertyChanged += FleetViewModel_OnPropertyChanged;
            SiteListExported += OnSiteListExported;
        }

        /// <summary>
        /// Listens to this view model's own change notifications, so setting ShowLoggerTime to a
        /// different value makes the context rebuild the map locations.
        /// </summary>
        private async void FleetViewModel_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.PropertyName == "ShowLoggerTime")
            {
                await SymProAppContext.Instance.RefreshMapLocationsAsync();
            }
        }
        public override sealed void Uninitialize()
        {
            base.Uninitialize();
            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
            MessengerInstance.Unregister<string>(this, MessengerType.HideShowMap, HandleHideShowMap);
        }

        #region Data Members

        /// <summary>
        /// The setter replaces the whole collection rather than editing it, and SortSymPROSites
        /// relies on this to reorder the bound list.
        /// </summary>
        private ObservableCollection<ISymPROSite> _SymPROSites = new ObservableCollection<ISymPROSite>();
        public ObservableCollection<ISymPROSite> SymPROSites
        {
            get
            {
                return _SymPROSites;
            }
            set
            {
                _SymPROSites = value;
                RaisePropertyChanged("SymPROSites");
            }
        }

        public void SortSymPROSites()
        {
            App.AnalyticsMonitor.TrackFeatureStart("Fleet.View.Sort.Timing");
            // OrderBy builds a sorted copy, and assigning it raises SymPROSites so the grid
            // rebinds. Sites described "B", "A", "A" come back as "A", "A", "B", and the two "A"
            // entries keep their earlier relative order because OrderBy is stable.
            SymPROSites = new ObservableCollection<ISymPROSite>(SymPROSites.OrderBy(s => s.CommonDescriptor.Identification.PrintableSiteDescription));
            App.AnalyticsMonitor.TrackFeatureStop("Fleet.View.Sort.Timing");
        }

        /// <summary>
        /// Starts from the persisted user setting, so the map opens as it was left.
        /// </summary>
        private bool _MapVisible = UserSettings.MapVisible.Value;
        public bool MapVisible
        {
            get
            {
                return _MapVisible;
            }
            set
            {
                // Saving happens only when the value actually changes, so setting the same value
                // again neither writes the setting nor raises a notification.
                if (value != _MapVisible)
                {
                    _MapVisible = value;
                    UserSettings.MapVisible.SetAndSave(value);
                    RaisePropertyChanged("MapVisible");
                }
            }
        }

        /// <summary>
        /// Created on first access with the context's connectors gateway, then reused on every
        /// later access.
        /// </summary>
        public TunnelsPanelViewModel TunnelsPanelVm => _tunnelsPanelVm ?? (_tunnelsPanelVm = new TunnelsPanelViewModel(SymProAppContext.Instance.ConnectorsGateway));

        private bool _ShowLoggerTime = true;
        public bool ShowLoggerTime
        {
            get
            {
                return _ShowLoggerTime;
            }
            set
            {
                if (value != _ShowLoggerTime)
                {
                    _ShowLoggerTime = value;
                    RaisePropertyChanged("ShowLoggerTime");
                }
            }
        }

        /// <summary>
        /// Both flags are computed from the context on every read and have no setter, so
        /// HandleAdvancedModeChange raises their notifications by hand when the modes change.
        /// </summary>
        public bool AdvancedMode => SymProAppContext.Instance.IsAdvancedModeIsActive(BELMETOAdvancedMode.nrgreset);
        public bool IsTunnelFeatureEnabled => SymProAppContext.Instance.IsAdvancedModeIsActive(BELMETOAdvancedMode.BelmetoTunnel);

        /// <summary>
        /// Reads the offline-mode setting on every call and raises no change notification, so
        /// bindings see a new value only when they re-query it.
        /// </summary>
        public bool AllowInitMetlinkConnection
        {
            get
            {
                return UserSettings.OfflineModeEnabled.Value == false;
            }
        }

        private ISymPROSite _SelectedRow;
        public ISymPROSite SelectedRow
        {
            get
            {
                return _SelectedRow;
            }
            set
            {
                // The grid-row event fires on every set, even when the same site is assigned
                // again, and it fires before the SelectedRow notification.
                _SelectedRow = value;
                SymProAppContext.Instance.RaiseSelectGridRowEvent();
                RaisePropertyChanged("SelectedRow");
            }
        }

        private ObservableCollection<MapLocation> _MapLocations = new ObservableCollection<MapLocation>();
        public ObservableCollection<MapLocation> MapLocations
        {
            get
            {
                return _MapLocations;
            }
            set
            {
                _MapLocations = value;
                RaisePropertyChanged("MapLocations");
            }
        }
        #endregion

        #region Methods, Command Actions, and Command Properties

        /// <summary>
        /// Navigation happens in two cases: the site has a logger and no authentication is still
        /// required after the attempt, or it has no logger but has a data store. A logger site
        /// whose PIN entry fails therefore stays put without an error. A FileNotFoundException is
        /// caught here and leads to a full site reload once the try block is done.
        /// </summary>
        public async Task OnSelectSiteAsync(ISymPROSite site, bool forceSiteGeneral = false)
        {
            if (site == null)
            {
                return;
            }

            var fileErr = false;

            try
            {
                if (site.AuthenticationRequired())
                {
                    await SymProAppContext.Instance.AuthenticateLoggerAsync(site);
                }

                if ((site.HasLogger() && !site.AuthenticationRequired()) || (!site.HasLogger() && site.HasDataStore()))
                {
                    await SymProAppContext.Instance.NavigateToSiteAsync(site, forceSiteGeneral);
                }
            }
            catch (FileNotFoundException)
            {
                fileErr = true;
            }
            catch (GppiException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (SymComException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }

            // The reload runs after the try/catch, so a missing site file refreshes the list
            // instead of showing an error.
            if (fileErr)
            {
                await SymProAppContext.Instance.LoadSitesAsync(true);
            }
        }

        private RelayCommand<ISymPROSite> _DeleteSiteCommand;
        public ICommand DeleteSiteCommand
        {
            get
            {
                if (_DeleteSiteCommand == null)
                {
                    // Each command is created once, on first read, and reused. The async lambda
                    // makes the relay handler fire and forget, so callers get no Task to await.
                    _DeleteSiteCommand = new RelayCommand<ISymPROSite>(async arg => { await DeleteSiteAsync(arg); });
                }
                return _DeleteSiteCommand;
            }
        }

        public async Task DeleteSiteAsync(ISymPROSite site)
        {
            await SymProAppContext.Instance.DeleteSiteAsync(site);
        }

        private RelayCommand<ISymPROSite> _CreateSiteCommand;
        public ICommand CreateSiteCommand
        {
            get
            {
                if (_CreateSiteCommand == null)
                {
                    _CreateSiteCommand = new RelayCommand<ISymPROSite>(async arg => { await CreateSiteAsync(arg); });
                }
                return _CreateSiteCommand;
            }
        }
        /// <summary>
        /// Only a connected site with a logger gets a site file, and only once authentication
        /// succeeds. Disconnected or logger-less sites fall through to the sort-order event with
        /// nothing created.
        /// </summary>
        public async Task CreateSiteAsync(ISymPROSite site)
        {
            try
            {
                MessengerInstance.Send(App.GetUIString("CreatingSiteFile"), MessengerType.ShowProgress);

                if (site.IsConnected)
                {
                    if (site.HasLogger())
                    {
                        if (site.AuthenticationRequired())
                        {
                            await SymProAppContext.Instance.AuthenticateLoggerAsync(site);
                        }

                        // Authentication is checked again because AuthenticateLoggerAsync can
                        // return without succeeding. In that case the descriptors are not queried
                        // and no file is written.
                        if (!site.AuthenticationRequired())
                        {
                            // The site descriptors and device info are refreshed from the logger
                            // first, so the site file is written from current data. The site list
                            // is then reloaded so it includes the new file.
                            await site.ConnectedDevices.Logger.QuerySiteDescriptorsAsync();
                            await site.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();

                            await SymProAppContext.Instance.CreateSiteFileAsync(site);

                            await SymProAppContext.Instance.LoadSitesAsync(false);
                        }
                    }
                }

                SymProAppContext.Instance.RaiseReloadSortOrderEvent();
            }
            catch (GppiException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorReadingSiteDesc"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                MessengerInstance.Send(true, MessengerType.CloseProgress);
            }
        }
        private RelayCommand<ISymPROSite> _ResetLoggerCommand;

        public ICommand ResetLoggerCommand
        {
            get
            {
                if (_ResetLoggerCommand == null)
                {
                    _ResetLoggerCommand = new RelayCommand<ISymPROSite>(async arg => { await OnResetLoggerAsync(arg); });
                }
                return _ResetLoggerCommand;
            }
        }
        /// <summary>
        /// Nothing happens unless the user answers Yes. After that, the logger is authenticated if
        /// needed, reset, and analytics are recorded only when authentication holds. If
        /// authentication still fails, the user sees the lockout tooltip text and the reset is
        /// skipped.
        /// </summary>
        public async Task OnResetLoggerAsync(ISymPROSite site)
        {
            if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ResetLoggerPrompt"), App.GetUIString("ResetLogger"), System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
            {
                MessengerInstance.Send(App.GetUIString("ResettingLogger"), MessengerType.ShowProgress);
                try
                {

                if (!site.ConnectedDevices.Logger.Descriptor.Authenticated)
                {
                    await SymProAppContext.Instance.AuthenticateLoggerAsync(site);
                    if (!site.ConnectedDevices.Logger.Descriptor.Authenticated)
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ErrorSendingLoggerCommand") + "; " + App.GetUIString("LockoutPinTooltip"));
                    }
                }

                if (site.ConnectedDevices.Logger.Descriptor.Authenticated)
                {
                    // A GppiException from the reset itself is swallowed here, so the outer catch
                    // shows a comm error only for failures during authentication.
                    try
                    {
                        await site.ConnectedDevices.Logger.ResetAsync();
                    }
                    catch (GppiException)
                    {
                        //No Comm error necessary.  Overlay on the cell will show communication of not responding.
                    }
                    catch (Exception ex)
                    {
                        SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorResettingLogger"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }

                    // Over a non-USB link with an Edge3G iPack, the method waits 30000 ms (30
                    // seconds) before closing the overlay. USB links and other iPack models skip
                    // the wait.
                    if (site.ConnectedDevices.PrimaryConnectionType != ConnectionProtocol.Usb)
                    {
                        if (site.ConnectedDevices.HasIPack() && site.ConnectedDevices.IPack.Descriptor.Model == IPackModel.Edge3G)
                        {
                            await Task.Delay(30000); //Wait for the iPack to reset after the logger resets.  During this time remote communication will fail.
                        }
                    }

                    App.AnalyticsMonitor.TrackFeature("Home.Menu.ResetLogger");
                }

                }
                catch (GppiException ex)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                catch (SymComException ex)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                finally
                {
                    // This is in a finally block, so an exception from authentication still
                    // closes the overlay.
                    MessengerInstance.Send(true, MessengerType.CloseProgress);
                }
            }
        }
        #region ResetIPackCommand
        private RelayCommand<ISymPROSite> _ResetIPackCommand;
        public ICommand ResetIPackCommand
        {
            get
            {
                if (_ResetIPackCommand == null)
                {
                    _ResetIPackCommand = new RelayCommand<ISymPROSite>(async arg => { await OnResetIPackAsync(arg); });
                }
                return _ResetIPackCommand;
            }
        }
        /// <summary>
        /// Follows the same confirm, authenticate and retry pattern as the logger reset, but
        /// reboots the iPack and marks the logger as resetting for the length of the wait.
        /// </summary>
        public async Task OnResetIPackAsync(ISymPROSite site)
        {
            var reset = SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ResetIPackPrompt"), App.GetUIString("ResetIPack"), System.Windows.MessageBoxButton.YesNo);
            if (reset == System.Windows.MessageBoxResult.Yes)
            {
                MessengerInstance.Send(App.GetUIString("ResettingIPack"), MessengerType.ShowProgress);
                try
                {

                if (!site.ConnectedDevices.Logger.Descriptor.Authenticated)
                {
                    await SymProAppContext.Instance.AuthenticateLoggerAsync(site);
                    if (!site.ConnectedDevices.Logger.Descriptor.Authenticated)
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ErrorSendingLoggerCommand") + "; " + App.GetUIString("LockoutPinTooltip"));
                    }
                }

                if (site.ConnectedDevices.Logger.Descriptor.Authenticated)
                {
                    // Set before the reboot so the site cell disables its communication buttons
                    // straight away.
                    site.ConnectedDevices.Logger.IsResetting = true;

                    try
                    {
                        await site.ConnectedDevices.IPack.RebootIPackAsync();
                    }
                    catch (GppiException)
                    {
                        //No Comm error necessary.  Overlay on the cell will show communication of not responding.
                    }
                    catch (Exception ex)
                    {
                        SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorResettingLogger"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }
                    //Done to display transition to user.  Previously user would likely try to re-communicate by clicking before logger is in a valid state again.
                    //Now when IsResetting is true, we will disable communication related buttons for the site cell until this timeout expires.
                    await Task.Delay(10000);  //Wait for the logger and iPack to reset after the iPack resets.  During this time remote communication will fail.

                    // IsResetting is cleared only for a USB primary connection. For any other
                    // connection type this method leaves it true.
                    if (site.ConnectedDevices.PrimaryConnectionType == ConnectionProtocol.Usb)
                    {
                        site.ConnectedDevices.Logger.IsResetting = false;
                    }

                    App.AnalyticsMonitor.TrackFeature("Home.Menu.ResetLogger");
                }

                }
                catch (GppiException ex)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                catch (SymComException ex)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                finally
                {
                    MessengerInstance.Send(true, MessengerType.CloseProgress);
                }
            }
        }
        #endregion

        #region Remote Connection Commands
        private RelayCommand<string> _RemoteConnectCommand;
        public ICommand RemoteConnectCommand
        {
            get
            {
                if (_RemoteConnectCommand == null)
                {
                    _RemoteConnectCommand = new RelayCommand<string>(async arg => { await OnRemoteConnectAsync(arg); });
                }
                return _RemoteConnectCommand;
            }
        }
        /// <summary>
        /// The site is found by its printable description. First throws InvalidOperationException
        /// when no site matches, and when two sites share a description the earlier one in the
        /// current order is used.
        /// </summary>
        public async Task OnRemoteConnectAsync(string siteDisplayName)
        {
            var site = SymPROSites.First(s => s.CommonDescriptor.Identification.PrintableSiteDescription == siteDisplayName);
            await SymProAppContext.Instance.RemoteConnectAsync(site, false);
        }
        /// <summary>
        /// Passing null instead of a site asks the context for remote settings not tied to an
        /// existing entry. The sort order is reloaded afterwards so any added site takes its place.
        /// </summary>
        public async Task NewRemoteConnectionAsync()
        {
            await SymProAppContext.Instance.RemoteSettingsAsync(null);
            SymProAppContext.Instance.RaiseReloadSortOrderEvent();
        }
        private RelayCommand<ISymPROSite> _RemoteSettingsCommand;
        public ICommand RemoteSettingsCommand
        {
            get
            {
                if (_RemoteSettingsCommand == null)
                {
                    _RemoteSettingsCommand = new RelayCommand<ISymPROSite>(async arg => { await OnRemoteSettingsAsync(arg); });
                }
                return _RemoteSettingsCommand;
            }
        }
        public async Task OnRemoteSettingsAsync(ISymPROSite site)
        {
            await SymProAppContext.Instance.RemoteSettingsAsync(site);
        }
        #endregion
        /// <summary>
        /// Exceptions are not caught here and pass to the caller, but the finally block still
        /// closes the progress overlay and reloads the sort order.
        /// </summary>
        public async Task OnRefreshSitesUpgradeAsync(bool doUpgrade = true)
        {
            MessengerInstance.Send(App.GetUIString("LoadingSites"), MessengerType.ShowProgress);

            try
            {
                if (doUpgrade)
                {
                    // The database upgrade runs before loading, so sites are read after any
                    // upgrade. Passing doUpgrade false skips it.
                    await SymProAppContext.Instance.UpgradeDatabasesAsync(null);
                }

                await SymProAppContext.Instance.LoadSitesAsync(true);
            }
            finally
            {
                MessengerInstance.Send(true, MessengerType.CloseProgress);
                SymProAppContext.Instance.RaiseReloadSortOrderEvent();
            }
        }

        /// <summary>
        /// Cancelling the dialog returns early, before the main view model is marked busy. The busy
        /// flag is cleared in finally on every path after that.
        /// </summary>
        public void ExportSiteList()
        {
            var wasExportSuccessful = false;
            var siteListFilePath = GetSiteListFilePath();

            if (string.IsNullOrWhiteSpace(siteListFilePath))
            {
                return;
            }

            var viewModel = ViewModelLocator.MainStatic;
            viewModel.IsBusy = true;

            try
            {
                _siteListExporter.Export(siteListFilePath, SymPROSites);
                wasExportSuccessful = true;
            }
            catch (ExportFileInaccessibleException)
            {
                _messageBoxPresenter.ShowMessageBox(string.Format(App.GetUIString("ErrorSavingSiteFileList"), siteListFilePath), "Export Failed", System.Windows.MessageBoxButton.OK);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorSavingSiteFileList"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                // This return still passes through finally first, so IsBusy is reset before the
                // method exits.
                return;
            }
            finally
            {
                viewModel.IsBusy = false;
            }

            if (wasExportSuccessful)
            {
                RaiseSiteListExported(siteListFilePath);
            }
        }

        /// <summary>
        /// The path is split into directory and name because FileSystemEventArgs takes them
        /// separately. For C:\Out\list.txt it gets "C:\Out" and "list.txt", and FullPath puts them
        /// back together.
        /// </summary>
        protected virtual void RaiseSiteListExported(string filePath)
        {
            var file = new FileInfo(filePath);
            var fileSystemEventArgs = new FileSystemEventArgs(WatcherChangeTypes.Created, file.DirectoryName, file.Name);
            SiteListExported?.Invoke(this, fileSystemEventArgs);
        }

        /// <summary>
        /// The quotes around the path keep a path with spaces as one argument to Explorer's /select
        /// switch, which opens the folder with the file highlighted.
        /// </summary>
        protected virtual void OnSiteListExported(object sender, FileSystemEventArgs e)
        {
            var argument = "/select, \"" + e.FullPath + "\"";
            System.Diagnostics.Process.Start("explorer.exe", argument);
        }

        /// <summary>
        /// Virtual, so a derived class can supply a path without the dialog. Returns null when the
        /// user does not confirm, which ExportSiteList treats as cancel.
        /// </summary>
        protected virtual string GetSiteListFilePath()
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = UserSettings.ExportFilePath.Value,
                Title = App.GetUIString("SelectDestination"),
                FileName = "SiteList_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt",
                Filter = string.Join("|", BuildSaveAsFilter())
            };

            return saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? saveFileDialog.FileName : null;
        }

        /// <summary>
        /// Each entry is already a "description|pattern" pair. Joining them with "|" gives the
        /// alternating format the WinForms Filter property expects, with text files first as the
        /// default.
        /// </summary>
        private List<string> BuildSaveAsFilter()
        {
            return new List<string>()
            {
                Resources.TextFiles + "|" + Resources.TextExtension,
                Resources.AllFiles + "|" + Resources.AllFilesExtension
            };
        }

        /// <summary>
        /// The modes argument is not read. Both flags are re-read from the context through the
        /// raised notifications.
        /// </summary>
        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            RaisePropertyChanged(nameof(AdvancedMode));
            RaisePropertyChanged(nameof(IsTunnelFeatureEnabled));

            // Tunnel gateways are loaded and connected only when tunnel mode is active and no
            // IConfiguration is registered in SimpleIoc yet.
            if (SymProAppContext.Instance.IsAdvancedModeIsActive(BELMETOAdvancedMode.BelmetoTunnel) && !SimpleIoc.Default.IsRegistered<IConfiguration>())
            {
                SymProAppContext.Instance.LoadConnectionGateways();
                SymProAppContext.Instance.ConnectToTunnelGatewaysIfStateUnknown();
            }
        }

        private void HandleHideShowMap(string hideshow)
        {
            // The message is compared with the localized "ShowMap" text, so that string shows the
            // map and any other string hides it. The change goes through the setter, so it is
            // saved.
            MapVisible = hideshow == App.GetUIString("ShowMap");
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
