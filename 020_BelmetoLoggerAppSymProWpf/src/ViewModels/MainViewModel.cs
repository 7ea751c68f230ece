using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.LoggerApp.SymPro.Models.VersionUpdates;
using Belmeto.LoggerApp.SymPro.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.SymProCommon.Resources;
using Belmeto.SymProCommon;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.SymProCommon.Interfaces;
using APWindows = System.Windows;
using Belmeto.LoggerApp.SymPro;
using AdvancedMode = Belmeto.LoggerApp.SymPro.Wpf.Models.AdvancedMode;
using Updates = Belmeto.LoggerApp.SymPro.Models.VersionUpdates.Updates;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    /// <summary>
    /// ViewModel for the main screen.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Available metlink modes.
        /// </summary>
        internal enum MetlinkMode
        {
            /// <summary>
            /// The numeric values double as selector indexes through OnlineOfflineIndex, so
            /// reordering or renumbering these changes which choice is saved.
            /// </summary>
            Online = 0,
            Offline = 1
        }

        #region Private storage for commands
        private string _Title;
        private bool _connectedOrCached;
        private bool _IsConnected;
        private bool _IsShowingFleetView;
        private bool _IsShowingOfflineEditor;
        private bool _AdvancedMode;
        private RelayCommand _CancelCommand;
        private RelayCommand _ImportDataCommand;
        private RelayCommand _NewRemoteCommand;
        private RelayCommand _ExportSiteListCommand;
        private RelayCommand _OptionsMenuCommand;
        private RelayCommand _LoadInstrumentConfigurationFile;
        private RelayCommand _SaveInstrumentConfigurationFile;
        private RelayCommand _SaveAllCommand;
        private RelayCommand _DiscardAllCommand;
        private RelayCommand _SampleConvertCommand;
        private RelayCommand _ViewLoggerRecentEvents;
        private RelayCommand _MarkAllFilesSent;
        private bool _showMetlinkOnlineOfflineMode;
        private MetlinkMode _metlinkMode;
        private RelayCommand<string> _HideShowMapCommand;
        private RelayCommand _AdvancedModeCommand;
        private RelayCommand _AboutCommand;
        private RelayCommand _UpdatesCommand;
        private RelayCommand _SaveLogCommand;
        private RelayCommand _EditConfigFile;
        private RelayCommand _NewConfigFile;
        private RelayCommand _saveConfigFileCommand;
        #endregion

        /// <summary>
        /// Message Logger.
        /// </summary>
        protected readonly Belmeto.SymProCommon.Interfaces.IMessageLogger MessageLogger = new Diagnostics.MessageLogger(MessageLogMode.Slow);

       /// <summary>
       /// Constructor.
       /// </summary>
        public MainViewModel()
        {
            // NOTE This class is also used as the ViewModel for IParentChildHost so we need to register for messages the
            // host will send.
            MessengerInstance.Register<string>(this, MessengerType.Loading, HandleLoading);
            MessengerInstance.Register<Boolean>(this, MessengerType.LoadingComplete, HandleLoadingComplete);
            MessengerInstance.Register<Tuple<Belmeto.LoggerApp.SymPro.Interfaces.ISymPROSite,bool>>(this, MessengerType.SiteInfoChanged, HandleSiteInfoChanged);
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
            // The toggle is shown only while the offline advanced mode is selected;
            // HandleAdvancedModeChange keeps this in step later.
            ShowMetlinkOnlineOfflineMode = ViewModelLocator.AdvancedModeStatic.AdvancedModes.Any(x => x.Code == BELMETOAdvancedMode.BelmetoOffline);
            // The index is set from the saved setting, so the OnlineOfflineIndex setter sees a
            // matching value and neither saves nor shows the restart message. For example, a saved
            // true sets index 1 (Offline) with nothing written back.
            if (UserSettings.OfflineModeEnabled.Value)
            {
                OnlineOfflineIndex = 1;
            }
            else
            {
                OnlineOfflineIndex = 0;
            }
        }

        /// <summary>
        /// Get/Set Title.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Get/Set IsConnectedOrCached (a site with a logger is loaded)
        /// </summary>
        public Boolean IsConnectedOrCached
        {
            get { return _connectedOrCached; }
            set
            {
                if (_connectedOrCached != value)
                {
                    _connectedOrCached = value;
                    this.RaisePropertyChanged("IsConnectedOrCached");
                }
            }
        }

        /// <summary>
        /// Get/Set if connected.
        /// </summary>
        public Boolean IsConnected
        {
            get { return _IsConnected; }
            set
            {
                if (_IsConnected != value)
                {
                    _IsConnected = value;
                    this.RaisePropertyChanged("IsConnected");
                }

                // If the associated site is non-null, update it's IsConnected value.
                if (this.SiteVM != null)
                {
                    // SiteVM is fetched from the app context on each access, so the value goes to
                    // whichever site view model is current at the time of the set.
                    this.SiteVM.IsConnected = _IsConnected;
                }
            }
        }
        /// <summary>
        /// Get/Set IsShowingFleetView.
        /// </summary>
        public Boolean IsShowingFleetView
        {
            get { return _IsShowingFleetView; }
            set
            {
                _IsShowingFleetView = value;
                // Switching to the fleet view resets the title to the home screen title; switching
                // away leaves the title unchanged until SetTitle runs.
                if (_IsShowingFleetView)
                {
                    Title = App.GetUIString(ResourceLabelKeys.HomeScreenTitle);
                }

                this.RaisePropertyChanged("IsShowingFleetView");
            }
        }

        /// <summary>
        /// Event for navigating to offline editor.
        /// </summary>
        internal event EventHandler<NavigateToOfflineEditorEventArgs> NavigateToOfflineEditorEvent;

        /// <summary>
        /// Spot to store auto update notices in app lifetime.
        /// </summary>
        public Updates SoftwareUpdates
        {
            get
            {
                return App.SoftwareUpdates;
            }
            
            set
            {
                App.SoftwareUpdates = value;
                this.RaisePropertyChanged("SoftwareUpdates");
            }
        }

        /// <summary>
        /// Get/Set IsShowingOfflineEditor.
        /// </summary>
        public Boolean IsShowingOfflineEditor
        {
            get { return _IsShowingOfflineEditor; }
            set
            {
                _IsShowingOfflineEditor = value;

                this.RaisePropertyChanged("IsShowingOfflineEditor");
                // IsNotShowingOfflineEditor is computed from the same field, so bindings to it
                // must be notified here too or they would show a stale value.
                this.RaisePropertyChanged("IsNotShowingOfflineEditor");
            }
        }

        /// <summary>
        /// Is NOT showing offline editor.
        /// </summary>
        public Boolean IsNotShowingOfflineEditor
        {
            get
            {
                return !_IsShowingOfflineEditor;
            }
        }

        /// <summary>
        /// Get/Set AdvancedMode.
        /// </summary>
        public Boolean AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                _AdvancedMode = value;
                this.RaisePropertyChanged("AdvancedMode");
            }
        }

        #region ICommands and associated methods

        /// <summary>
        /// Cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(OnCancelCommand);
                }

                return _CancelCommand;
            }
        }

        /// <summary>
        /// Called when cancel command is issued.
        /// </summary>
        public void OnCancelCommand()
        {
            SymProAppContext.Instance.CloseModalDialog();
        }
        /// <summary>
        /// Inverted value of repository option OfflineModeEnabled (Show Connect options on main menu)
        /// </summary>
        public Boolean AllowInitMetlinkConnection
        {
            get
            {
                return !UserSettings.OfflineModeEnabled.Value;
            }
        }
        /// <summary>
        /// Import Data command
        /// </summary>
        public ICommand ImportDataCommand
        {
            get
            {
                if (_ImportDataCommand == null)
                {
                    _ImportDataCommand = new RelayCommand(OnImportData);
                }

                return _ImportDataCommand;
            }
        }

        /// <summary>
        /// Called when the Import Data command is issued.
        /// </summary>
        private void OnImportData()
        {
            SymProAppContext.Instance.ImportData(this.CancelCommand);
        }

        /// <summary>
        /// New Telemetry command.
        /// </summary>
        public ICommand NewRemoteCommand
        {
            get
            {
                if (_NewRemoteCommand == null)
                {
                    _NewRemoteCommand = new RelayCommand(async () =>
                    {
                        await SymProAppContext.Instance.RemoteSettingsAsync();
                    });
                }

                return _NewRemoteCommand;
            }
        }

        /// <summary>
        /// Export Site List Command for the main menu system.
        /// </summary>
        public ICommand ExportSiteListCommand
        {
            get
            {
                if (_ExportSiteListCommand == null)
                {
                    _ExportSiteListCommand = new RelayCommand(OnExportSiteList);
                }
                return _ExportSiteListCommand;
            }
        }


        /// <summary>
        /// Handles Export Site List Event for the main menu system.
        /// </summary>
        private void OnExportSiteList()
        {
            var fvm = SymProAppContext.Instance.GetFleetViewModel();
            fvm.ExportSiteList();
        }

        /// <summary>
        /// Config menu command.
        /// </summary>
        public ICommand OptionsMenuCommand
        {
            get
            {
                if (_OptionsMenuCommand == null)
                {
                    _OptionsMenuCommand = new RelayCommand(async () =>
                    {
                        await SymProAppContext.Instance.ShowOptionsWindowAsync();
                    });
                }

                return _OptionsMenuCommand;
            }
        }

        /// <summary>
        /// Get the SiteViewModel for this site.
        /// </summary>
        public SiteViewModel SiteVM
        {
            get
            {
                return SymProAppContext.Instance.GetSiteViewModel();
            }
        }

        /// <summary>
        /// Load Instrument Configuration File command.
        /// </summary>
        public ICommand LoadInstrumentConfigurationFile
        {
            get
            {
                if (_LoadInstrumentConfigurationFile == null)
                {
                    _LoadInstrumentConfigurationFile = new RelayCommand(async () =>
                    {
                        await SymProAppContext.Instance.LoadInstrumentConfigurationFileAsync();
                    });
                }

                return _LoadInstrumentConfigurationFile;
            }
        }

        /// <summary>
        /// Save Instrument Configuration File command.
        /// </summary>
        public ICommand SaveInstrumentConfigurationFile
        {
            get
            {
                if (_SaveInstrumentConfigurationFile == null)
                {
                    _SaveInstrumentConfigurationFile = new RelayCommand(async () =>
                    {
                        await OnSaveInstrumentConfigurationFileAsync();
                    });
                }

                return _SaveInstrumentConfigurationFile;
            }
        }

        /// <summary>
        /// Called when Save Instrument Configuration File command is issued.
        /// </summary>
        public async Task OnSaveInstrumentConfigurationFileAsync()
        {
            await SymProAppContext.Instance.SaveInstrumentConfigurationFileAsync();
        }

        /// <summary>
        /// Called when Save All command is issued.
        /// </summary>
        public ICommand SaveAllCommand
        {
            get
            {
                if (_SaveAllCommand == null)
                {
                    _SaveAllCommand = new RelayCommand(async () =>
                    {
                        // This calls the site view model without a null check, so it expects one
                        // to exist.
                        await SymProAppContext.Instance.GetSiteViewModel().OnSaveAllAsync();
                    });
                }

                return _SaveAllCommand;
            }
        }

        /// <summary>
        /// Discard All command.
        /// </summary>
        public ICommand DiscardAllCommand
        {
            get
            {
                if (_DiscardAllCommand == null)
                {
                    _DiscardAllCommand = new RelayCommand(OnDiscardAll);
                }

                return _DiscardAllCommand;
            }
        }

        /// <summary>
        /// Called when discard all is issued.
        /// </summary>
        private void OnDiscardAll()
        {
            SymProAppContext.Instance.GetSiteViewModel().OnDiscardAll();
        }

        /// <summary>
        /// Sample Convert command.
        /// </summary>
        public ICommand SampleConvertCommand
        {
            get
            {
                if (_SampleConvertCommand == null)
                {
                    _SampleConvertCommand = new RelayCommand(OnSampleConvert);
                }

                return _SampleConvertCommand;
            }
        }

        /// <summary>
        /// Called when Sample Convert command is issued.
        /// </summary>
        private void OnSampleConvert()
        {
            // The command does nothing when no site is loaded.
            if (SymProAppContext.Instance.SymPROSiteManager.CurrentSite == null) return;
            SymProAppContext.Instance.ShowSampleConvertWindow(this.CancelCommand);
        }

        /// <summary>
        /// View Logger Recent Events command.
        /// </summary>
        public ICommand ViewLoggerRecentEvents
        {
            get
            {
                if (_ViewLoggerRecentEvents == null)
                {
                    _ViewLoggerRecentEvents = new RelayCommand(async () =>
                    {
                        await ViewLoggerRecentEventsAsync();
                    });
                }
                return _ViewLoggerRecentEvents;
            }
        }

        /// <summary>
        /// This method is tied to the menu item on the main menu window.
        /// </summary>
        public async Task ViewLoggerRecentEventsAsync()
        {
            // The loading indicator is shown before the query. The query throws no read failure
            // (it answers the events read so far) and answers null once the logger's connection
            // is gone.
            HandleLoading(Strings.LoadFromLogger);
            App.AnalyticsMonitor.TrackFeature("Logger.ViewRecentEvents");

            // This assumes a current site with a connected logger; a null site or logger throws
            // here.
            SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.Descriptor.RecentEvents =
                await SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.QueryLoggerRecentEventsAsync(SymProAppContext.Instance.SymPROSiteManager.CurrentSite);

            HandleLoadingComplete(true);
            // The dialog opens only when the logger reports at least one event; an empty list or
            // none shows nothing.
            if (SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.Descriptor.RecentEvents?.Count > 0)
            {
                var sysEvents = new QVEvents(SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.Descriptor.RecentEvents, App.GetUIString(ResourceLabelKeys.RecentEvents));
                sysEvents.ShowDialog();
            }
        }

        /// <summary>
        /// Mark All Files Sent command.
        /// </summary>
        public ICommand MarkAllFilesSent
        {
            get
            {
                if (_MarkAllFilesSent == null)
                {
                    _MarkAllFilesSent = new RelayCommand(async () =>
                    {
                        await MarkAllFilesSentAsync();
                    });
                }
                return _MarkAllFilesSent;
            }
        }

        /// <summary>
        /// This method is tied to the menu item on the main menu window.
        /// </summary>
        public async Task MarkAllFilesSentAsync()
        {
             // Nothing happens, not even the loading indicator, unless the user answers Yes.
             if(SymProAppContext.Instance.ShowMessageBox(App.GetUIString(ResourceLabelKeys.MarkFilesSentMessage), App.GetUIString(ResourceLabelKeys.MarkAllFilesSent), System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
            {

                HandleLoading(App.GetUIString(ResourceLabelKeys.UpdatingLogger));

                // Authenticate if the logger is not already authenticated.
                if (!SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.Descriptor.Authenticated)
                {
                    await SymProAppContext.Instance.AuthenticateLoggerAsync(SymProAppContext.Instance.SymPROSiteManager.CurrentSite);
                    if (!SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.Descriptor.Authenticated)
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString(ResourceLabelKeys.ErrorSendingLoggerCommand) + "; " + App.GetUIString(ResourceLabelKeys.LockoutPinTooltip));
                    }
                }

                // Go ahead and issue the command if authenticated.
                if (SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.Descriptor.Authenticated)
                {
                    try
                    {
                        await SymProAppContext.Instance.SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.MarkAllFilesSentAsync();

                        // Remove the pack status
                        SiteViewModel siteVM = SymProAppContext.Instance.GetSiteViewModel();
                        if (siteVM != null && siteVM.DeviceViewModel != null)
                        {
                            siteVM.DeviceViewModel.PackageStatus = null;
                        }

                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString(ResourceLabelKeys.MarkAllFilesSentCompleted));
                        App.AnalyticsMonitor.TrackFeature("Logger.MarkAllFilesSent");
                    }
                    catch (GppiException ex)
                    {
                        SymProAppContext.Instance.ShowCommError(ex);
                    }
                    catch (Exception ex)
                    {
                        SymProAppContext.Instance.ShowError(ex,
                                                            string.Format(App.GetUIString(ResourceLabelKeys.ErrorMarkingFiles), ex.Message),
                                                            App.GetUIString(ResourceLabelKeys.ErrorCauseUnknown),
                                                            App.GetUIString(ResourceLabelKeys.ErrorSeeDetailsAndLog));
                    }
                }

                HandleLoadingComplete(true);
            }
        }

        /// <summary>
        /// Handle a change in the advanced modes list.
        /// </summary>
        /// <param name="modes"></param>
        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            // AdvancedMode follows only the beta mode code in the list it receives.
            this.AdvancedMode = modes.Any(x => x.Code == BELMETOAdvancedMode.nrgbeta);

            // Do we display the Comm Logger command?
            Belmeto.Logger.Communication.SymphoniePro.CommandExecuteLog.LoggingEnabled = ViewModelLocator.AdvancedModeStatic.IsModeSelected(BELMETOAdvancedMode.nrglogcommtiming);

            // This is the same rule the constructor applies, re-evaluated whenever the list
            // changes.
            ShowMetlinkOnlineOfflineMode = modes.Any(x => x.Code == BELMETOAdvancedMode.BelmetoOffline);
        }

        public bool ShowMetlinkOnlineOfflineMode
        {
            get { return _showMetlinkOnlineOfflineMode; }
            set
            {
                _showMetlinkOnlineOfflineMode = value;
                this.RaisePropertyChanged("ShowMetlinkOnlineOfflineMode");
            }
        }

        public int OnlineOfflineIndex
        {
            // The index is the enum's numeric value, which is why Online must stay 0 and Offline 1
            // to match the two positions in the bound selector.
            get { return (int)_metlinkMode; }
            set
            {
                if ((int)_metlinkMode != value)
                {
                    // Any int is cast without a range check; only 0 (Online) and 1 (Offline) match
                    // the branch below, so other values change the index but never the saved
                    // setting.
                    _metlinkMode = (MetlinkMode)value;
                    // The setting is written only when the new index differs from what is stored.
                    // When the constructor syncs the index to the saved value, the condition is
                    // false, so nothing is saved and no message box appears.
                    if ((value == (int)MetlinkMode.Offline && !UserSettings.OfflineModeEnabled.Value) || (value == (int)MetlinkMode.Online && UserSettings.OfflineModeEnabled.Value))
                    {
                        // The saved setting only takes effect after a restart, so the running
                        // session keeps its current connection mode until then.
                        UserSettings.OfflineModeEnabled.SetAndSave(_metlinkMode == MetlinkMode.Offline);
                        SymProAppContext.Instance.ShowMessageBox("You will have to restart application for change to take affect.", "Successfully Changed Metlink Mode");
                    }

                    this.RaisePropertyChanged("OnlineOfflineIndex");
                }
            }
        }

        /// <summary>
        /// Hide/Show Map command.
        /// </summary>
        public ICommand HideShowMapCommand
        {
            get
            {
                if (_HideShowMapCommand == null)
                {
                    _HideShowMapCommand = new RelayCommand<string>(OnHideShowMap);
                }

                return _HideShowMapCommand;
            }
        }
        
        /// <summary>
        /// Called when Hide/Show Map command is issued.
        /// </summary>
        /// <param name="hideshow"> hideshow = "h" hide map : "s" show map </param>
        private void OnHideShowMap(string hideshow)
        {
            SymProAppContext.Instance.HideShowMap(hideshow);
        }


        /// <summary>
        /// Advanced Mode command.
        /// </summary>
        public ICommand AdvancedModeCommand
        {
            get
            {
                if (_AdvancedModeCommand == null)
                {
                    _AdvancedModeCommand = new RelayCommand(OnAdvancedMode);
                }

                return _AdvancedModeCommand;
            }
        }

        /// <summary>
        /// Called when AdvancedMode command is issued.
        /// </summary>
        public void OnAdvancedMode()
        {
            SymProAppContext.Instance.ShowAdvancedMode();
        }

        /// <summary>
        /// About command.
        /// </summary>
        public ICommand AboutCommand
        {
            get
            {
                if (_AboutCommand == null)
                {
                    _AboutCommand = new RelayCommand(About);
                }

                return _AboutCommand;
            }
        }

        /// <summary>
        /// Called when About command is issued.
        /// </summary>
        public void About()
        {
            SymProAppContext.Instance.ShowAboutWindow();
        }

        /// <summary>
        /// Updates command.
        /// </summary>
        public ICommand UpdatesCommand
        {
            get
            {
                if (_UpdatesCommand == null)
                {
                    _UpdatesCommand = new RelayCommand(Updates);
                }

                return _UpdatesCommand;
            }
        }

        /// <summary>
        /// Called when Updates command is issued.
        /// </summary>
        public void Updates()
        {
            SymProAppContext.Instance.ShowUpdatesWindow();
        }

        /// <summary>
        /// Save communication log command.
        /// </summary>
        public ICommand SaveLogCommand
        {
            get
            {
                if (_SaveLogCommand == null)
                {
                    _SaveLogCommand = new RelayCommand(OnSaveLog);
                }

                return _SaveLogCommand;
            }
        }

        /// <summary>
        /// Called on Save Log.
        /// </summary>
        private void OnSaveLog()
        {
            App.AnalyticsMonitor.TrackFeature("Home.Menu.SaveCommunicationLog");
            SymProAppContext.Instance.SaveGZCommLog();
        }

        /// <summary>
        /// Edit config file command.
        /// </summary>
        public ICommand EditConfigFileCommand
        {
            get
            {
                return _EditConfigFile ?? (_EditConfigFile = new RelayCommand(OnEditConfigFile));
            }
        }

        /// <summary>
        /// Handle displaying config file editor.
        /// </summary>
        private void OnEditConfigFile()
        {
            ShowOfflineLGREditor(false);
        }

        /// <summary>
        /// New Config Command.
        /// </summary>
        public ICommand NewConfigFileCommand
        {
            get
            {
                return _NewConfigFile ?? (_NewConfigFile = new RelayCommand(OnNewConfigFile));
            }
        }

        /// <summary>
        /// Handle displaying config file editor.
        /// </summary>
        private void OnNewConfigFile()
        {
            ShowOfflineLGREditor(true);
        }

        /// <summary>
        /// Show the offline config file editor, asking for the file to open when not new.
        /// </summary>
        /// <param name="isNewFile"></param>
        private void ShowOfflineLGREditor(bool isNewFile)
        {
            string selectedFile = string.Empty;
            // A new file skips the open dialog and is raised with an empty file name; an existing
            // file needs a chosen path.
            if (!isNewFile)
            {
                string initialDirectory = UserSettings.LastConfigFilePath.Value;
                var dialog = new CommonDialog()
                             {
                                 InitialDirectory = initialDirectory,
                                 DefaultExtension = Resources.IniSearch,
                                 Title = App.GetUIString(ResourceLabelKeys.MainMenuCmdOpenLGRFile)
                             };
                dialog.Filter.Add(new FilterEntry(Resources.IniFiles, Resources.IniSearch));
                dialog.Filter.Add(new FilterEntry(Resources.AllFiles, Resources.AllFilesExtension));

                if (dialog.ShowOpen()) {
                    selectedFile = dialog.FileName;
                } else {
                    // A cancelled dialog returns without raising the event, so the editor is never
                    // opened with an empty path for an existing file.
                    return;
                }
            }
            // The null-conditional call makes navigation a no-op when nothing has subscribed.
            NavigateToOfflineEditorEvent?.Invoke(this, new NavigateToOfflineEditorEventArgs(isNewFile, selectedFile));
        }

        /// <summary>
        /// Save config file command.
        /// </summary>
        public ICommand SaveConfigFileCommand
        {
            get
            {
                return _saveConfigFileCommand ?? (_saveConfigFileCommand = new RelayCommand(OnSaveConfigFile));
            }
        }

        /// <summary>
        /// Handle saving the config file.
        /// </summary>
        private void OnSaveConfigFile()
        {
            SymProAppContext.Instance.GetOfflineEditorViewModel().OnSaveAll();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles event.
        /// </summary>
        /// <param name="str"></param>
        private void HandleLoading(string str)
        {
            OnLoading(str);
        }

        /// <summary>
        /// Handles event.
        /// </summary>
        /// <param name="isComplete"></param>
        private void HandleLoadingComplete(Boolean isComplete)
        {
            // A false value leaves the loading state in place; only true ends it.
            if (isComplete)
                OnLoadingComplete();
        }

        /// <summary>
        /// Handle change to site and whether the displayed view is the FleetView.
        /// </summary>
        /// <param name="args"></param>
        internal void HandleSiteInfoChanged(Tuple<Belmeto.LoggerApp.SymPro.Interfaces.ISymPROSite, bool> args)
        {
            var site = args.Item1;
            var isLoadingFleetView = args.Item2;

            SetTitle(site, isLoadingFleetView, string.Empty);
        }


        /// <summary>
        /// Set the Title value based on information about the currently displayed site.
        /// </summary>
        /// <param name="site"></param>
        /// <param name="isLoadingFleetView"></param>
        public void SetTitle(Interfaces.ISymPROSite site, bool isLoadingFleetView, string siteSectionName)
        {
            // An empty section name always gives the home title, so HandleSiteInfoChanged, which
            // passes string.Empty, sets the home title whatever the site is.
            if (isLoadingFleetView || siteSectionName == string.Empty)
            {
                Title = App.GetUIString(ResourceLabelKeys.HomeScreenTitle);
            }
            else
            {
                // site must be non-null here, since only the fleet-view flag and an empty section
                // name avoid dereferencing it. For example, a site shown as "Tower 3" with section
                // "Sensors" gives "Tower 3 - Sensors".
                Title = string.Format("{0} - {1}", site.GetDisplayName(), siteSectionName);
                
            }
        }

        #endregion

        #region Event Args classes

        /// <summary>
        /// Event for going to OfflineEditor.
        /// </summary>
        internal class NavigateToOfflineEditorEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="isNew"></param>
            /// <param name="fileName"></param>
            public NavigateToOfflineEditorEventArgs(bool isNew, string fileName)
            {
                IsNew = isNew;
                FileName = fileName;
            }

            /// <summary>
            /// Get if new file or existing.
            /// </summary>
            public bool IsNew { get; private set; }

            /// <summary>
            /// Get the filename when not new.
            /// </summary>
            public string FileName { get; private set; }
        }

        #endregion
    }
}
