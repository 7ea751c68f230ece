/*
 * Drives one site screen by switching between named pages (SiteGeneral, Timeline, Automation,
 * Reports, Logger, SensorConfig, CommunicationSettings, IPack) and loading each page's child view
 * model on first use. InitializeSiteViewModelAsync binds a site, builds fresh device and
 * communication view models and picks the first page. LoadControlAsync then does the work for
 * every page change: it checks for a data store, guards against re-entry, authenticates, loads
 * data once per page flag and sets the window title. Connection events from the site's connected
 * devices feed IsConnected and IsCached, which are copied into the child view models. Messenger
 * registrations made in the constructor must be removed in Uninitialize.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.Logger.Communication.SymphoniePro;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    public class SiteViewModel : BaseSiteViewModel
    {
        #region Fields
        /// <summary>
        /// These start as parameterless instances so that page bindings and the
        /// IsConnected/IsCached setters have an object to write to before a site is bound.
        /// </summary>
        private Device.LoggerViewModel _LoggerViewModel = new Device.LoggerViewModel();
        private IPackViewModel _IPackViewModel = new IPackViewModel();
        private SensorConfigurationViewModel _SensorViewModel = new SensorConfigurationViewModel();

        protected readonly IMessageLogger MessageLogger = new MessageLogger(MessageLogMode.TestRun);
        /// <summary>
        /// The first change of LoadedControl overwrites this with the empty _Loadedcontrol, so
        /// CheckiPack never sees this initial value as a page being left.
        /// </summary>
        private string _PreviousControl = "SiteGeneral";
        /// <summary>
        /// Starts empty rather than null because the LoadedControl setter calls Equals on it.
        /// </summary>
        private string _Loadedcontrol = string.Empty;
        /// <summary>
        /// The page most recently asked for. After each await, LoadControlAsync compares against it
        /// so that an older, slower request neither switches the page back nor sets the title.
        /// </summary>
        private string _LastRequestedControl = string.Empty;
        private bool _isConnected;
        private bool _isCached;
        /// <summary>
        /// Stopped whenever the CommunicationSettings or IPack page loads.
        /// </summary>
        readonly Timer _TurnOffIpackTimer = new Timer();
        /// <summary>
        /// Set by the global loading messages that this instance receives through its own messenger
        /// registrations.
        /// </summary>
        private bool _IsAppShowingBusy;
        #endregion

        #region Constructor

        /// <summary>
        /// Each registration here has a matching Unregister in Uninitialize with the same type
        /// argument, token and handler. Both lists must be kept in step, or a discarded instance
        /// keeps receiving messages.
        /// </summary>
        public SiteViewModel()
        {
            IsSiteViewMode = true;

            MessengerInstance.Register<bool>(this, MessengerType.SiteInfoOrLocationChanged, UpdateSiteInfoOrLocationChanged);
            MessengerInstance.Register<uint>(this, MessengerType.SiteReload, ReLoadTimelineAsync);
            // register application wide global events
            MessengerInstance.Register<string>(this, MessengerType.ShowGlobalLoading, GlobalLoadingMessageHandler);
            MessengerInstance.Register<bool>(this, MessengerType.HideGlobalLoading, GlobalLoadingCompleteMessageHandler);
        }

        /// <summary>
        /// Runs the base cleanup first and then removes the four messenger registrations made in
        /// the constructor.
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            MessengerInstance.Unregister<bool>(this, MessengerType.SiteInfoOrLocationChanged, UpdateSiteInfoOrLocationChanged);
            MessengerInstance.Unregister<uint>(this, MessengerType.SiteReload, ReLoadTimelineAsync);
            // unregister application wide global events
            MessengerInstance.Unregister<string>(this, MessengerType.ShowGlobalLoading, GlobalLoadingMessageHandler);
            MessengerInstance.Unregister<bool>(this, MessengerType.HideGlobalLoading, GlobalLoadingCompleteMessageHandler);
        }
        
        /// <summary>
        /// Order matters here. Assigning SymPROSite rewires the connected-device handlers.
        /// Assigning the new DeviceViewModel and CommunicationSettingsVM uninitializes the old ones
        /// and hands the new ones to LoggerViewModel. Only after that is the first page chosen, so
        /// LoadControlAsync works on the new objects.
        /// </summary>
        public async Task InitializeSiteViewModelAsync(ISymPROSite site, bool forceSiteGeneral = false)
        {
            Initialize();
            SymPROSite = site;
            DeviceViewModel = new DeviceViewModel(site);
            CommunicationSettingsVM = new CommunicationSettingsViewModel(site);
            SiteInstrumentChanged = false;

            // While a firmware disconnect is expected, the Logger page is shown only if the
            // connection is still Active. Any other status, or a null ConnectedDevices, gives
            // SiteGeneral.
            if (SymProAppContext.Instance.BusinessContext.ExpectingFirmwareDisconnect)
            {
                await LoadControlAsync(SymPROSite.ConnectedDevices != null &&
                                       SymPROSite.ConnectedDevices.ConnectionStatus == ConnectionStatus.Active
                    ? "Logger"
                    : "SiteGeneral");
            }
            else if (site.ConnectedDevices.HasLogger() && !site.AuthenticationRequired() && !forceSiteGeneral)
            {
                await LoadControlAsync("Logger");
            }
            else
            {
                // Fallback: a site with a data store opens on SiteGeneral, and one without opens
                // on Logger. LoadControlAsync would block the data-store pages for such a site
                // anyway.
                await LoadControlAsync(SymPROSite.HasDataStore()
                    ? "SiteGeneral"
                    : "Logger");
            }

            // The handler is called once straight away with the logger's current state so that the
            // child view models start in sync rather than waiting for the first event.
            site.CachedConnectionChanged += SiteOnCachedConnectionChanged;
            SiteOnCachedConnectionChanged(site.ConnectedDevices.Logger.IsConnected, site.ConnectedDevices.Logger.IsCached);
        }

        /// <summary>
        /// Copies both flags into the three child view models without touching this view model's
        /// own IsConnected or IsCached, unlike ConnectedDevices_OnCachedConnectionChanged, which
        /// sets them.
        /// </summary>
        private void SiteOnCachedConnectionChanged(bool loggerConnected, bool cachedAvailable)
        {
            CommunicationSettingsVM.IsConnected = loggerConnected;
            CommunicationSettingsVM.IsCached = cachedAvailable;
            DeviceViewModel.RaisePropertyChanged(nameof(DeviceViewModel.Logger));
            DeviceViewModel.IsConnected = loggerConnected;
            DeviceViewModel.IsCached = cachedAvailable;
            SensorViewModel.IsConnected = loggerConnected;
            SensorViewModel.IsCached = cachedAvailable;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter forwards the value to all three child view models. IsConnectedOrCached is
        /// computed, so its change has to be raised here by hand.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                _isConnected = value;
                CommunicationSettingsVM.IsConnected = _isConnected;
                DeviceViewModel.IsConnected = _isConnected;
                SensorViewModel.IsConnected = _isConnected;
                // A live connection clears the cached flag. For example, connected=true while
                // cached=true leaves IsCached false and IsConnectedOrCached still true.
                if (_isConnected)
                    IsCached = false;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(IsConnectedOrCached));
                DeviceViewModel.RaisePropertyChanged(nameof(DeviceViewModel.Logger));
            }
        }

        /// <summary>
        /// Unlike IsConnected, this setter does not check the other flag, so setting it to true
        /// while connected leaves both true. ConnectedDevices_OnCachedConnectionChanged avoids that
        /// by passing !connected &amp; cached.
        /// </summary>
        public bool IsCached
        {
            get => _isCached;
            set
            {
                _isCached = value;
                CommunicationSettingsVM.IsCached = _isCached;
                DeviceViewModel.IsCached = _isCached;
                SensorViewModel.IsCached = _isCached;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(IsConnectedOrCached));
                CommunicationSettingsVM.IsCached = _isCached;
                DeviceViewModel.RaisePropertyChanged(nameof(DeviceViewModel.Logger));
            }
        }

        /// <summary>
        /// Has no backing field, so both the IsConnected and IsCached setters raise its change
        /// notification.
        /// </summary>
        public bool IsConnectedOrCached => IsConnected || IsCached;

        public string PreviousControl
        {
            get => _PreviousControl;
            set
            {
                _PreviousControl = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The payload is ignored; any HideGlobalLoading message clears the busy state.
        /// </summary>
        private void GlobalLoadingCompleteMessageHandler(bool obj)
        {
            IsAppShowingBusy = false;
        }

        /// <summary>
        /// The message text is ignored here; only the fact that a global loading message was sent
        /// matters.
        /// </summary>
        private void GlobalLoadingMessageHandler(string s)
        {
            IsAppShowingBusy = true;
        }

        /// <summary>
        /// Also raises LoadingControl and LoadingControlOrIsBusy, because both getters read this
        /// value.
        /// </summary>
        public bool IsAppShowingBusy
        {
            get => _IsAppShowingBusy;
            set
            {
                _IsAppShowingBusy = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(LoadingControl));
                RaisePropertyChanged(nameof(LoadingControlOrIsBusy));
            }
        }

        private bool _LoadingControl;
        /// <summary>
        /// Reads false while the global busy indicator is shown, even if a page load is running.
        /// For example, _LoadingControl=true with busy=true gives LoadingControl false but
        /// LoadingControlOrIsBusy true.
        /// </summary>
        public bool LoadingControl
        {
            get => _LoadingControl && !IsAppShowingBusy;
            set
            {
                _LoadingControl = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(LoadingControlOrIsBusy));
            }
        }

        /// <summary>
        /// Uses the raw fields, so it is true if either a page load or the global indicator is
        /// active.
        /// </summary>
        public bool LoadingControlOrIsBusy => _LoadingControl || _IsAppShowingBusy;

        /// <summary>
        /// Assigning the current value does nothing, so PreviousControl and CheckiPack react only
        /// to a real page change.
        /// </summary>
        public override string LoadedControl
        {
            get => _Loadedcontrol;
            set
            {
                if (_Loadedcontrol.Equals(value))
                    return;
                // The page being left is recorded before the new value is stored, so that
                // CheckiPack can compare the page left with the page entered.
                PreviousControl = _Loadedcontrol;
                _Loadedcontrol = value;
                CheckiPack();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Detaches the device handlers from the old site and attaches them to the new one. The -=
        /// before each += keeps a single subscription when the same site is assigned again, as
        /// NavigateOnConnectionChangeAsync does twice.
        /// </summary>
        public override ISymPROSite SymPROSite
        {
            get
            {
                return base.SymPROSite;

            }
            set
            {
                if (base.SymPROSite != null && base.SymPROSite.ConnectedDevices != null)
                {
                    base.SymPROSite.ConnectedDevices.IPackConnectionChanged -= ConnectedDevices_IPackConnectionChangedAsync;
                    base.SymPROSite.ConnectedDevices.CachedConnectionChanged -= ConnectedDevices_OnCachedConnectionChanged;
                }

                base.SymPROSite = value;

                if (base.SymPROSite.ConnectedDevices != null)
                {
                    base.SymPROSite.ConnectedDevices.IPackConnectionChanged -= ConnectedDevices_IPackConnectionChangedAsync;
                    base.SymPROSite.ConnectedDevices.IPackConnectionChanged += ConnectedDevices_IPackConnectionChangedAsync;
                    base.SymPROSite.ConnectedDevices.CachedConnectionChanged -= ConnectedDevices_OnCachedConnectionChanged;
                    base.SymPROSite.ConnectedDevices.CachedConnectionChanged += ConnectedDevices_OnCachedConnectionChanged;
                }
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Cached counts only when the logger is not connected. For example, (true, true) gives
        /// IsConnected=true and IsCached=false, while (false, true) gives IsConnected=false and
        /// IsCached=true.
        /// </summary>
        private void ConnectedDevices_OnCachedConnectionChanged(bool loggerConnected, bool cachedAvailable)
        {
            IsConnected = loggerConnected;
            IsCached = !loggerConnected & cachedAvailable;
        }

        private CommunicationSettingsViewModel _CommunicationSettingsVM;
        public CommunicationSettingsViewModel CommunicationSettingsVM
        {
            // Created lazily so bindings and the connection setters never see null before a site
            // is bound.
            get => _CommunicationSettingsVM ?? (_CommunicationSettingsVM = new CommunicationSettingsViewModel());
            set
            {
                // Replacing the view model uninitializes the old one and passes the new one to
                // LoggerViewModel. That is why a LoggerViewModel change is also raised.
                if (_CommunicationSettingsVM != value)
                {
                    _CommunicationSettingsVM?.Uninitialize();
                    _CommunicationSettingsVM = value;
                    LoggerViewModel.CommunicationSettingsVM = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(LoggerViewModel));
                }
            }
        }

        private DeviceViewModel _DeviceViewModel;
        public DeviceViewModel DeviceViewModel
        {
            // Same lazy creation and replacement rules as CommunicationSettingsVM: the old
            // instance is uninitialized and LoggerViewModel receives the new one.
            get => _DeviceViewModel ?? (_DeviceViewModel = new DeviceViewModel());
            set
            {
                if (_DeviceViewModel != value)
                {
                    _DeviceViewModel?.Uninitialize();
                    _DeviceViewModel = value;
                    LoggerViewModel.DeviceViewModel = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(LoggerViewModel));
                }
            }
        }

        public LoggerViewModel LoggerViewModel
        {
            get => _LoggerViewModel;
            set
            {
                _LoggerViewModel = value;
                RaisePropertyChanged();
            }
        }

        public IPackViewModel IPackViewModel
        {
            get => _IPackViewModel;
            set
            {
                _IPackViewModel = value;
                RaisePropertyChanged();
            }
        }

        private SiteTimelineViewModel _TimelineViewModel;
        /// <summary>
        /// Null means the timeline must be rebuilt the next time it is shown. ReLoadTimelineAsync
        /// clears it, and LoadTimelineTabAsync creates it.
        /// </summary>
        public SiteTimelineViewModel TimelineViewModel
        {
            get => _TimelineViewModel;
            set
            {
                _TimelineViewModel = value;
                RaisePropertyChanged();
            }
        }
        
        private SiteAutomationViewModel _AutomationViewModel;
        public SiteAutomationViewModel AutomationViewModel
        {
            get => _AutomationViewModel;
            set
            {
                _AutomationViewModel = value;
                RaisePropertyChanged();
            }
        }
        private ReportsViewModel _ReportsViewModel;
        public ReportsViewModel ReportsViewModel
        {
            get => _ReportsViewModel;
            set
            {
                _ReportsViewModel = value;
                RaisePropertyChanged();
            }
        }


        private SiteGeneralViewModel _GeneralViewModel;
        /// <summary>
        /// Created by LoadControlAsync on the first visit to SiteGeneral and then reused.
        /// UpdateSiteInfoOrLocationChanged reads it, so it depends on that visit having happened.
        /// </summary>
        public SiteGeneralViewModel GeneralViewModel
        {
            get => _GeneralViewModel;
            set
            {
                _GeneralViewModel = value;
                RaisePropertyChanged();
            }
        }

        public SensorConfigurationViewModel SensorViewModel
        {
            get => _SensorViewModel;
            set
            {
                _SensorViewModel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each flag records that a page's data is already loaded, so LoadControlAsync skips
        /// reloading it. NavigateOnConnectionChangeAsync clears the first three when the logger is
        /// lost.
        /// </summary>
        public bool LoggerControlDataSet { get; set; }
        public bool ChannelConfigDataSet { get; set; }
        public bool IPackControlDataSet { get; set; }
        public bool IsCommunicationDataSetLoaded { get; set; }

        private RelayCommand<string> _Loadcontrolcommand;
        public ICommand LoadControlCommand
        {
            get
            {
                // The command parameter is the page name passed to LoadControlAsync.
                return _Loadcontrolcommand ?? (_Loadcontrolcommand = new RelayCommand<string>(async arg => await LoadControlAsync(arg)));
            }

        }
        #endregion

        #region Methods
        /// <summary>
        /// Per-page re-entry guards. Each is set while its page's data loads and is cleared again
        /// in the finally block of LoadControlAsync.
        /// </summary>
        bool _LoadingLogger;
        bool _LoadingCommSettings;
        bool _LoadingChannels;
        bool _LoadingIPack;
        /// <summary>
        /// A page change runs in this order: data-store check, live data off, re-entry guard, show
        /// the page with a spinner, load the page's data, then set the title from the latest
        /// request. Exceptions are reported and not rethrown, and calls can overlap across awaits,
        /// which _LastRequestedControl is there to handle.
        /// </summary>
        protected override async Task LoadControlAsync(string controlName)
        {
            //  if site has a data store (old now cloud,legacy only) try and create
            if (!SymPROSite.HasDataStore())
            {
                // Data-store pages on a site without a data store first prompt to create one. If
                // the site still has none afterwards, for example because the user declined, the
                // method returns and the current page stays.
                if (controlName == "SiteGeneral" ||
                    controlName == "Timeline" ||
                    controlName == "Automation" ||
                    controlName == "Reports")
                {
                    // create site in data store if it does not exist (old now cloud,legacy only)
                    await SymProAppContext.Instance.CreateSitePromptAsync(SymPROSite);

                    if (!SymPROSite.HasDataStore())
                        return;
                }
            }

            StringBuilder str = new StringBuilder();
            str.Append("LoadControl Timing");
            str.AppendLine("\tLoadControl Timing");
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // Live data is turned off for every request, including one that the guard below turns
            // away.
            SymPROSite.DisableLiveData();
            // A repeat request for a device page whose data is still loading returns at once. The
            // guard flags are set only after authentication, so they cover the loading phase.
            switch (controlName)
            {
                case "SensorConfig":
                    if (_LoadingChannels)
                        return;
                    break;
                case "CommunicationSettings":
                    if (_LoadingCommSettings)
                        return;
                    break;
                case "Logger":
                    if (_LoadingLogger)
                        return;
                    break;
                case "IPack":
                    if (_LoadingIPack)
                        return;
                    break;
            }
            // The page switches before its data loads, so it appears with the loading indicator
            // already showing.
            LoadingControl = true;
            LoadedControl = controlName;
            _LastRequestedControl = controlName;
            str.AppendLine("\tUpdate UI (" + stopWatch.ElapsedMilliseconds + "ms)");
            
            try
            {
                if (SymPROSite.HasDataStore() &&
                    (controlName == "SiteGeneral" ||
                     controlName == "Timeline" ||
                     controlName == "Automation" ||
                     controlName == "Reports"))
                {
                    // A site whose data-store file is missing shows an error and goes home instead
                    // of opening the page.
                    if (!SymPROSite.HasDataStoreFile())
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SiteFileNotFound"),
                            App.GetUIString("SiteFileAccessError"), MessageBoxButton.OK);
                        OnGoHome();
                        return;
                    }

                    LoadedControl = controlName;

                    if (controlName == "Timeline")
                    {
                        // The timeline is reloaded on every visit, while General, Automation and
                        // Reports view models are built once and reused.
                        await LoadTimelineTabAsync();
                    }
                    else if (controlName == "SiteGeneral")
                    {
                        if (GeneralViewModel == null && SymPROSite != null)
                            GeneralViewModel = new SiteGeneralViewModel(SymPROSite);
                    }
                    else if (controlName == "Automation")
                    {
                        if (AutomationViewModel == null && SymPROSite != null)
                        {
                            AutomationViewModel = new SiteAutomationViewModel(SymPROSite);
                        }
                        App.AnalyticsMonitor.TrackFeature("Site.AutomationSettings");
                    }
                    else if (controlName == "Reports")
                    {
                        if (ReportsViewModel == null && SymPROSite != null)
                        {
                            ReportsViewModel = new ReportsViewModel(SymPROSite);
                            RaisePropertyChanged(nameof(ReportsViewModel));
                        }
                        App.AnalyticsMonitor.TrackFeature("Site.Reports");
                    }
                }
                switch (controlName)
                {
                    case "Logger":
                    case "SensorConfig":
                    case "CommunicationSettings":
                        // If authentication fails, the method falls back to SiteGeneral when there
                        // is a data store. Otherwise it reloads the site list and raises
                        // Disconnected. Those early returns skip the title and loading-flag code
                        // at the end of this call.
                        if (SymPROSite.AuthenticationRequired())
                        {
                            // try and authenticate
                            await SymProAppContext.Instance.AuthenticateLoggerAsync(SymPROSite);

                            // if authentication succeeded
                            if (!SymPROSite.AuthenticationRequired() && SymPROSite.IsConnected)
                            {
                                if (SymPROSite.HasLogger())
                                    await SymPROSite.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();
                            }
                            // if authentication failed to go back to summary page
                            else if (SymPROSite.HasDataStore())
                            {
                                await LoadControlAsync("SiteGeneral");
                                return;
                            }
                            // if logger disconnected to to main page
                            else
                            {
                                await SymProAppContext.Instance.LoadSitesAsync(false);
                                OnDisconnected();
                                return;
                            }
                        }
                        // load view models if they are null
                        // application is responsible for setting the Logging on
                        switch (controlName)
                        {
                            case "Logger":
                            _LoadingLogger = true;
                                // Logger data is loaded once until LoggerControlDataSet is
                                // cleared.
                                if (!LoggerControlDataSet)
                                    await LoadLoggerAsync();
                                _LoadingLogger = false;
                                break;
                            case "SensorConfig":
                                _LoadingChannels = true;
                                if (!ChannelConfigDataSet)
                                    await LoadSensorConfigAsync();
                                // Serial sensors on the loaded channels without a matching
                                // configuration produce messages. If there are any, they are
                                // logged and shown, and the user is sent to the Logger page.
                                var missingMessages = Belmeto.LoggerApp.SymPro.Models.ChannelRates.UnknownSerialSensorMessages(SensorViewModel?.ChannelRates);
                                if (missingMessages.Any())
                                {
                                    SymProAppContext.Instance.Messagelogger.LogWarningMessage(string.Join(Environment.NewLine, missingMessages.ToArray()));
                                    SymProAppContext.Instance.ShowMessageBox(string.Join(Environment.NewLine, missingMessages.ToArray()), App.GetUIString("MissingSerialConfiguration"));
                                    // _LastRequestedControl is cleared first. If the nested Logger
                                    // request is turned away by its guard, the check after this
                                    // switch then does not switch back to SensorConfig.
                                    _LastRequestedControl = string.Empty;
                                    _LoadingChannels = false;
                                    await LoadControlAsync("Logger");
                                }
                                else
                                {
                                    _LoadingChannels = false;
                                }
                                break;
                            case "CommunicationSettings":
                                _LoadingCommSettings = true;
                                // Entering communication settings stops the iPack timer. On later
                                // visits the data is not reloaded; only the next call times are
                                // recalculated.
                                TurnOffIPackTimerOff();
                                CommunicationSettingsVM.CheckGPSCompatibility();
                                if (!IsCommunicationDataSetLoaded)
                                    await LoadCommunicationSettingsAsync();
                                else
                                    CommunicationSettingsVM.ReCalculateNextCallTimes();
                                _LoadingCommSettings = false;
                                break;
                        }
                        // The page is restored only if no newer request came in during the awaits.
                        // For example, if Logger is requested and the user picks Timeline
                        // meanwhile, the finished Logger load leaves Timeline shown.
                        if (_LastRequestedControl == controlName)
                            LoadedControl = controlName;
                        break;
                    case "IPack":
                        // Same authentication and fallback as the other device pages, plus a
                        // refresh of the security info after success.
                        if(SymPROSite.AuthenticationRequired())
                        {
                            await SymProAppContext.Instance.AuthenticateLoggerAsync(SymPROSite);

                            if (!SymPROSite.AuthenticationRequired() && SymPROSite.IsConnected)
                            {
                                if (SymPROSite.HasLogger())
                                {
                                    await SymPROSite.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();
                                    await DeviceViewModel.UpdateSecurityInfoAsync(SymPROSite);
                                }
                                RaisePropertyChanged(nameof(SymPROSite));
                            }                                                      
                            else if (SymPROSite.HasDataStore())
                            {
                                await LoadControlAsync("SiteGeneral");
                                return;
                            }
                            else
                            {
                                await SymProAppContext.Instance.LoadSitesAsync(false);
                                OnDisconnected();
                                return;
                            }
                        }
                        // load view models if they are null
                        // application is responsible for setting the Logging on
                        _LoadingIPack = true;
                        // Unlike the other device pages, the page is restored before loading. The
                        // iPack data loads only while the site is connected.
                        if(_LastRequestedControl== controlName)
                        LoadedControl = controlName;
                        TurnOffIPackTimerOff();
                        if (SymPROSite.IsConnected)
                        {
                            // The first visit builds a new iPack view model through
                            // LoadIPackAsync; later visits re-initialize the existing one.
                            if (!IPackControlDataSet)
                                await LoadIPackAsync(true, false);
                            else
                            {
                                await IPackViewModel.InitializeAsync(true, true, false);
                            }
                        }
                        _LoadingIPack = false;
                        break;

                }
            }
            catch (GppiException gppiEx)
            {
                SymProAppContext.Instance.ShowCommError(gppiEx);
            }
            catch (SymComException symEx)
            {
                SymProAppContext.Instance.ShowCommError(symEx);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex,
                    string.Format(App.GetUIString("ErrorUnhandledExceptOccurred"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog")
                    );
            }
            finally
            {
                // Runs on success, on exceptions and on the early returns, so a page's guard flag
                // cannot stay set.
                switch (controlName)
                {
                    case "Logger":
                        _LoadingLogger = false;
                        break;
                    case "SensorConfig":
                        _LoadingChannels = false;
                        break;
                    case "CommunicationSettings":
                        _LoadingCommSettings = false;
                        break;
                    case "IPack":
                        _LoadingIPack = false;
                        break;
                }
            }

            // The title follows the latest request, not this call's page, so an older load that
            // finishes late does not overwrite it. An unknown name gives an empty title.
            switch (_LastRequestedControl)
            {
                case "Automation":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("AutomationSettings"));
                    break;
                case "SiteGeneral":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("SiteUtilities"));
                    break;
                case "SensorConfig":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("Channels"));
                    break;
                case "Timeline":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("Timeline"));
                    break;
                case "CommunicationSettings":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("CommunicationSettings"));
                    break;
                case "Logger":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("Logger"));
                    break;
                case "IPack":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("IPack"));
                    break;
                case "Reports":
                    App.MainVM.SetTitle(SymPROSite, false, App.GetUIString("Reports"));
                    break;
                default:
                    App.MainVM.SetTitle(SymPROSite, false, string.Empty);
                    break;
            }

            LoadingControl = false;
            str.AppendLine("\tCompleted Loading View Models (" + stopWatch.ElapsedMilliseconds + "ms)");
            stopWatch.Stop();
        }

        public event EventHandler ConnectionStatusChanged;
        public void OnConnectionStatusChanged()
        {
            ConnectionStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles the SiteReload message. It acts only when timeline data is already loaded, the
        /// site has a data store and the site number matches. For example, a message for site 7
        /// while site 3 is bound only raises the site properties.
        /// </summary>
        public async void ReLoadTimelineAsync(uint siteNum)
        {
            if (SymPROSite == null)
                return;
            SymPROSite.RaiseSitePropertiesChanged();
            //only when the site is loaded from app data storage 
            if (SymPROSite.TimelineData != null && SymPROSite.HasDataStore() && SymPROSite.CommonDescriptor.Identification.SiteNumber == siteNum)
            {
                SymPROSite.TimelineData = null; // resets time line info
                // The timeline is rebuilt immediately only if it is the visible page and the fleet
                // view is not showing. Otherwise it is rebuilt on the next visit.
                TimelineViewModel = null; // will force control to reload when visible
                if (LoadedControl == "Timeline" && !SymProAppContext.Instance.IsShowingFleetView)
                {
                    await LoadTimelineTabAsync();
                }
            }
        }

        private async Task LoadTimelineTabAsync()
        {
            // The global loading message also reaches this instance, sets IsAppShowingBusy and so
            // hides the page-level LoadingControl while the timeline loads.
            SetMessage(App.GetUIString("Loading"));

            if (SymPROSite.TimelineData!=null)
            {
                SymPROSite.TimelineData.ReloadTimelineData(false);
            }

            if (TimelineViewModel == null)
            {
                TimelineViewModel = new SiteTimelineViewModel();
                // If initialization fails, the view model is dropped and the app context's site
                // view model is set to SiteGeneral directly, without going through
                // LoadControlAsync.
                if (!await TimelineViewModel.InitViewModelAsync(SymPROSite))
                {
                    // If the timeline fails to initialise, the global loading message is cleared
                    // here, because the ClearMessage call below only runs on success.
                    ClearMessage();
                    TimelineViewModel = null;
                    SymProAppContext.Instance.GetSiteViewModel().LoadedControl = "SiteGeneral";
                }
            }

            if (TimelineViewModel != null)
            {
                await TimelineViewModel.ReloadElementsAsync();
                ClearMessage();
                App.AnalyticsMonitor.TrackFeature("Site.SiteTimeline");
            }
        }

        /// <summary>
        /// Sent through the messenger; GlobalLoadingMessageHandler receives it and sets
        /// IsAppShowingBusy.
        /// </summary>
        public void SetMessage(string msg)
        {
            MessengerInstance.Send(msg, MessengerType.ShowGlobalLoading);
        }

        public void ClearMessage()
        {
            // The counterpart of SetMessage; GlobalLoadingCompleteMessageHandler receives it and
            // clears IsAppShowingBusy.
            MessengerInstance.Send(true, MessengerType.HideGlobalLoading);
        }

        /// <summary>
        /// Loads the iPack view model.
        /// </summary>
        
        public async Task LoadIPackAsync(bool startTimers = true, bool isLoadingConfigFile = false)
        {
            // A new iPack view model replaces the old one on every call. Only compatible equipment
            // is initialized and marked as loaded, so an incompatible one is rebuilt on the next
            // visit.
            IPackViewModel = new IPackViewModel(SymPROSite);
            if (IPackViewModel.CompatibleEquipment)
            {
                await IPackViewModel.InitializeAsync(startTimers, IPackChanged, isLoadingConfigFile);
                IPackControlDataSet = true;
                RaisePropertyChanged("ModbusViewModel");
                RaisePropertyChanged(nameof(IPackViewModel));
            }
        }
        
        public async Task LoadLoggerAsync()
        {
            var currentSiteVM = SymProAppContext.Instance.GetSiteViewModel();
            // Logger is queried because of auto-start or communication lost.

            if (SymPROSite.ConnectedDevices.Logger.IsConnected|| SymPROSite.ConnectedDevices.Logger.IsCached)
            {
                // Logger data and package status are queried only when the logger is connected or
                // cached and its serial number matches the logger of the site view model held by
                // the app context.
                if (currentSiteVM.SymPROSite.ConnectedDevices.Logger.Descriptor.SerialNumber ==
                    SymPROSite.ConnectedDevices.Logger.Descriptor.SerialNumber)
                {
                    await SymPROSite.ConnectedDevices.Logger.QueryLoggerDataAsync(Resources.RawFileSearch);
                    await SymPROSite.ConnectedDevices.Logger.QueryLoggerPackageStatusAsync(string.Empty, SymPROSite);
                }
            }
            
            // The device view model steps run every time, whether or not the logger queries above
            // ran, and LoggerControlDataSet is set only after all of them finish.
            await DeviceViewModel.InitializeAsync(true);
            await DeviceViewModel.ReadSiteDescriptorsAsync();
            await DeviceViewModel.UpdateLoggerDriftAsync();
            DeviceViewModel.UpdateLoggerInfo();

            LoggerControlDataSet = true;
            RaisePropertyChanged(nameof(DeviceViewModel));
        }

        public async Task LoadCommunicationSettingsAsync()
        {
            await DeviceViewModel.InitializeAsync(true);
            // The LoadControlAsync caller already checks this flag, but the check here also stops
            // other callers from reloading communication settings twice.
            if (!IsCommunicationDataSetLoaded)
            {
                await CommunicationSettingsVM.InitializeAsync(true);
                IsCommunicationDataSetLoaded = true;
                RaisePropertyChanged(nameof(CommunicationSettingsVM));
            }
        }

        /// <summary>
        /// Loads the sensor configuration.
        /// </summary>
        public async Task LoadSensorConfigAsync()
        {
            await DeviceViewModel.InitializeAsync(true);
            // The sensor view model is replaced with the one loaded by the app context, and the
            // page is marked as loaded.
            SensorViewModel = await SymProAppContext.Instance.LoadSensorConfigAsync(SymPROSite, true);
            ChannelConfigDataSet = true;
        }

        public ICommand SaveAllCommand
        {
            get
            {
                return _SaveAllCommand ?? (_SaveAllCommand = new RelayCommand(async () => { await OnSaveAllAsync(); }));
            }
        }

        private RelayCommand _SaveAllCommand;
        /// <summary>
        /// Each area is saved only if it has pending changes, in this order: site info, location,
        /// channels, iPack, communication settings. Because the awaits run one after another, an
        /// exception stops the areas still to come.
        /// </summary>
        public async Task OnSaveAllAsync()
        {

            if (DeviceViewModel.SiteIsDirty)
            {
                await DeviceViewModel.UpdateSiteInfoDescriptorsAsync();
            }

            if (DeviceViewModel.LocationIsDirty)
            {
                await DeviceViewModel.UpdateSiteLocationDescriptorsAsync();
            }

            if (SiteSensorsChanged)
            {
                await SensorViewModel.UpdateChannelRatesAsync();
            }

            if (IPackChanged)
            {
                await IPackViewModel.UpdateIPackSettingsAsync();
            }

            if (CommSettingsChanged)
            {
                await CommunicationSettingsVM.UpdateCommSettingsAsync(false);
            }

        }
        public ICommand DiscardAllCommand
        {
            get { return _DiscardAllCommand ?? (_DiscardAllCommand = new RelayCommand(OnDiscardAll)); }
        }

        private RelayCommand _DiscardAllCommand;


        /// <summary>
        /// Synchronous counterpart of OnSaveAllAsync. It discards pending changes in the same
        /// areas, using the same dirty checks.
        /// </summary>
        public void OnDiscardAll()
        {
            if (DeviceViewModel.SiteIsDirty)
            {
                DeviceViewModel.OnDiscardSiteInfoDescriptorChanges();
            }

            if (DeviceViewModel.LocationIsDirty)
            {
                DeviceViewModel.OnDiscardSiteLocationDescriptorChanges();
            }

            if (SiteSensorsChanged)
            {
                SensorViewModel.OnDiscardChannelRates();
            }

            if (IPackChanged)
            {
                IPackViewModel.OnDiscardIPackNetworkSettings();
                IPackViewModel.Modbus.OnDiscardModbusSettings();
            }

            if (CommSettingsChanged)
            {
                CommunicationSettingsVM.OnDiscardCommSettingsCommand();
            }
        }

        public event EventHandler Disconnected;
        /// <summary>
        /// Raised when the session cannot continue: when authentication fails without a data store,
        /// when the connection drops without one, or when no site is passed.
        /// </summary>
        public void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        private async Task Site_FirstConnectionEstablishedAsync(object sender, EventArgs e)
        {
            try
            {
                switch (LoadedControl)
                {
                    case "Logger":
                        await LoadLoggerAsync();
                        break;
                    case "CommunicationSettings":
                        await LoadCommunicationSettingsAsync();
                        break;
                    case "SensorConfig":
                        await LoadSensorConfigAsync();
                        break;
                    default:
                        LoggerControlDataSet = IsCommunicationDataSetLoaded = ChannelConfigDataSet = false;
                        break;
                }
            }
            catch (GppiException gppiEx)
            {
                SymProAppContext.Instance.ShowCommError(gppiEx);
            }
            catch (SymComException symEx)
            {
                SymProAppContext.Instance.ShowCommError(symEx);
            }
        }

        protected override void OnGoHome()
        {
            // Leaving from the IPack page stops its status timer and GPS before going home.
            if (LoadedControl == "IPack")
            {
                IPackViewModel.ToggleStatusTimerOff();
                IPackViewModel.ToggleGPSOff();
            }

            if (SymPROSite.IsConnectedToIPackThroughLogger() && !SymPROSite.ConnectedDevices.IPack.Descriptor.IsModemConnected())
            {
                SymPROSite.AuthenticationRequired();    
            }
            base.OnGoHome();
        }

        /// <summary>
        /// Discards pending changes in the device, sensor, iPack and communication view models.
        /// </summary>
        public override void Reset()
        {
            DeviceViewModel.CleanInstrumentDescriptors(true);
            SensorViewModel.ResetChanges(true);
            IPackViewModel.Reset();
            CommunicationSettingsVM.Reset();
        }

        /// <summary>
        /// Handles a connection change for the given site. A null site ends the session.
        /// </summary>
        public async Task NavigateOnConnectionChangeAsync(ISymPROSite site)
        {
            if (site != null)
            {
                SymPROSite = site;
                DeviceViewModel.SymPROSite = site;
                RaisePropertyChanged(nameof(SymPROSite));
                // On disconnection, or when authentication becomes required, the load flags are
                // cleared so each device page reloads its data when next shown.
                if (!site.IsConnected || site.ConnectedDevices.ConnectionStatus == ConnectionStatus.ConnectedAuthenticationRequired)
                {
                    LoggerControlDataSet = false;
                    ChannelConfigDataSet = false;
                    IsCommunicationDataSetLoaded = false;
                    // logger disconnected - if configuration exists switch to site file
                    if (site.HasDataStore())
                    {
                        SymPROSite = site;
                        // leave device pages that can no longer be shown
                        if ((LoadedControl == "IPack") ||

                            ((LoadedControl == "CommunicationSettings" ||
                              LoadedControl == "Logger" ||
                              LoadedControl == "SensorConfig") &&
                             !site.ConnectedDevices.CachedData.Available
                            )
                        )
                        {
                            await LoadControlAsync("SiteGeneral");
                        }
                    }
                    // session ended
                    else
                    {
                        OnDisconnected();
                    }
                }
                // Runs on every path with a site, so the child view models end up with the
                // logger's current connected and cached state.
                SiteOnCachedConnectionChanged(site.ConnectedDevices.Logger.IsConnected, site.ConnectedDevices.Logger.IsCached);
            }
            else
            {
                OnDisconnected();
            }
        }

        #endregion

        #region timer support

        /// <summary>
        /// Called from the LoadedControl setter on every real page change, after PreviousControl
        /// has been updated.
        /// </summary>
        private void CheckiPack()
        {
            // Leaving the IPack page stops its status timer and GPS.
            if (PreviousControl == "IPack")
            {
                IPackViewModel.ToggleStatusTimerOff();
                IPackViewModel.ToggleGPSOff();
            }

            // if coming from iPack or comm settings and iPack modem is not connected
            if (PreviousControl == "IPack" || PreviousControl == "CommunicationSettings")
            {
                // toggle timer only when leaving these pages
                if (LoadedControl != "IPack"
                    && LoadedControl != "CommunicationSettings"
                    && SymPROSite.IsConnectedToIPackThroughLogger()
                    && !SymPROSite.ConnectedDevices.IPack.Descriptor.IsModemConnected())
                {
                    TurnOffIPackTimerOn();
                }               
            }
        }

        /// <summary>
        /// The message payload is ignored. The flag is recomputed from the General page's location,
        /// info and passphrase dirty flags, which requires GeneralViewModel to have been built by a
        /// visit to SiteGeneral.
        /// </summary>
        private void UpdateSiteInfoOrLocationChanged(bool isChanged)
        {
            SiteInfoOrLocationChanged = GeneralViewModel.Location.SiteLocationIsDirty ||
                                        GeneralViewModel.Info.SiteInfoIsDirty ||
                                        GeneralViewModel.Encryption.PassPhraseIsDirty;
            UpdateDeviceOrSiteChanged();
        }

        #region timers
        public void TurnOffIPackTimerOff()
        {
            _TurnOffIpackTimer.Stop();
            _TurnOffIpackTimer.Enabled = false;
        }

        public void TurnOffIPackTimerOn()
        {

        }
        #endregion

        /// <summary>
        /// Subscribed on the site's connected devices through the SymPROSite setter, and reacts
        /// only while the IPack page is shown.
        /// </summary>
        internal async void ConnectedDevices_IPackConnectionChangedAsync(IConnectedDevicesManager sender, bool isIPackConnected, bool isIPackModemOn)
        {
            // only react while on the IPack page
            if (LoadedControl != "IPack")
                return;

            // Nothing happens while the iPack stays connected and its modem is on or busy. If the
            // iPack is disconnected, the page is left even when the modem flag is on.
            if ((isIPackModemOn || IPackViewModel.IsTurningModemOn || IPackViewModel.IsUpgradingFW || IPackViewModel.IsHandlingOldFirmware) && isIPackConnected)
                return;

            string screenOnDisconnect = string.Empty;
            // The fallback page is Logger if the site has a logger, otherwise SiteGeneral if it
            // has a data store. Otherwise the app goes home.
            if (SymPROSite.HasLogger())
            {
                screenOnDisconnect = "Logger";
            }
            else if (SymPROSite.HasDataStore())
            {
                screenOnDisconnect = "SiteGeneral";
            }

            //make sure we go to a page with the timer turned off
            if (screenOnDisconnect != string.Empty)
            {
                await LoadControlAsync(screenOnDisconnect);
            }
            //if we aren't making such a screen change, go home to a solid state
            else
            {
                OnGoHome();
            }

            // The message is shown after the page change, and any global loading message is then
            // cleared.
            SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackModemHasTurnedOff"));
            ClearMessage();
        }
        #endregion

    }

}
