/*
 * Backs a sensor-channel configuration screen: it holds a ChannelRatesCollection of per-channel
 * settings, plus reporting-period and wiring-panel settings, tracks whether any of them are dirty
 * or invalid, and estimates how many kilobytes per day the chosen data modes will write.
 * Initialize must run first, because it creates ChannelRates and subscribes
 * SensorPropertiesChanged to its ItemsChanged event, and several later members dereference
 * ChannelRates without a null check. Each item change re-derives ChannelsChanged and
 * ChannelEntryInvalid, broadcasts their flips over the messenger, rebuilds the validation text and
 * recomputes the size estimate. Connection, cache and advanced-mode state are pushed down to every
 * channel or refreshed from messenger broadcasts, and Saved or ResetChanges close an edit cycle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Telerik.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// Base view model for sensor configuration; derived view models call Initialize, fill the type
    /// lists through InitializeChannelTypeLists and InitializeCalculationTypeList, and rewire
    /// channel events through SetChannelRatesEvents whenever ChannelRates is replaced.
    /// </summary>
    public class BaseSensorConfigViewModel : BaseViewModel
    {
        RelayCommand _SensorWiringMapLinkClickedCommand;
        bool _IsOfflineMode;
        bool _isCached;
        bool _isConnected;
        /// <summary>
        /// Starts true, so the view opens in site view mode until a caller changes it.
        /// </summary>
        bool _IsSiteViewMode = true;

        bool _ChannelsChanged;
        bool _ChannelEntryInvalid;
        string _ChannelEntryValidationError;
        ISymPROSite _SymPROSite;
        string _SensorWiringMapFile = string.Empty;
        bool _SensorAdvancedmode;
        ChannelRatesCollection _ChannelRates;
        ChannelRates _SelectedChannel;
        SVReportingPeriod _ReportingPeriod;
        float _KbPerDay;
        float _StatsPerDay;
        float _RawPerDay;
        bool _DisplayCaution;
        /// <summary>
        /// Both InstrumentSetting fields are created up front, so Saved, SensorPropertiesChanged
        /// and EstimateFileSize can read them before any setting has been assigned.
        /// </summary>
        InstrumentSetting _ReportingPeriodSetting = new InstrumentSetting();
        InstrumentSetting _WiringPanelSetting = new InstrumentSetting();
        RelayCommand _UpdateWiringPanel;
        string _BatteryVoltage = string.Empty;
        string _Excitation12VoltCurrent = string.Empty;
        string _Excitation5VoltCurrent = string.Empty;
        string _BatteryVoltage2V = string.Empty;

        public BaseSensorConfigViewModel()
        {
            // Keeps SensorAdvancedMode in step with the advanced-mode list whenever another part
            // of the app broadcasts an AdvancedModeChange message.
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        /// <summary>
        /// Public method to set the logger type related variables.
        /// </summary>
        /// <param name="supportsExtendedAnalog">Whether or not the Sensor supports extended analog channels.</param>
        public virtual void Initialize(bool supportsExtendedAnalog,
            bool supportsIsolationCalculation,
            bool supportsDailySumCalculation,
            bool supportsMathTypeTotal,
            bool supportsLongControlStartingAddress)
        {
            SupportsExtendedAnalog = supportsExtendedAnalog;
            SupportsIsolationCalculation = supportsIsolationCalculation;
            SupportsDailySumCalculation = supportsDailySumCalculation;
            SupportsMathTypeTotal = supportsMathTypeTotal;
            SupportsLongControlStartingAddress = supportsLongControlStartingAddress;

            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);

            // Replaces any earlier collection through the property, so the view is notified;
            // handlers attached to a previous collection's items are not moved over, which is why
            // SetChannelRatesEvents exists.
            ChannelRates = new ChannelRatesCollection(supportsExtendedAnalog);
            // Removing before adding keeps exactly one SensorPropertiesChanged subscription even
            // if this code runs more than once on the same collection.
            ChannelRates.ItemsChanged -= SensorPropertiesChanged;
            ChannelRates.ItemsChanged += SensorPropertiesChanged;
            // Advanced sensor mode is on only when the app-wide advanced-mode list currently
            // contains the nrgsensor code.
            SensorAdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == BELMETOAdvancedMode.nrgsensor);
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
            // Removes the messenger registration so this instance stops receiving advanced-mode
            // broadcasts after teardown.
            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        #region Public Properties

        public bool SupportsExtendedAnalog { get; set; }
        public bool SupportsIsolationCalculation { get; set; }
        public bool SupportsDailySumCalculation { get; set; }
        public bool SupportsMathTypeTotal { get; set; }
        public bool SupportsLongControlStartingAddress { get; set; }
        public System.Windows.Input.ICommand SensorWiringMapLinkClickedCommand
        {
            get
            {
                if (_SensorWiringMapLinkClickedCommand != null)
                    return _SensorWiringMapLinkClickedCommand;
                // The command is built lazily on first read and cached, so every binding shares
                // one RelayCommand instance.
                _SensorWiringMapLinkClickedCommand = new RelayCommand(async () =>
                {
                    await OnSensorWiringMapLinkClickedCommandAsync();
                });
                return _SensorWiringMapLinkClickedCommand;
            }
        }
        private async Task OnSensorWiringMapLinkClickedCommandAsync()
        {
            // The file is checked again at click time because it may have been removed after the
            // path was first resolved.
            if (File.Exists(SensorWiringMapFile))
            {
                // UseShellExecute hands the path to the operating system, which opens the PDF in
                // whatever viewer is associated with that file type.
                Process.Start(new ProcessStartInfo(SensorWiringMapFile) { UseShellExecute = true });
            }
            else
            {
                // Clearing the path raises a change notification, and the next read of
                // SensorWiringMapFile searches the utilities folder again.
                SensorWiringMapFile = string.Empty;
            }
        }

        public bool IsSiteViewMode
        {
            get => _IsSiteViewMode;
            set
            {
                _IsSiteViewMode = value;
                RaisePropertyChanged("IsSiteViewMode");
            }
        }

        public string SensorWiringMapFile
        {
            get
            {
                // Lazy lookup: while the field is empty the getter looks for the wiring map PDF in
                // the utilities folder; if the file is not there the field stays empty, and the
                // search is repeated on every read.
                if (string.IsNullOrEmpty(_SensorWiringMapFile))
                {
                    string mapFile = Path.Combine(UserSettings.UtilitiesPath.Value, "SymPRO-Wiring-Panel-Map.pdf");
                    if (System.IO.File.Exists(mapFile))
                    {
                        _SensorWiringMapFile = mapFile;
                    }
                }
                return _SensorWiringMapFile;
            }
            set
            {
                _SensorWiringMapFile = value;
                RaisePropertyChanged("SensorWiringMapFile");
            }
        }

        public bool IsOfflineMode
        {
            get => _IsOfflineMode;
            set
            {
                _IsOfflineMode = value;
                RaisePropertyChanged("IsOfflineMode");
            }
        }

        public bool IsCached
        {
            get => _isCached;
            set
            {
                _isCached = value;
                RaisePropertyChanged("IsCached");
                // The cached flag is copied onto each channel so per-channel bindings follow the
                // sensor-level state; IsConnectedOrCached is raised because it is computed from
                // this value.
                if (ChannelRates != null)
                {
                    foreach (var chan in ChannelRates)
                        chan.IsCached = _isCached;
                }
                RaisePropertyChanged("IsConnectedOrCached");
            }
        }

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                _isConnected = value;
                RaisePropertyChanged("IsConnected");
                // The connection flag is copied onto every channel in the same way, and the
                // dependent combined properties are raised so their bindings re-read them.
                if (ChannelRates != null)
                {
                    foreach (var chan in ChannelRates)
                        chan.IsConnected = _isConnected;
                }
                RaisePropertyChanged("IsConnectedOrOfflineEditor");
                RaisePropertyChanged("IsConnectedOrCached");
            }
        }


        public List<EnumMemberCultureViewModel> DigitalDataTypes { get; set; }
        public List<EnumMemberCultureViewModel> AnalogDataTypes { get; set; }
        public List<EnumMemberCultureViewModel> AnalogAndVaneDataTypes { get; set; }
        public List<EnumMemberCultureViewModel> ScmDataTypes { get; set; }
        public List<EnumMemberCultureViewModel> CalculatedTypes { get; set; }

        public List<string> ChannelList
        {
            get
            {
                List<string> channels = new List<string>();
                // Offline mode starts the list twelve entries further into ChannelRates; in both
                // modes exactly fourteen consecutive entries are formatted as "number -
                // description".
                int channelOffset = IsOfflineMode ? 12 : 0;
                // With thirteen or fewer channels the result is an empty list and no entry is
                // read.
                if (ChannelRates?.Count > 13)
                {
                    for (int i = channelOffset; i < channelOffset + 14; i++)
                    {
                        channels.Add(ChannelRates[i].ChannelNumber + " - " + ChannelRates[i].Description);
                    }
                }
                return channels;
            }
        }
        /// <summary>
        /// Computed on each read; the IsCached and IsConnected setters raise its change
        /// notification, because it has no setter of its own.
        /// </summary>
        public bool IsConnectedOrCached => IsCached || IsConnected;
        
        public string BearingFormat => "0.00";
        public string HeightFormat => "0.00";

        public bool ChannelsChanged
        {
            get => _ChannelsChanged;

            set
            {
                // Notification and the SiteSensorChange broadcast happen only on an actual flip,
                // so repeated sets to the same value send nothing.
                if (_ChannelsChanged != value)
                {
                    _ChannelsChanged = value;
                    RaisePropertyChanged("ChannelsChanged");
                    MessengerInstance.Send(value, MessengerType.SiteSensorChange);
                }
            }
        }

        public bool ChannelEntryInvalid
        {
            get => _ChannelEntryInvalid;

            set
            {
                // SiteSensorInvalid is broadcast only when the flag flips, but the error text
                // below is cleared on every false assignment, even when the flag was already
                // false.
                if (_ChannelEntryInvalid != value)
                {
                    _ChannelEntryInvalid = value;
                    RaisePropertyChanged("ChannelEntryInvalid");
                    MessengerInstance.Send(value, MessengerType.SiteSensorInvalid);
                }

                if (!value) ChannelEntryValidationError = string.Empty;
            }
        }

        public string ChannelEntryValidationError
        {
            get => _ChannelEntryValidationError;

            set
            {
                if (_ChannelEntryValidationError != value)
                {
                    _ChannelEntryValidationError = value;
                    RaisePropertyChanged("ChannelEntryValidationError");
                }
            }
        }

        public ISymPROSite SymPROSite
        {
            get => _SymPROSite;
            set
            {
                _SymPROSite = value;
                RaisePropertyChanged("SymPROSite");
            }
        }

        public bool SensorAdvancedMode
        {
            get => _SensorAdvancedmode;
            set
            {
                _SensorAdvancedmode = value;
                RaisePropertyChanged("SensorAdvancedMode");
            }
        }

        public ChannelRatesCollection ChannelRates
        {
            get => _ChannelRates;
            set
            {
                // Assigning the same collection again raises no notification.
                if (_ChannelRates != value)
                {
                    _ChannelRates = value;
                    RaisePropertyChanged("ChannelRates");
                }
            }
        }

        public ChannelRates SelectedChannel
        {
            get => _SelectedChannel;
            set
            {
                _SelectedChannel = value;
                RaisePropertyChanged("SelectedChannel");
            }
        }

        public SVReportingPeriod ReportingPeriod
        {
            get => _ReportingPeriod;
            set
            {
                // Setting the same period again is a no-op and raises no notification.
                if (_ReportingPeriod == value) return;
                _ReportingPeriod = value;
                RaisePropertyChanged("ReportingPeriod");
            }
        }

        public InstrumentSetting ReportingPeriodSetting
        {
            get => _ReportingPeriodSetting;
            set
            {
                _ReportingPeriodSetting = value;
                RaisePropertyChanged("ReportingPeriodSetting");
            }
        }

        public InstrumentSetting WiringPanelSetting
        {
            get => _WiringPanelSetting;
            set
            {
                _WiringPanelSetting = value;
                RaisePropertyChanged("WiringPanel");
            }
        }

        public string BatteryVoltage
        {
            get => _BatteryVoltage;
            set
            {
                _BatteryVoltage = value;
                RaisePropertyChanged("BatteryVoltage");
            }
        }
        public string Excitation12VoltCurrent
        {
            get => _Excitation12VoltCurrent;
            set
            {
                _Excitation12VoltCurrent = value;
                RaisePropertyChanged("Excitation12VoltCurrent");
            }
        }
        public string Excitation5VoltCurrent
        {
            get => _Excitation5VoltCurrent;
            set
            {
                _Excitation5VoltCurrent = value;
                RaisePropertyChanged("Excitation5VoltCurrent");
            }
        }
        public string BatteryVoltage2V
        {
            get => _BatteryVoltage2V;
            set
            {
                _BatteryVoltage2V = value;
                RaisePropertyChanged("BatteryVoltage2V");
            }
        }
        public float KbPerDay
        {
            get => _KbPerDay;
            set
            {
                _KbPerDay = value;
                RaisePropertyChanged("KbPerDay");
            }
        }
        
        public float StatsPerDay
        {
            get => _StatsPerDay;
            set
            {
                _StatsPerDay = value;
                RaisePropertyChanged("StatsPerDay");
            }
        }

        public float RawPerDay
        {
            get => _RawPerDay;
            set
            {
                _RawPerDay = value;
                RaisePropertyChanged("RawPerDay");
            }
        }

        public bool DisplayCaution
        {
            get => _DisplayCaution;
            set
            {
                _DisplayCaution = value;
                RaisePropertyChanged("DisplayCaution");
            }
        }

        public uint ExcPulseDurationMs { get; set; }
        
        public System.Windows.Input.ICommand UpdateWiringPanel
        {
            get
            {
                // Created on first access and cached; it runs OnUpdateWiringPanel.
                return _UpdateWiringPanel ?? (_UpdateWiringPanel = new RelayCommand(OnUpdateWiringPanel));
            }
        }

        #endregion

        #region easy read properties

        /// <summary>
        /// Shows or hides channels to match the selected wiring panel: channels that exist only on
        /// the larger panel are visible only when WiringPanelSetting is Channel26, and any channel
        /// hidden this way is also set to Disabled. For example, channel 10 on the smaller panel
        /// becomes invisible and disabled, while channel 5 stays visible under either panel.
        /// Showing a channel again does not restore its previous data mode.
        /// </summary>
        internal void OnUpdateWiringPanel()
        {
            if (ChannelRates == null)
            {
                return;
            }
            foreach (ChannelRates chan in ChannelRates)
            {
                if (IsNotOnSmallWiringPanel(chan.ChannelNumber))
                {
                    chan.IsVisible = (int)WiringPanelSetting.CurrentValue == (int) WiringPanelTypeExtended.Channel26;

                    if (!chan.IsVisible)
                    {
                        chan.DataMode = SVDataMode.Disabled;
                    }
                }
                else
                {
                    chan.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// True for channels 9–12, 18–19 and every channel above 22, since the last two clauses
        /// together cover anything over 22; channels 1–8, 13–17 and 20–22 return false.
        /// </summary>
        private static bool IsNotOnSmallWiringPanel(int channelNumber)
        {
            return (channelNumber > 8 && channelNumber <= 12)
                   || (channelNumber > 17 && channelNumber <= 19)
                   || (channelNumber > 22 && channelNumber <= 26)
                   || (channelNumber > 26);
        }
        #endregion

        /// <summary>
        /// Has an EventHandler-compatible signature so it can be attached to any plain event; it
        /// only ever sets ChannelsChanged to true, never back to false.
        /// </summary>
        protected void NotifyChannelsChanged(object sender,System.EventArgs e)
        {
            ChannelsChanged = true;
        }

        #region Event Handling

        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            SensorAdvancedMode = modes.Any(x => x.Code == BELMETOAdvancedMode.nrgsensor);
        }

        public void ResetChanges(bool reset = true)
        {
            if (reset)
            {
                // Reverts the channel edits held by the collection; nothing here reverts the
                // reporting-period or wiring-panel settings.
                ChannelRates.Reset();
                // SiteSensorChange is sent directly here, so listeners are told the channels are
                // clean even though the ChannelsChanged property itself is not cleared.
                MessengerInstance.Send(false, MessengerType.SiteSensorChange);
            }
        }

        public void Saved()
        {
            // After the channels are committed, each setting's current value is copied into
            // OldValue, so later edits are compared against what was just saved.
            ChannelRates.Saved();
            ReportingPeriodSetting.OldValue = ReportingPeriodSetting.CurrentValue;
            WiringPanelSetting.OldValue = WiringPanelSetting.CurrentValue;
        }


        /// <summary>
        /// Runs on every ItemsChanged event from ChannelRates and recomputes all derived state from
        /// scratch, so the result does not depend on which property changed.
        /// </summary>
        protected void SensorPropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A wiring-panel edit counts as a pending change only while connected, whereas any
            // dirty channel or a dirty reporting period counts in every mode.
            if (ChannelRates.Where(r => r.IsDirty).Any() || ReportingPeriodSetting.IsDirty || (WiringPanelSetting.IsDirty && IsConnected))
                ChannelsChanged = true;
            else ChannelsChanged = false;

            var channelsWithInvalidEntries = ChannelRates.Where(r => r.IsInvalid);
            // The filtered sequence is materialised once, so the Any check and the loop below do
            // not each re-run the filter.
            var invalidEntriesList = channelsWithInvalidEntries as IList<ChannelRates> ?? channelsWithInvalidEntries.ToList();
            if (invalidEntriesList.Any())
            {
                var invalidityList = new List<string>();
                foreach (var channelRate in invalidEntriesList)
                {
                    // Each invalid watched property produces one line such as "Channel 3 - Offset:
                    // message", with the word Display removed from the watch key; the lines are
                    // joined with CRLF for display.
                    invalidityList.AddRange(channelRate.WatchList
                        .Where(w => w.Value.IsInvalid)
                        .Select(w => "Channel " + channelRate.ChannelDisplay + " - " + w.Key.Replace(@"Display", string.Empty) + @": " + w.Value.InvalidMessage));

                }

                ChannelEntryValidationError = string.Join("\r\n", invalidityList.ToArray());
                // The text is set before the flag so that listeners reacting to the flag already
                // see the new message.
                ChannelEntryInvalid = true;
            }
            else
            {
                ChannelEntryValidationError = string.Empty;
                ChannelEntryInvalid = false;
            }

            // The size estimate is recomputed on every change, since data mode or data type edits
            // change it.
            EstimateFileSize();
        }

        /// <summary>
        /// Must be called again after ChannelRates is replaced, because handlers are attached to a
        /// specific collection and its current items; the remove-then-add pairs keep one
        /// subscription per handler.
        /// </summary>
        protected void SetChannelRatesEvents()
        {
            ChannelRates.ItemsChanged -= SensorPropertiesChanged;
            ChannelRates.ItemsChanged += SensorPropertiesChanged;

            foreach (var obj in ChannelRates)
            {
                obj.ChannelSelected -= UpdateSelectedChannel;
                obj.ChannelSelected += UpdateSelectedChannel;
            }
        }

        protected void UpdateSelectedChannel(object sender, ChannelRates.ChannelSelectedEventArgs e)
        {
            // Events that carry no selected channel leave the current selection untouched.
            if (e != null && e.SelectedChannel != null)
            {
                SelectedChannel = e.SelectedChannel;
            }
        }
        #endregion

        /// <summary>
        /// Estimates the daily log size in kilobytes from each channel's data mode and type; the
        /// reporting period is read from ReportingPeriodSetting, and the ReportingPeriod property
        /// is not used here.
        /// </summary>
        protected void EstimateFileSize()
        {
            // The Default period is taken as 600 seconds; any other value is used as a number of
            // seconds.
            int reportingPeriod = (int)ReportingPeriodSetting.CurrentValue == (int)SVReportingPeriod.Default
                ? 600
                : (int)ReportingPeriodSetting.CurrentValue;
            int reportingPeriodMinutes = reportingPeriod / 60;

            // Worked example: 600 seconds gives 10 minutes, 1440 / 10 = 144 intervals, and the
            // time span below becomes 144 × 60 × 10 = 86400 seconds.
            int intervalsPerDay = (1440 / reportingPeriodMinutes);

            //This is the actual time length in seconds if the reportingperiod is divisible by 60
            int intervalTimeSpan = intervalsPerDay * 60 * reportingPeriodMinutes;

            float statisticBytes = 0;
            float rawBytes = 0;

            foreach (var chan in ChannelRates)
            {
                // Statistics bytes accrue in Statistical and Both modes, at a fixed byte count per
                // interval for each data type; with 144 intervals one Anem channel adds 20 × 144 =
                // 2880 bytes, and types without a case add nothing.
                if (chan.DataMode == SVDataMode.Statistical || chan.DataMode == SVDataMode.Both)
                {
                    switch (chan.DataType)
                    {
                        case SVDataType.Anem:
                            statisticBytes += 20 * intervalsPerDay;
                            break;

                        case SVDataType.Generic:
                        case SVDataType.PulseDirection:
                        case SVDataType.Event:
                            statisticBytes += 16 * intervalsPerDay;
                            break;

                        case SVDataType.Vane:
                        case SVDataType.Polarity:
                        case SVDataType.Isolation:
                            statisticBytes += 14 * intervalsPerDay;
                            break;

                        case SVDataType.Modem:
                            statisticBytes += 9 * intervalsPerDay;
                            break;

                        case SVDataType.ExtendedAnalog:
                            statisticBytes += 10 * intervalsPerDay;
                            break;

                        case SVDataType.Calculated:
                            statisticBytes += 33 * intervalsPerDay;
                            break;

                        default:
                            break;
                    }
                }

                // Raw data is counted only in Both mode, per second of the interval span; at 86400
                // seconds one Anem channel adds 86400 × 2.34 = 202176 bytes.
                if (chan.DataMode == SVDataMode.Both)
                {
                    if (chan.DataType == SVDataType.Anem)
                        rawBytes += intervalTimeSpan * 2.34f;
                    else
                        rawBytes += intervalTimeSpan * 2.075f;
                }
            }

            if (IsOfflineMode)
            {
                // Offline mode adds one more per-interval block of the same size as a Calculated
                // channel, which is 4752 bytes at 144 intervals.
                statisticBytes += 33 * intervalsPerDay;
            }
            //The caution will display red if a file size is estimated to be to large. As of now, any value over 0 for
            //raw bytes will trigger a caution since the purpose of this value is to size the file based on raw data
            //recording which can cause data corruption if # of bytes is too big.
            DisplayCaution = rawBytes > 0;

            //Combine any additional bytes required for the file other than statistics or raw data
            statisticBytes += 5052;

            // Example: one statistical Anem channel at the default period, online, gives (2880 +
            // 5052) / 1000 = 7.932 KB of statistics per day, and KbPerDay adds the raw figure to
            // that.
            StatsPerDay = statisticBytes / 1000.0f;
            RawPerDay = rawBytes / 1000.0f;

            KbPerDay = StatsPerDay + RawPerDay;
        }

        #region Initialization

        /// <summary>Initialize the CalculatedTypes list depending on supported calculation types.</summary>
        internal void InitializeCalculationTypeList()
        {
            if (SupportsDailySumCalculation)
            {
                // When daily sums are supported the full calculation list is offered, whatever the
                // isolation flag says.
                CalculatedTypes = AppCode.Utilities.Generate(EnumDataSource.FromType<CalculatedMathFunction>());
            }
            else if (SupportsIsolationCalculation)
            {
                // Entries are filtered by comparing the display name to the enum member name, so
                // only Isolation support keeps everything except DailySum.
                CalculatedTypes = AppCode.Utilities.Generate(EnumDataSource.FromType<CalculatedMathFunction>()
                    .Where(x => x.DisplayName != CalculatedMathFunction.DailySum.ToString()));
            }
            else
            {
                // With neither capability, both DailySum and Isolation are removed from the list.
                CalculatedTypes = AppCode.Utilities.Generate(EnumDataSource.FromType<CalculatedMathFunction>()
                    .Where(x => x.DisplayName != CalculatedMathFunction.DailySum.ToString() &&
                                x.DisplayName != CalculatedMathFunction.Isolation.ToString()));
            }
        }

        internal void InitializeChannelTypeLists(bool supportExtendedSensors)
        {
            // Digital inputs offer only Modem and Anem, whichever sensor variant is in use.
            DigitalDataTypes = AppCode.Utilities.Generate(
                 EnumDataSource.FromType<SVDataType>()
                    .Where(x => x.DisplayName == SVDataType.Modem.ToString() ||
                                x.DisplayName == SVDataType.Anem.ToString()));

            if (supportExtendedSensors)
            {
                // Extended sensors also get Isolation among the analog types; other sensors get
                // only Generic and ExtendedAnalog.
                AnalogDataTypes = AppCode.Utilities.Generate(
                 EnumDataSource.FromType<SVDataType>()
                    .Where(x => x.DisplayName == SVDataType.Generic.ToString() ||
                                x.DisplayName == SVDataType.ExtendedAnalog.ToString() ||
                                x.DisplayName == SVDataType.Isolation.ToString()));
            }
            else
            {
                AnalogDataTypes = AppCode.Utilities.Generate(
                 EnumDataSource.FromType<SVDataType>()
                    .Where(x => x.DisplayName == SVDataType.Generic.ToString() ||
                                x.DisplayName == SVDataType.ExtendedAnalog.ToString()));
            }

            if (supportExtendedSensors)
            {
                // With extended sensors this is the same list object as AnalogDataTypes, so it
                // holds no Vane or Polarity entries.
                AnalogAndVaneDataTypes = AnalogDataTypes;
            }
            else
            {
                // Without extended sensors, Polarity and Vane are added to the two basic analog
                // types.
                AnalogAndVaneDataTypes = AppCode.Utilities.Generate(
                    EnumDataSource.FromType<SVDataType>()
                        .Where(
                            x =>
                                (x.DisplayName == SVDataType.Generic.ToString() ||
                                 x.DisplayName == SVDataType.ExtendedAnalog.ToString() ||
                                 x.DisplayName == SVDataType.Polarity.ToString() ||
                                 x.DisplayName == SVDataType.Vane.ToString())));
            }

            if (supportExtendedSensors)
            {
                // Extended sensors get Communication on top of the extended analog set.
                ScmDataTypes = AppCode.Utilities.Generate(
                EnumDataSource.FromType<SVDataType>()
                   .Where(x => x.DisplayName == SVDataType.Generic.ToString() ||
                               x.DisplayName == SVDataType.ExtendedAnalog.ToString() ||
                               x.DisplayName == SVDataType.Isolation.ToString() ||
                               x.DisplayName == SVDataType.Communication.ToString()));
            }
            else
            {
                // Without extended sensors this shares the AnalogAndVaneDataTypes list object, so
                // both properties point at the same list.
                ScmDataTypes = AnalogAndVaneDataTypes;
            }
        }

        #endregion
    }
}
