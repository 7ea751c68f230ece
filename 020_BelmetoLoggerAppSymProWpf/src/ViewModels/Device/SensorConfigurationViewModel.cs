/*
 * Backs the sensor configuration screen: it reads channel rates, reporting period, excitation
 * pulse duration and wiring panel type from the site's logger, holds them for editing and writes
 * them back. Loading goes through SymPROSite.LoadChannelConfigurationAsync into a
 * SensorConfigurationDTO that ConvertFromVMO unpacks. Saving packs the state with ConvertToVMO for
 * UpdateChannelConfigurationAsync and then stores the wiring panel type in the site's data store.
 * Live logger readings are subscribed lazily through LiveData and switched off by a five-minute
 * timer. InitializeViewModel binds a site and detaches live-data handlers from any previous one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.LoggerApp.SymPro.Models.InstrumentSetting;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.Logger.Communication;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.PortalStrings;
using Telerik.Windows.Controls;
using ChannelRates = Belmeto.LoggerApp.SymPro.Models.ChannelRates;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    public class SensorConfigurationViewModel : BaseSensorConfigViewModel
    {
        #region Constructor

        /// <summary>
        /// Writes to the log file and records the outcome of saving the channel configuration.
        /// </summary>
        private readonly IMessageLogger _Messagelogger = new MessageLogger(MessageLogMode.File);
        /// <summary>
        /// Auto-off timer for live data. StartTimer arms it for five minutes, and its Elapsed
        /// handler, attached in InitializeViewModel, turns live data off.
        /// </summary>
        private readonly Timer _LiveDataTimer = new Timer();
        /// <summary>
        /// Set once the first load succeeds so that LoadChannelRatesFirstTimeAsync does not load
        /// again. InitializeViewModel clears it.
        /// </summary>
        private bool _Loaded;
        /// <summary>
        /// Records whether this view model is subscribed to the current logger's live-data events.
        /// LiveData uses it to subscribe only once, and InitializeViewModel uses it to know when to
        /// unsubscribe.
        /// </summary>
        private bool _AddedLiveDataHandler;
        /// <summary>
        /// Backing flag for UnscaledColumnIsVisible, which reports it only while live data is on.
        /// </summary>
        private bool _UnscaledColumnIsVisible;

        /// <summary>
        /// The PreferredConstructor attribute tells MvvmLight's SimpleIoc to use this constructor.
        /// It adds nothing outside design mode. In design mode it fills in sample state and a site
        /// so that the designer has something to show.
        /// </summary>
        [PreferredConstructor]
        public SensorConfigurationViewModel()
        {
            if (IsInDesignMode)
            {
                SupportsExtendedAnalog = true;

                IsConnected = false;
                IsCached = true;
                SymProAppContext.Instance.IsShowingOfflineEditor = true;

                SymPROSite = new SymPROSite(1);
            }
        }

        /// <summary>
        /// Stores which logger features the screen supports, and InitializeViewModel later passes
        /// these flags to Initialize. A call with no arguments binds to the parameterless
        /// constructor, not this one, because C# prefers the overload that needs no optional
        /// parameters.
        /// </summary>
        public SensorConfigurationViewModel
        (
            bool supportsExtendedAnalog = true,
            bool supportsIsolationCalculation = true,
            bool supportsDailySumCalculation = true,
            bool supportsMathTypeTotal = true,
            bool supportsLongControlStartingAddress = true)
        {
            _LiveDataTimer.Elapsed -= TimerEventProcessor;
            SupportsExtendedAnalog = supportsExtendedAnalog;
            SupportsIsolationCalculation = supportsIsolationCalculation;
            SupportsDailySumCalculation = supportsDailySumCalculation;
            SupportsMathTypeTotal = supportsMathTypeTotal;
            SupportsLongControlStartingAddress = supportsLongControlStartingAddress;
            Uninitialize();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the Supports flags are not set on this path.
        /// The site is assigned without the handler and list setup that InitializeViewModel does.
        /// </summary>
        public SensorConfigurationViewModel(ISymPROSite site) : this()
        {
            SymPROSite = site;
        }

        /// <summary>
        /// Sealed, so no derived class can override this method, which the constructor calls before
        /// any derived constructor runs.
        /// </summary>
        public sealed override void Uninitialize()
        {
            base.Uninitialize();
        }

        public void InitializeViewModel(ISymPROSite site)
        {
            //We need to remove the protocol selector
            Initialize(SupportsExtendedAnalog, SupportsIsolationCalculation, SupportsDailySumCalculation, SupportsMathTypeTotal, SupportsLongControlStartingAddress);

            // Cleared so that LoadChannelRatesFirstTimeAsync loads again for the new site.
            _Loaded = false;
            // The handlers come off the old site's logger before SymPROSite is replaced. Otherwise
            // that logger would keep calling this view model with no reference left to detach
            // them.
            if (_AddedLiveDataHandler && SymPROSite?.ConnectedDevices?.Logger != null)
            {
                SymPROSite.ConnectedDevices.Logger.LiveData.NewMeasurement -= LiveDataHandler;
                SymPROSite.ConnectedDevices.Logger.LiveData.IsEnabledChanged -= LiveDataEnabledHandler;
            }
            // Reset so that the next LiveData read subscribes to the new site's logger.
            _AddedLiveDataHandler = false;
            SymPROSite = site;
            // Removing the handler first keeps it attached once, however often this runs.
            _LiveDataTimer.Elapsed -= TimerEventProcessor;
            _LiveDataTimer.Elapsed += TimerEventProcessor;
            // Extended analog channel types are offered only when the new site has a connected
            // logger whose firmware supports them.
            InitializeChannelTypeLists(site.ConnectedDevices?.Logger != null && site.ConnectedDevices.Logger.FirmwareSupportsExtendedAnalog());
            InitializeCalculationTypeList();
        }

        #endregion

        #region Properties
        /// <summary>
        /// The getter has a side effect. The first read while the site has a logger subscribes
        /// LiveDataHandler and LiveDataEnabledHandler, so bindings, LiveDataIsEnabled and
        /// UnscaledColumnIsVisible all attach the handlers by reading it. It returns null when
        /// there is no logger.
        /// </summary>
        public LoggerLiveData LiveData
        {
            get
            {
                if (SymPROSite.HasLogger())
                {
                    if (!_AddedLiveDataHandler)
                    {
                        _AddedLiveDataHandler = true;
                        SymPROSite.ConnectedDevices.Logger.LiveData.NewMeasurement += LiveDataHandler;
                        SymPROSite.ConnectedDevices.Logger.LiveData.IsEnabledChanged += LiveDataEnabledHandler;
                    }

                    return SymPROSite.ConnectedDevices.Logger.LiveData;
                }

                return null;
            }
        }

        private void LiveDataHandler(object sender, MostRecentMeasurement measurements)
        {
            // The n1 and n3 formats give one and three decimals in the current culture; for
            // example, a Batt12V of 12.347 shows as 12.3. The labels come from the UI string
            // resources.
            BatteryVoltage = $"12V {App.GetUIString("Battery")} {measurements.Batt12V:n1} {App.GetUIString("VoltsAbbrev")}";
            Excitation12VoltCurrent = $"12V {App.GetUIString("Excitation")} {measurements.SensorCurr12V:n3} {App.GetUIString("EnumSVSCMUnitsMilliAmp")}";
            Excitation5VoltCurrent = $"5.2V {App.GetUIString("Excitation")} {measurements.SensorCurr5V:n3} {App.GetUIString("EnumSVSCMUnitsMilliAmp")}";
            BatteryVoltage2V = $"2V {App.GetUIString("Battery")} {measurements.Batt2V:n1} {App.GetUIString("VoltsAbbrev")}";
        }

        /// <summary>
        /// Mirrors an enable-state change reported by the logger. The binding is refreshed, and on
        /// disable the unscaled column is hidden and the auto-off timer stopped. Enabling through
        /// this path does not start the timer.
        /// </summary>
        private void LiveDataEnabledHandler(object sender, bool enabledStatus)
        {
            RaisePropertyChanged(nameof(LiveDataIsEnabled));
            if (!enabledStatus)
            {
                UnscaledColumnIsVisible = false;
                StopTimer();
            }
        }

        public bool LiveDataIsEnabled
        {
            get
            {
                if (LiveData == null) { return false; }

                return LiveData.IsEnabled;
            }
            // Order matters here. The logger is switched first; on false, the column is hidden and
            // the timer stopped. The timer is restarted and the ADC constants queried only if the
            // logger then reports enabled. The change notification is raised on every set, even
            // without a logger.
            set
            {
                if (LiveData != null)
                {
                    LiveData.IsEnabled = value;
                }

                if (!value)
                {
                    UnscaledColumnIsVisible = false;
                    StopTimer();
                }

                if (LiveData != null && LiveData.IsEnabled)
                {
                    try
                    {
                        StartTimer();
                        // Its result is not awaited, so these catch blocks see only exceptions
                        // thrown while the call itself runs.
                        SymPROSite.ConnectedDevices.Logger.QueryADCConstantsAsync();
                    }
                    catch (GppiException eGppi)
                    {
                        SymProAppContext.Instance.ShowCommError(eGppi);
                    }
                    catch (SymComException eSym)
                    {
                        SymProAppContext.Instance.ShowCommError(eSym);
                    }
                    catch (Exception ex)
                    {
                        SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorReadingADC"), ex.Message),
                            App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }
                }

                RaisePropertyChanged(nameof(LiveDataIsEnabled));
            }
        }

        /// <summary>
        /// Fires after the five-minute interval set in StartTimer. Setting LiveDataIsEnabled to
        /// false runs the setter above, which disables the logger's live data and stops this timer
        /// so that it does not fire again.
        /// </summary>
        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            LiveDataIsEnabled = false;
        }

        public bool UnscaledColumnIsVisible
        {
            // True only while live data is enabled and the flag is set. Because it reads
            // LiveDataIsEnabled, reading it can also attach the live-data handlers.
            get { return LiveDataIsEnabled && _UnscaledColumnIsVisible ? true : false; }

            set
            {
                // Setting true while live data is off stores the flag, but the getter still
                // reports false.
                _UnscaledColumnIsVisible = value;
                RaisePropertyChanged(nameof(UnscaledColumnIsVisible));
            }
        }

        public bool IsConnectedOrOfflineEditor
        {
            // Computed on every read, and this class raises no change notification for it.
            get { return IsConnected || SymProAppContext.Instance.IsShowingOfflineEditor; }
        }

        #endregion

        #region Commands

        private RelayCommand  _UpdateReportingPeriod;

        /// <summary>
        /// The command is created on first read, and the same instance is returned from then on.
        /// </summary>
        public ICommand UpdateReportingPeriod
        {
            get {
                if (_UpdateReportingPeriod != null) { return _UpdateReportingPeriod; }
                _UpdateReportingPeriod = new RelayCommand(OnUpdateReportingPeriod);
                return _UpdateReportingPeriod;
            }
        }

        /// <summary>
        /// Copies the selected reporting period into DataPointPeriodSec of every non-battery rate.
        /// Only the first rate is compared: if it already has the period, nothing is rewritten. A
        /// battery channel in first place is never changed, so while its period differs the loop
        /// runs on every call.
        /// </summary>
        private void OnUpdateReportingPeriod()
        {
            if (ChannelRates != null)
            {
                // CurrentValue is cast through ushort to SVReportingPeriod, and the enum is cast
                // back to ushort for the comparison and the assignment.
                SVReportingPeriod reportingPeriod =
                    (SVReportingPeriod)(ushort)ReportingPeriodSetting.CurrentValue;
                // Only recalculate rates if necessary
                if (ChannelRates != null && (!ChannelRates.Any() || ChannelRates.First().DataPointPeriodSec != (ushort)reportingPeriod))
                {
                    foreach (ChannelRates rate in ChannelRates)
                    {
                        if (rate.ChannelType != SVChannelType.Battery)
                        {
                            rate.DataPointPeriodSec = (ushort)reportingPeriod;
                        }
                    }
                }
            }
        }

        private RelayCommand _LoadChannelRates;

        /// <summary>
        /// Created once, like UpdateReportingPeriod. The async lambda becomes an async void
        /// delegate, so OnLoadChannelRatesAsync handles its own errors.
        /// </summary>
        public ICommand LoadChannelRates
        {
            get {
                if (_LoadChannelRates != null) { return _LoadChannelRates; }
                _LoadChannelRates = new RelayCommand(async () =>
                {
                    await OnLoadChannelRatesAsync();
                });
                return _LoadChannelRates;
            }
        }

        /// <summary>
        /// Asks before overwriting unsaved edits: when ChannelsChanged is set, Cancel leaves
        /// everything as it is. GPPI and SymCom failures get the communication error dialog and
        /// anything else the generic one, so no exception leaves the command.
        /// </summary>
        private async Task OnLoadChannelRatesAsync()
        {
            var result = MessageBoxResult.OK;

            if (ChannelsChanged)
            {
                result = SymProAppContext.Instance.ShowMessageBox(App.GetUIString("LoadFromLoggerChangesPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.OKCancel);
            }

            if (result == MessageBoxResult.OK)
            {
                try
                {
                    App.AnalyticsMonitor.TrackFeature("Channels.LoadFromLogger");
                    ChannelEntryInvalid = false;
                    await LoadChannelRatesAsync();
                }
                catch (GppiException eGppi)
                {
                    SymProAppContext.Instance.ShowCommError(eGppi);
                }
                catch (SymComException eSym)
                {
                    SymProAppContext.Instance.ShowCommError(eSym);
                }
                catch (Exception ex)
                {
                    SymProAppContext.Instance.ShowError(ex, ex.Message,
                        App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
            }
        }

        private RelayCommand _UpdateChannelRates;

        public ICommand UpdateChannelRates
        {
            get {
                if (_UpdateChannelRates != null) { return _UpdateChannelRates; }
                // UpdateChannelRatesAsync catches errors from the channel update itself, but the
                // wiring panel save that follows it lies outside that try.
                _UpdateChannelRates = new RelayCommand(async () =>
                {
                    await UpdateChannelRatesAsync();
                });
                return _UpdateChannelRates;
            }
        }

        public event EventHandler ChannelsLoaded;

        /// <summary>
        /// The event is read once into a local, so the null check and the call use the same
        /// delegate.
        /// </summary>
        public void OnChannelsLoaded()
        {
            var handler = ChannelsLoaded;

            handler?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ChannelIsUpdated;

        public void OnChannelIsUpdated()
        {
            var handler = ChannelIsUpdated;

            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Loads at most once per site. It is skipped when there is no site, when the site requires
        /// authentication, or after a successful load. _Loaded is set only after the load and the
        /// size estimate, so if either throws, the next call tries again.
        /// </summary>
        public async Task LoadChannelRatesFirstTimeAsync()
        {
            if (SymPROSite != null && !SymPROSite.AuthenticationRequired() && _Loaded == false)
            {
                await LoadChannelRatesAsync();
                EstimateFileSize();
                _Loaded = true;
            }
        }

        /// <summary>
        /// Shows a loading message, waits for CheckForAdvancedModeDelayAsync, reads the
        /// configuration through the site and copies it in with ConvertFromVMO. It then hooks
        /// change handlers and sets up the wiring panel. Exceptions are not caught here; callers
        /// such as OnLoadChannelRatesAsync handle them.
        /// </summary>
        public async Task LoadChannelRatesAsync()
        {
            try
            {
                MessengerInstance.Send(App.GetUIString("ReadingFromLogger"), MessengerType.Loading);

                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();
                var vmo = await SymPROSite.LoadChannelConfigurationAsync(SymProAppContext.Instance.SensorConfigurationFactory);
                ConvertFromVMO(vmo);

                // ConvertFromVMO has already set ChannelRates, possibly to null, so rate events
                // are wired only when rates came back.
                if (vmo.ChannelRates != null)
                {
                    SetChannelRatesEvents();
                }

                if (vmo.ReportingPeriodSetting != null)
                {
                    // Removing the handler before adding it keeps a single SensorPropertiesChanged
                    // subscription on the setting object across repeated loads.
                    ReportingPeriodSetting.PropertyChanged -= SensorPropertiesChanged;
                    ReportingPeriodSetting.PropertyChanged += SensorPropertiesChanged;
                }

                var wpMode = InitializePanelType(vmo);

                WiringPanelSetting.SetInstrumentSetting(wpMode, wpMode, true, "WiringPanel");
                WiringPanelSetting.PropertyChanged -= SensorPropertiesChanged;
                WiringPanelSetting.PropertyChanged += SensorPropertiesChanged;
                OnUpdateWiringPanel();
            }
            finally
            {
                // Runs even on failure, so the loading indicator always closes and ChannelsChanged
                // ends false, replacing the value ConvertFromVMO copied from the DTO.
                MessengerInstance.Send(true, MessengerType.LoadingComplete);
                ChannelsChanged = false;
            }

            // Reached only when the load did not throw, and listeners are told only when rates
            // exist.
            if (ChannelRates != null)
            {
                OnChannelsLoaded();
            }
        }

        /// <summary>
        /// Works out the wiring panel type: the logger's value is used when it is Channel16 or Channel26, the
        /// site's data store is asked when it is Unknown, and anything else falls back to Channel26.
        /// </summary>
        internal WiringPanelTypeExtended InitializePanelType(SensorConfigurationDTO vmo)
        {
            var wiringpanel = WiringPanelTypeExtended.Channel26;

            // An Unknown type with no data store, or a stored type other than Channel16, keeps the
            // Channel26 default.
            if (vmo.WiringPanelType == WiringPanelTypeExtended.Unknown && SymPROSite.HasDataStore())
            {
                if (SymPROSite.DataStore.GetSiteProperty().WiringPanelType == (byte)WiringPanelTypeExtended.Channel16)
                {
                    wiringpanel = WiringPanelTypeExtended.Channel16;
                }
            }
            else if (vmo.WiringPanelType == WiringPanelTypeExtended.Channel16)
            {
                // no need to ask, just return
                wiringpanel = WiringPanelTypeExtended.Channel16;
            }
            else if (vmo.WiringPanelType == WiringPanelTypeExtended.Channel26)
            {
                // no need to ask, just return
                wiringpanel = WiringPanelTypeExtended.Channel26;
            }

            return wiringpanel;
        }
        public async Task UpdateChannelRatesAsync()
        {
            // Any non-empty validation text blocks the save, and so does null, since it also
            // differs from string.Empty. The user sees the text in a message box and nothing is
            // sent.
            if (ChannelEntryValidationError != string.Empty)
            {
                SymProAppContext.Instance.ShowMessageBox(ChannelEntryValidationError, "Validation Errors");
            }
            else
            {
                MessengerInstance.Send(App.GetUIString("SavingToLogger"), MessengerType.Loading);
                App.AnalyticsMonitor.TrackFeature("Channels.SaveToLogger");
                try
                {
                    // The site returns a DTO, but the view model's state is not refreshed from it
                    // here.
                    var vmo = ConvertToVMO();
                    vmo = await SymPROSite.UpdateChannelConfigurationAsync(vmo);
                    _Messagelogger.LogActionMessage(App.GetUIString("ChannelConfigSaved", true));
                }
                catch (GppiException eGppi)
                {
                    // GPPI errors get the communication error dialog. All other failures,
                    // including SymCom errors, are logged and shown with the channel configuration
                    // error text.
                    SymProAppContext.Instance.ShowCommError(eGppi);
                }
                catch (Exception eEx)
                {
                    _Messagelogger.LogError("Error updating channel configuration.");

                    SymProAppContext.Instance.ShowError(eEx, string.Format(App.GetUIString("ErrorUpdatingChannelConfig"), eEx.Message),
                        App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                finally
                {
                    MessengerInstance.Send(true, MessengerType.LoadingComplete);
                }

                // Runs after the finally whether the channel update succeeded or showed an error.
                // OnChannelIsUpdated is raised in both cases unless this save throws.
                await SaveWiringPanelTypeAsync();

                OnChannelIsUpdated();
            }
        }

        /// <summary>
        /// Stores the wiring panel type in the site's data store. With a logger whose firmware
        /// supports the panel type, OldValue is set to CurrentValue before IsDirty is read. Without
        /// a data store the user is asked to create a site; if none exists after the prompt,
        /// OldValue is left as it was.
        /// </summary>
        internal async Task SaveWiringPanelTypeAsync()
        {
            //Persist the wiring panel type if the connected site has a logger
            if (SymPROSite.ConnectedDevices?.Logger != null && SymPROSite.ConnectedDevices.Logger.FirmwareSupportsWiringPanelType())
            {
                WiringPanelSetting.OldValue = WiringPanelSetting.CurrentValue;
            }

            // update the data store ONLY if the logger's setting CHANGED            
            if (WiringPanelSetting.IsDirty)
            {
                // Create a new site if there is NO database associated with it
                WiringPanelTypeExtended panelType = (WiringPanelTypeExtended)WiringPanelSetting.CurrentValue;
                if (SymPROSite.HasDataStore() == false)
                {
                    await SymProAppContext.Instance.CreateSitePromptAsync(SymPROSite);
                }

                // Update the repository if the user did NOT cancel the db creation
                if (SymPROSite.HasDataStore())
                {
                    SymPROSite.DataStore.UpdateSitePropertyWiringPanelType((byte)panelType);
                    WiringPanelSetting.OldValue = WiringPanelSetting.CurrentValue;
                }
            }
        }

        /// <summary>
        /// Reverts the reporting period and wiring panel settings to their OldValue and resets the
        /// rates. ChannelRates is used without a null check, so rates must have been loaded first.
        /// </summary>
        public void OnDiscardChannelRates()
        {            
            ReportingPeriodSetting.CurrentValue = ReportingPeriodSetting.OldValue;
            WiringPanelSetting.CurrentValue = WiringPanelSetting.OldValue;
            ChannelRates.Reset();

        }

        #endregion

        #region Helpers

        /// <summary>
        /// Replaces the editable state wholesale with the DTO's objects, including the
        /// ReportingPeriodSetting instance. SensorConfigurationViewModelTest expects a load to
        /// raise ChannelRates, ExcPulseDurationMs and ReportingPeriod once each.
        /// </summary>
        private void ConvertFromVMO(SensorConfigurationDTO vmo)
        {
            ChannelRates = vmo.ChannelRates;

            ExcPulseDurationMs = vmo.ExcPulseDurationMs;
            ReportingPeriod = vmo.ReportingPeriod;
            ReportingPeriodSetting = vmo.ReportingPeriodSetting;

            ChannelsChanged = vmo.ChannelsChanged;
        }

        /// <summary>
        /// Packs the current state for saving. ChannelRates and ReportingPeriodSetting are passed
        /// as the same objects, and the wiring panel type and its dirty flag come from
        /// WiringPanelSetting.
        /// </summary>
        private SensorConfigurationDTO ConvertToVMO()
        {
            return new SensorConfigurationDTO
            {
                ChannelRates = ChannelRates,
                ExcPulseDurationMs = ExcPulseDurationMs,
                ReportingPeriod = ReportingPeriod,
                ReportingPeriodSetting = ReportingPeriodSetting,
                ChannelsChanged = ChannelsChanged,
                WiringPanelType = (WiringPanelTypeExtended) WiringPanelSetting.CurrentValue,
                WiringPanelTypeIsDirty = WiringPanelSetting.IsDirty
            };
        }

        /// <summary>
        /// 5 * 60 * 1000 is 300000 ms, or five minutes. Setting Interval on a running
        /// System.Timers.Timer restarts its count, so each enable gives a fresh five minutes.
        /// </summary>
        public void StartTimer()
        {
            _LiveDataTimer.Interval = 5 * 60 * 1000;
            _LiveDataTimer.Enabled = true;
            _LiveDataTimer.Start();
        }

        /// <summary>
        /// Called on every disable path, and stopping a timer that is already stopped does nothing.
        /// </summary>
        public void StopTimer()
        {
            _LiveDataTimer.Enabled = false;
            _LiveDataTimer.Stop();
        }

        #endregion
    }
}
