using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.LoggerApp.SymPro.Export;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// The core of the application state: the single instance, the services it holds, the views it
    /// shows and the dialogs it opens. The other pieces of this class use these members.
    /// </summary>
    public sealed partial class SymProAppContext
    {
        private ISymPROSiteManager _siteManager;
        private ConnectorsGateway _connectorsGateway;
        private SensorConfigurationFactory _sensorConfigurationFactory;
        private bool _navigatingToSite;
        private readonly InstrumentationConfigController _instrumentConfigController = new InstrumentationConfigController();
        private IMessageLogger _messagelogger;
        private CommErrorDisplay _commErrorDisplay;
        private ConnectionStatus _connectionStatusWindow;

        private SymProAppContext()
        {
            AdvancedModeCollection = new ObservableCollection<AdvancedMode>(SavedAdvancedModes());
            Messenger.Default.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        /// <summary>
        /// The one application context, made on first use.
        /// </summary>
        public static SymProAppContext Instance => _instance.Value;

        /// <summary>
        /// The logger of application actions, made on first use.
        /// </summary>
        public IMessageLogger Messagelogger => _messagelogger ?? (_messagelogger = new MessageLogger(MessageLogMode.USER));

        /// <summary>
        /// The business layer's application object.
        /// </summary>
        public SymPro.App BusinessContext => BusinessLayer.Context;

        public ObservableCollection<AdvancedMode> AdvancedModeCollection { get; set; }

        /// <summary>
        /// While a tunnel is in use, actions wait before talking to a device (see
        /// CheckForAdvancedModeDelayAsync).
        /// </summary>
        public bool AdvancedModeDelayActive { get; set; }

        public bool IsDatastoreLoggingEnabled
        {
            get => BusinessContext.IsDatastoreLoggingEnabled;
            set => BusinessContext.IsDatastoreLoggingEnabled = value;
        }

        public bool IsShowingFleetView { get; set; }

        public bool IsShowingOfflineEditor { get; set; }

        public bool IsShowingImportDialog { get; set; }

        public bool IsSavingConfigs { get; set; }

        public bool MainWindowLoaded { get; set; }

        public ISymPROSite LastConnected { get; private set; }

        public SiteDescriptors SiteDescriptors { get; set; }

        public SiteViewModel SiteViewModel { get; private set; }

        public FleetViewModel FleetViewModel { get; private set; }

        public OfflineEditorViewModel OfflineEditorViewModel { get; set; }

        private SensorConfigurationViewModel _sensorViewModel;

        /// <summary>
        /// The channels view model, which LoadSensorConfigAsync reuses for a site's channels and the
        /// offline editor takes its firmware features from: made on first use, every feature offered.
        /// </summary>
        public SensorConfigurationViewModel SensorViewModel
        {
            get => _sensorViewModel ?? (_sensorViewModel = new SensorConfigurationViewModel(true));
            set => _sensorViewModel = value;
        }

        public IPackStatusViewModel IPackStatusViewModel { get; set; }

        public DeviceViewModel DeviceViewModel => SiteViewModel?.DeviceViewModel;

        public CommunicationSettingsViewModel CommunicationSettingsViewModel => SiteViewModel?.CommunicationSettingsVM;

        public ObservableCollection<MapLocation> MapLocations => FleetViewModel?.MapLocations;

        /// <summary>
        /// The window that hosts the modal dialogs (message box, PIN entry and the others).
        /// </summary>
        public Modal Modal { get; set; }

        public Modal PinPromptModal { get; set; }

        public Modal T60SerialNumberPromptModal { get; set; }

        public string SoftwareVersion => AppCode.Utilities.GetFormattedSoftwareVersion();

        public string CommVersion => typeof(GPPISV).Assembly.GetName().Version.ToString();

        #region Views

        public SiteViewModel GetSiteViewModel()
        {
            return SiteViewModel;
        }

        public FleetViewModel GetFleetViewModel()
        {
            return FleetViewModel ?? (FleetViewModel = new FleetViewModel());
        }

        public OfflineEditorViewModel GetOfflineEditorViewModel()
        {
            return OfflineEditorViewModel;
        }

        public SensorConfigurationViewModel GetSensorViewModel()
        {
            return SensorViewModel;
        }

        public BaseDeviceViewModel GetDeviceViewModel()
        {
            return DeviceViewModel;
        }

        /// <summary>
        /// Builds the view model of the site view for a site and makes it the current one.
        /// </summary>
        private async Task<SiteViewModel> LoadSiteViewAsync(ISymPROSite site, bool forceSiteGeneral)
        {
            SiteViewModel?.Uninitialize();
            SymPROSiteManager.CurrentSite = site;
            SiteViewModel = new SiteViewModel();
            await SiteViewModel.InitializeSiteViewModelAsync(site, forceSiteGeneral);
            IsShowingFleetView = false;
            return SiteViewModel;
        }

        /// <summary>
        /// Leaves the site view for the fleet view, through the site view's own home command.
        /// </summary>
        private void GoHomeFromSite()
        {
            SiteViewModel?.GoHomeCommand.Execute(null);
        }

        /// <summary>
        /// Refreshes the list of sites from the site files and the connected devices, and shows it
        /// in the fleet view.
        /// </summary>
        public async Task LoadSitesAsync(bool hardRefresh = true)
        {
            var sites = await SymPROSiteManager.RefreshSiteListAsync(hardRefresh, Resources.DatabaseSearch, Resources.DatabaseExtension);
            GetFleetViewModel().SymPROSites = new ObservableCollection<ISymPROSite>(sites);
            // The map fits its view to the pins when told, so they are made first.
            await RefreshMapLocationsAsync();
            RaiseDatabaseFileAddedOrRemovedEvent();
        }

        /// <summary>
        /// Builds the map pins of the fleet view from the sites' locations.
        /// </summary>
        public async Task RefreshMapLocationsAsync()
        {
            var fleet = GetFleetViewModel();
            var locations = new ObservableCollection<MapLocation>();
            foreach (var site in fleet.SymPROSites.Where(s => s?.CommonDescriptor?.Location?.Latitude != null && s.CommonDescriptor.Location.Longitude != null).ToList())
            {
                locations.Add(await MapLocation.CreateAsync(site.CommonDescriptor.Location.Latitude.Value, site.CommonDescriptor.Location.Longitude.Value, site, fleet.ShowLoggerTime));
            }
            fleet.MapLocations = locations;
        }

        public void HideShowMap(string hideshow)
        {
            Messenger.Default.Send(hideshow == "s" ? App.GetUIString("ShowMap") : App.GetUIString("HideMap"), MessengerType.HideShowMap);
        }

        #endregion

        #region Advanced modes

        public bool IsAdvancedModeIsActive(BELMETOAdvancedMode mode)
        {
            return AdvancedModeCollection.Any(m => m.Code == mode);
        }

        /// <summary>
        /// The advanced modes whose settings the advanced mode dialog saved on an earlier run.
        /// </summary>
        private static IEnumerable<AdvancedMode> SavedAdvancedModes()
        {
            if (UserSettings.CommunicationLoggingIsEnabled.Value) yield return new AdvancedMode(BELMETOAdvancedMode.nrglogcomm);
            if (UserSettings.CommunicationTimingLogIsEnabled.Value) yield return new AdvancedMode(BELMETOAdvancedMode.nrglogcommtiming);
            if (!UserSettings.RoundDataPointsOnImport.Value) yield return new AdvancedMode(BELMETOAdvancedMode.nrgdonotroundonimport);
            if (UserSettings.IsDeleteMeasurementDataEnabled.Value) yield return new AdvancedMode(BELMETOAdvancedMode.belmetoDataDelete);
            if (UserSettings.OfflineFeature.Value) yield return new AdvancedMode(BELMETOAdvancedMode.BelmetoOffline);
            if (UserSettings.TunnelFeatureEnabled.Value) yield return new AdvancedMode(BELMETOAdvancedMode.BelmetoTunnel);
            if (UserSettings.CommandRetryDisabled.Value) yield return new AdvancedMode(BELMETOAdvancedMode.CommandRetryDisabled);
        }

        /// <summary>
        /// Waits before a device is spoken to while the tunnel feature is negotiating.
        /// </summary>
        public async Task CheckForAdvancedModeDelayAsync()
        {
            if (AdvancedModeDelayActive)
            {
                await Task.Delay(1000);
            }
        }

        public void ConnectToTunnelGatewaysIfStateUnknown()
        {
            foreach (var tunnel in ConnectorsGateway.SiteConnectorCollections.OfType<TunnelSiteConnectorsCollection>())
            {
                if (tunnel.ConnectionState == Belmeto.Logger.Communication.Connecting.SiteConnectorCollectionState.Disconnected)
                {
                    tunnel.Connect();
                }
            }
        }

        #endregion

        #region Command line

        /// <summary>
        /// Reads "/name value" pairs from the arguments; a switch with no value gets an empty one.
        /// The first argument, the program, is skipped.
        /// </summary>
        public Dictionary<string, string> GetCommandSwitches(string[] args)
        {
            var switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 1; i < args.Length; i++)
            {
                if (!args[i].StartsWith("/"))
                {
                    continue;
                }
                var hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("/");
                switches[args[i].ToLowerInvariant()] = hasValue ? args[++i] : string.Empty;
            }
            return switches;
        }

        #endregion

        #region Messages and errors

        public MessageBoxResult ShowMessageBox(string message)
        {
            return ShowMessageBox(message, string.Empty, MessageBoxButton.OK, string.Empty, false);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption)
        {
            return ShowMessageBox(message, caption, MessageBoxButton.OK, string.Empty, false);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons)
        {
            return ShowMessageBox(message, caption, buttons, string.Empty, false);
        }

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, string moreInfoUrl, bool showLogoIcon)
        {
            var result = MessageBoxResult.None;
            Application.Current.Dispatcher.Invoke(() =>
            {
                Modal modal = null;
                var vm = new MessageDialogViewModel(message, caption, buttons, () => modal.Close(), moreInfoUrl, showLogoIcon);
                modal = new Modal { MessageDialog = { DataContext = vm }, Title = caption };
                modal.ShowDialog();
                result = vm.Result;
            });
            return result;
        }

        /// <summary>
        /// Shows a communication error; while the error window is open, later errors are added to
        /// it.
        /// </summary>
        public void ShowCommError(Exception ex)
        {
            Messagelogger.LogException(ex);
            var site = SymPROSiteManager.CurrentSite;
            var instrument = site != null ? site.GetDisplayName() : string.Empty;
            var connection = site != null ? site.GetDisplayConnectionType() : string.Empty;
            CommErrorDisplayViewModel vm;
            if (ex is SymComException symComException)
            {
                vm = new CommErrorDisplayViewModel(instrument, connection, symComException.ErrorText, ex.Message, symComException.Handle?.ToString() ?? string.Empty, symComException.Command);
            }
            else if (ex is GppiException gppiException)
            {
                vm = new CommErrorDisplayViewModel(instrument, connection, ex.Message, ex.InnerException?.Message ?? string.Empty, string.Empty, FlitCommands.GetName(gppiException.Command));
            }
            else
            {
                vm = new CommErrorDisplayViewModel(instrument, connection, ex.Message, ex.InnerException?.Message ?? string.Empty, string.Empty, string.Empty);
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_commErrorDisplay != null && _commErrorDisplay.IsVisible)
                {
                    _commErrorDisplay.NewError(vm);
                    return;
                }
                _commErrorDisplay = new CommErrorDisplay(vm);
                _commErrorDisplay.Show();
            });
        }

        /// <summary>
        /// Logs an error and shows what went wrong, its cause and what to do, with the exception
        /// as details.
        /// </summary>
        public void ShowError(Exception ex, string problem, string cause, string recommendedAction)
        {
            Messagelogger.LogException(ex);
            Application.Current.Dispatcher.Invoke(() =>
            {
                var modal = new Modal { ErrorDisplay = { DataContext = new ErrorDisplayViewModel(problem, cause, recommendedAction, ex?.ToString()) }, Title = problem };
                modal.ShowDialog();
            });
        }

        public void CloseModalDialog()
        {
            Modal?.Close();
            Modal = null;
        }

        public void ClosePinPrompt()
        {
            PinPromptModal?.Close();
            PinPromptModal = null;
        }

        public void CloseIPackStatus()
        {
            IPackStatusViewModel?.OnOkCommand();
        }

        public void CloseConnectionStatus()
        {
            _connectionStatusWindow?.Close();
            _connectionStatusWindow = null;
        }

        /// <summary>
        /// Opens the help page that the command parameter names, through the business layer.
        /// </summary>
        public static void OnHelpClickCommand(object parameter)
        {
            BusinessLayer.Context.RaiseHelpCommand(parameter);
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Shows a dialog as the current modal, which CloseModalDialog closes.
        /// </summary>
        internal void ShowModal(Modal modal)
        {
            Modal = modal;
            modal.ShowDialog();
        }

        public void ShowAboutWindow()
        {
            var vm = new AboutViewModel();
            ShowModal(new Modal { About = { DataContext = vm }, Title = vm.Title });
        }

        public void ShowAdvancedMode()
        {
            var vm = ViewModelLocator.AdvancedModeStatic;
            ShowModal(new Modal { AdvancedMode = { DataContext = vm }, Title = vm.Title });
        }

        public void ShowUpdatesWindow()
        {
            // The updates of this run, made on first use; the dialog queries them.
            App.SoftwareUpdates = App.SoftwareUpdates ?? new Belmeto.LoggerApp.SymPro.Models.VersionUpdates.Updates(AppCode.Utilities.GetApplicationRunningVersion());
            new Dialogs.Updates { DataContext = new UpdatesViewModel(), Owner = Application.Current.MainWindow }.ShowDialog();
        }

        public async Task ShowOptionsWindowAsync()
        {
            await CheckForAdvancedModeDelayAsync();
            // The dialog starts from the settings as they are; Options saves those the user changed.
            var vm = new OptionsViewModel
            {
                SiteFilePath = UserSettings.SiteFilePath.Value,
                ExportFilePath = UserSettings.ExportFilePath.Value,
                LogFilePath = UserSettings.LogFilePath.Value,
                RawDataPath = UserSettings.RawDataPath.Value,
                ReportFilePath = UserSettings.ReportFilePath.Value,
                FirmwareFilePath = UserSettings.FirmwareFilePath.Value,
                UtilitiesFilePath = UserSettings.UtilitiesFilePath.Value,
                Language = UserSettings.Language.Value
            };
            new Options { DataContext = vm, Owner = Application.Current.MainWindow }.ShowDialog();
        }

        public void ShowSampleConvertWindow(ICommand closeCommand)
        {
            var vm = new SampleConvertViewModel(closeCommand);
            ShowModal(new Modal { SampleConvert = { DataContext = vm }, Title = vm.Title });
        }

        public void ShowEncryptionWindow(ISymPROSite site)
        {
            var vm = new EncryptionSetEntryViewModel(site);
            ShowModal(new Modal { EncryptionSetEntry = { DataContext = vm }, Title = vm.Title });
        }

        public void ShowSelectBandWindow(SelectBandViewModel vm)
        {
            ShowModal(new Modal { SelectBand = { DataContext = vm }, Title = vm.Title });
        }

        public void ShowSelectCarrierWindow(SelectCarrierViewModel vm)
        {
            ShowModal(new Modal { SelectCarrier = { DataContext = vm }, Title = vm.Title });
        }

        public void ShowIPackCdmaProvision(ISymPROSite site)
        {
            var vm = new CDMAProvisionViewModel(site);
            ShowModal(new Modal { CDMAProvision = { DataContext = vm }, Title = vm.Title });
        }

        /// <summary>
        /// Asks which sections of the configuration are saved; the view model's ContinueSaving
        /// tells the caller whether to go on.
        /// </summary>
        public void ShowSelectSections(SaveSectionsViewModel vm)
        {
            ShowModal(new Modal { SaveSections = { DataContext = vm }, Title = vm.Title });
        }

        /// <summary>
        /// Starts a firmware upgrade of the current site's logger, or of its iPack.
        /// </summary>
        public void ShowFirmwareWindow(bool isIPack)
        {
            ShowFirmwareWindow(isIPack, new FirmwareUpgradingViewModel(SymPROSiteManager.CurrentSite, isIPack, new RelayCommand(CloseModalDialog)));
        }

        public void ShowFirmwareWindow(bool isIPack, FirmwareUpgradingViewModel vm)
        {
            ShowModal(new Modal { FirmwareUpgrading = { DataContext = vm }, Title = vm.Title });
        }

        public async Task DisplayIPackStatusAsync(ISymPROSite site)
        {
            CloseIPackStatus();
            IPackStatusViewModel = new IPackStatusViewModel(site);
            await IPackStatusViewModel.DisplayIPackStatusAsync();
        }

        /// <summary>
        /// Shows the connection status of a site; its statistics are read then every few seconds.
        /// </summary>
        public async Task ShowConnectionStatusAsync(ISymPROSite site)
        {
            CloseConnectionStatus();
            var vm = new ConnectionStatusViewModel(site);
            _connectionStatusWindow = new ConnectionStatus(site, vm);
            _connectionStatusWindow.Show();
            await vm.InitializeAsync();
        }

        /// <summary>
        /// Opens the remote connection settings of a site; without a site, of a new connection.
        /// </summary>
        public async Task RemoteSettingsAsync(ISymPROSite site = null)
        {
            await CheckForAdvancedModeDelayAsync();
            var vm = new RemoteSettingsViewModel(site);
            ShowModal(new Modal { RemoteSettings = { DataContext = vm }, Title = App.GetUIString("RemoteSettings") });
        }

        /// <summary>
        /// Connects to a remote site with the settings stored in its site file.
        /// </summary>
        public async Task RemoteConnectAsync(ISymPROSite site, bool connect)
        {
            await ConnectAsync(site, site.DataStore.Descriptor.RemoteSettings, connect);
        }

        /// <summary>
        /// Lets the user pick .rld files and imports them.
        /// </summary>
        public void ImportData(ICommand okCommand, bool closeOpenDialog = false)
        {
            if (closeOpenDialog)
            {
                okCommand?.Execute(null);
            }
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                InitialDirectory = UserSettings.RawDataPath.Value,
                Filter = $"{App.GetUIString("RLDFiles")}|{Resources.RawFileSearch}|{Resources.AllFiles}|{Resources.AllFilesExtension}",
                Multiselect = true
            };
            if (dialog.ShowDialog() == true)
            {
                // The import window's OK runs the caller's command, which closes it.
                var vm = new ImportDataViewModel(okCommand);
                ShowImportModal(vm, () => vm.StartImportAsync(dialog.FileNames));
            }
        }

        /// <summary>
        /// Imports .rld files in the import window.
        /// </summary>
        public void ShowImportDataWindow(string[] importFiles, string initialLogText = null, bool skipPromptForDatabaseCreation = false)
        {
            var vm = new ImportDataViewModel(SymPROSiteManager, null, initialLogText ?? string.Empty);
            ShowImportModal(vm, () => vm.StartImportAsync(importFiles, skipPromptForDatabaseCreation));
        }

        /// <summary>
        /// Downloads packages from the site's logger and imports them in the import window.
        /// </summary>
        public void ShowImportDataWindow(List<int> packageNumbersToDownload, List<int> packageNumbersToImport, ISymPROSiteManager siteManager, ISymPROSite site, string initialLogText = "")
        {
            var vm = new ImportDataViewModel(siteManager, site, initialLogText);
            ShowImportModal(vm, () => vm.StartImportAsync(packageNumbersToDownload, packageNumbersToImport));
        }

        private void ShowImportModal(ImportDataViewModel vm, Func<Task> start)
        {
            var modal = new Modal { ImportData = { DataContext = vm }, Title = vm.Title };
            modal.Loaded += async (s, e) => await start();
            IsShowingImportDialog = true;
            try
            {
                ShowModal(modal);
            }
            finally
            {
                IsShowingImportDialog = false;
            }
            // The sites the import wrote to reload their timelines (SiteViewModel.ReLoadTimelineAsync).
            foreach (var siteNumber in vm.SitesAffected)
            {
                Messenger.Default.Send(siteNumber, MessengerType.SiteReload);
            }
        }

        /// <summary>
        /// Asks for a database upgrade of the site files that need one.
        /// </summary>
        public async Task UpgradeDatabasesAsync(IEnumerable<string> files)
        {
            var versions = await SymPROSiteManager.CheckDatabaseVersionsAsync(Resources.DatabaseSearch, Resources.DatabaseExtension);
            var toUpgrade = (files ?? versions.Item1).Where(f => versions.Item1.Contains(f)).ToList();
            if (toUpgrade.Any() || versions.Item2.Any())
            {
                // The offer to upgrade the older files; without any, the warning about newer ones.
                var vm = toUpgrade.Any() ? new DatabaseUpgradeViewModel(toUpgrade) : new DatabaseUpgradeViewModel(versions.Item2, true);
                ShowModal(new Modal { DatabaseUpgrade = { DataContext = vm }, Title = vm.Title });
            }
        }

        /// <summary>
        /// Upgrades each site file, reporting progress to the database upgrade dialog.
        /// </summary>
        public async Task PerformDatabaseUpgradeAsync(IEnumerable<string> files, bool reloadSites)
        {
            foreach (var file in files)
            {
                RaiseDatabaseUpgradeEvent(Path.GetFileName(file), false);
                await SymPROSiteManager.UpgradeDatabaseAsync(file);
            }
            RaiseDatabaseUpgradeEvent(string.Empty, true);
            if (reloadSites)
            {
                await LoadSitesAsync(true);
            }
        }

        #endregion

        #region Sites

        /// <summary>
        /// Creates the site file of a connected site in the site folder.
        /// </summary>
        public async Task CreateSiteFileAsync(ISymPROSite site)
        {
            var path = UserSettings.FormatDBPath((int)site.CommonDescriptor.Identification.SiteNumber, Resources.DatabaseExtension);
            var created = await Task.Run(() => new DataStoreStorage().Create(path, site.ConnectedDevices.Logger.Descriptor, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            if (!created)
            {
                ShowMessageBox(string.Format(App.GetUIString("CannotWriteToSiteFile"), path));
                return;
            }
            // Its first serial number history entry ties it to the connected logger, as an import's new site is tied.
            (await SymPROSiteManager.AddDataStoreAsync(path)).DataStore.Add(new Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory { TimeStamp = DateTime.Now, SerialNumber = (int)site.ConnectedDevices.Logger.QueryEquipInfo().LoggerInfo.SerialNumber });
            App.AnalyticsMonitor.TrackFeature("Site.Create");
        }

        /// <summary>
        /// Deletes the site file of a site after the user agrees.
        /// </summary>
        public async Task DeleteSiteAsync(ISymPROSite site)
        {
            if (site == null || !site.HasDataStore())
            {
                return;
            }
            if (ShowMessageBox(string.Format(App.GetUIString("DeleteSitePrompt"), site.GetDisplayName()), App.GetUIString("DeleteSite"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            await SymPROSiteManager.RemoveDataStoreAsync(site.DataStore.Descriptor.SiteFileIdentifier);
            await LoadSitesAsync(false);
        }

        /// <summary>
        /// Exports the site's data with the chosen settings.
        /// </summary>
        public async Task ExportDataAsync(ISymPROSite symProSite, string exportFile, DateTime? exportStart, DateTime? exportStop, DataExportClass exportClass, bool applyFilters,
            ExportModeDetail exportMode, bool removeSecurity, bool silentMode, ExportConfiguration exportConfiguration, bool exportFileOverride = false)
        {
            await ExportAsyncWrapper(symProSite, exportStart, exportStop, exportClass, applyFilters, exportMode, exportConfiguration, exportFile, silentMode, exportFileOverride);
        }

        #endregion

        /// <summary>
        /// Reads an instrument configuration file into the current site's views, after the user
        /// picks it.
        /// </summary>
        public async Task LoadInstrumentConfigurationFileAsync()
        {
            var dialog = new CommonDialog
            {
                InitialDirectory = UserSettings.LastConfigFilePath.Value,
                DefaultExtension = Resources.IniSearch,
                Title = App.GetUIString("ReadInstrumentConfigFile")
            };
            dialog.Filter.Add(new FilterEntry(Resources.IniFiles, Resources.IniSearch));
            dialog.Filter.Add(new FilterEntry(Resources.AllFiles, Resources.AllFilesExtension));
            if (!dialog.ShowOpen())
            {
                return;
            }
            UserSettings.LastConfigFilePath.SetAndSave(Path.GetDirectoryName(dialog.FileName));
            try
            {
                // The pages the file fills are loaded first, as the newer version's
                // OpenInstrumentConfigFileAsync does, so opening them later does not replace what is read.
                var site = SiteViewModel.SymPROSite;
                if (site.HasLogger() && site.AuthenticationRequired())
                {
                    await AuthenticateLoggerAsync(site);
                    if (site.AuthenticationRequired())
                        return;
                }
                if (site.HasLogger() && !SiteViewModel.ChannelConfigDataSet)
                    await SiteViewModel.LoadSensorConfigAsync();
                if (site.HasLogger() && !SiteViewModel.LoggerControlDataSet)
                    await SiteViewModel.LoadLoggerAsync();
                if (site.HasLogger() && !SiteViewModel.IsCommunicationDataSetLoaded)
                    await SiteViewModel.LoadCommunicationSettingsAsync();
                if (site.HasIPack() && !SiteViewModel.IPackControlDataSet)
                    await SiteViewModel.LoadIPackAsync(false, true);
                await OpenInstrumentSettingsFile(dialog);
            }
            catch (Belmeto.LoggerApp.SymPro.Models.Ini.IniException ex)
            {
                new Dialog(new DialogViewModel(App.GetUIString("ImportComplete"), ex.ErrorMessage, ex.ErrorDetails)).ShowDialog();
            }
            catch (GppiException ex)
            {
                ShowCommError(ex);
            }
            catch (SymComException ex)
            {
                ShowCommError(ex);
            }
            catch (Exception ex)
            {
                ShowError(ex, string.Format(App.GetUIString("ErrorLoadingInstrumentConfig"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        public Task SaveInstrumentConfigurationFileAsync()
        {
            return SaveAsync();
        }
    
        private FileSystemWatcher siteFileWatcher;

        /// <summary>
        /// Watches the site-file folder for site files (DatabaseSearch) being created, deleted or
        /// renamed and raises DatabaseFileAddedOrRemoved for each, so the fleet map reloads. A
        /// missing folder leaves the monitor off.
        /// </summary>
        public void EnableDirectoryMonitor()
        {
            try
            {
                var folder = Belmeto.LoggerApp.SymPro.UserSettings.SiteFilePath.Value;
                if (!Directory.Exists(folder))
                    return;
                if (siteFileWatcher == null)
                {
                    siteFileWatcher = new FileSystemWatcher(folder, "*" + Resources.DatabaseSearch);
                    FileSystemEventHandler changed = (s, e) => RaiseDatabaseFileAddedOrRemovedEvent();
                    siteFileWatcher.Created += changed;
                    siteFileWatcher.Deleted += changed;
                    siteFileWatcher.Renamed += (s, e) => RaiseDatabaseFileAddedOrRemovedEvent();
                }
                siteFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning("The site-file folder cannot be watched: " + ex.Message);
            }
        }

        /// <summary>Stops the site-file folder monitor (while the program itself writes there).</summary>
        public void DisableDirectoryMonitor()
        {
            if (siteFileWatcher != null)
                siteFileWatcher.EnableRaisingEvents = false;
        }
}
}
