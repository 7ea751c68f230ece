/*
 * Backs an offline configuration editor: it builds a site with no live device connection, hands
 * that one SymPROSite to the device, sensor, IPack, comm-settings and Modbus child view models,
 * and can fill them from a settings file. The file-name constructor first runs the default
 * constructor's setup, then reads the file through InstrumentationConfigController and starts
 * InitializeAsync, which callers can await through Initialization. Saving starts in OnSaveAll,
 * which asks for the sections and a target path. SaveToFileAsync then copies each child's current
 * setting values into logger, comm-settings and IPack descriptors and passes them to the
 * controller for writing. SetIPackValues chooses which IPack fields are written from the selected
 * model, and MarkAllSaved calls Saved on four of the children after a load or a successful save.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using ICommand = System.Windows.Input.ICommand;
using MessageBox = System.Windows.MessageBox;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using MessengerType = Belmeto.SymProCommon.MessengerType;
using FrequencyInterval = Belmeto.SymProCommon.FrequencyInterval;
using Duration = Belmeto.SymProCommon.Duration;
using Belmeto.Logger.Communication.SymphoniePro;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels {
    public sealed class OfflineEditorViewModel : BaseSiteViewModel, IAsyncInitialization {
        /// <summary>
        /// Only the file-name constructor assigns this, in its finally block, so it stays null when
        /// the default constructor is used alone.
        /// </summary>
        public Task Initialization { get; private set; }

        /// <summary>
        /// Writes in file mode and records the file used when the editor is loaded from a file.
        /// </summary>
        private readonly IMessageLogger _MessageLogger = new MessageLogger(MessageLogMode.File);
        private OfflineDeviceViewModel _DeviceViewModel = new OfflineDeviceViewModel();
        /// <summary>
        /// Stays null until SensorViewModel is first read; that getter then builds it from the
        /// app-wide sensor view model's capability flags.
        /// </summary>
        private OfflineSensorConfigViewModel _SensorViewModel;
        private OfflineIPackViewModel _IPackViewModel = new OfflineIPackViewModel();
        private OfflineCommSettingsViewModel _CommSettingsViewModel = new OfflineCommSettingsViewModel();
        private OfflineModbusViewModel _ModbusViewModel = new OfflineModbusViewModel();
        private string _FileName = string.Empty;
        /// <summary>
        /// The editor opens on the "Logger" control until LoadControlAsync changes it.
        /// </summary>
        private string _Loadedcontrol = "Logger";
        private RelayCommand<string> _LoadControlCommand;
        private RelayCommand _SaveAllCommand;

        public OfflineEditorViewModel(bool supportsExtendedAnalog = true) {
            OfflineEditorSupportsExtendedAnalog = supportsExtendedAnalog;
            IsSiteViewMode = false;
            IsOfflineMode = true;
            SymPROSite = new SymPROSite(0);
            SymPROSite.SetConnectedDevices(new ConnectedDevicesManager(SymPROSite.CommonDescriptor.Identification.SiteNumber));
            // With no device attached, the IPack manager gets a null interface and takes its site
            // number from the descriptor of the site just created.
            SymPROSite.ConnectedDevices.IPack = new IPackManager((IGppiSV)null, SymPROSite.CommonDescriptor.Identification.SiteNumber);
            SymPROSite.ConnectedDevices.IPack.Descriptor = new IPackDescriptor { Model = IPackModel.Unknown };
            DeviceViewModel.SymPROSite = SymPROSite;
            // Reading SensorViewModel here creates it lazily, so SymProAppContext.Instance must
            // already provide a sensor view model when this constructor runs.
            SensorViewModel.SymPROSite = SymPROSite;
            CommSettingsViewModel.SymPROSite = SymPROSite;
            // We set the CommSettingsViewModel to be connected so that the radio buttons on that page are visible in offline editor, regardless of use case or subscription level.
            CommSettingsViewModel.IsOffline = true;
            CommSettingsViewModel.IsConnected = true;
            IPackViewModel.SymPROSite = SymPROSite;
            // Runs before IPackModelList is read below. First throws InvalidOperationException if
            // that list has no CF2 entry.
            IPackViewModel.Initialize();
            // Default an empty config to CF2 so that certain options are shown by default.
            IPackViewModel.CurrentIPackModel = IPackModel.CF2;
            // Now, we must force an update to cause UI logic to apply to SelectedIPackModel.
            var selectedModel = IPackViewModel.IPackModelList.First(m => (IPackModel)m.Value == IPackModel.CF2);
            IPackViewModel.SelectedIPackModel.SetInstrumentSetting(selectedModel, selectedModel, true, "SelectedIPackModel");
            ModbusViewModel.SymPROSite = SymPROSite;
            // False marks an editor with no file behind it; the file-name constructor sets it back
            // to true.
            IPackViewModel.LgrFileLoaded = false;
            LgrController = new InstrumentationConfigController();
        }

        /// <summary>
        /// Takes the constructor argument, which defaults to true.
        /// </summary>
        public bool OfflineEditorSupportsExtendedAnalog { get; set; }

        /// <summary>
        /// Chaining to the default constructor puts every default in place first, so the file read
        /// below overwrites only what the file supplies.
        /// </summary>
        public OfflineEditorViewModel(string fileName, bool supportsExtendedAnalog) : this(supportsExtendedAnalog) {
            FileName = fileName;
            IPackViewModel.LgrFileLoaded = true;
            CommSettingsViewModel.IsCached = false;
            try {
                LgrController = new InstrumentationConfigController();
                // The file fills the device, sensor, IPack and comm-settings children;
                // ModbusViewModel is not passed in.
                LgrController.ReadSettingsFile(FileName, DeviceViewModel, SensorViewModel, IPackViewModel, CommSettingsViewModel);
                // Runs only when the read does not throw, so the wiring panel is not refreshed
                // after a failed import.
                SensorViewModel.OnUpdateWiringPanel();
            }
            // Catch issues with reading the current .ini file
            catch (Belmeto.LoggerApp.SymPro.Models.Ini.IniException iE) {
                MarkAllSaved();
                // Only IniException is handled here. The user sees its message and details under
                // the "ImportComplete" title, and construction continues. Any other exception
                // leaves the constructor after the finally block has run.
                var dlg = new Dialog(new DialogViewModel(App.GetUIString("ImportComplete"), iE.ErrorMessage,
                    iE.ErrorDetails));
                dlg.ShowDialog();
            }
            finally {
                _MessageLogger.LogActionMessage("Offline Configuration Editor loaded using the file: " + FileName);
                MarkAllSaved();
                // Assigned in finally, so Initialization is set whether or not an IniException was
                // caught.
                Initialization = InitializeAsync();
            }
        }

        /// <summary>
        /// Refreshes the device map from the values the file just loaded into DeviceViewModel.
        /// </summary>
        private async Task InitializeAsync() {
            await DeviceViewModel.UpdateMapFromCurrentValuesAsync();
        }

        /// <summary>
        /// Only the constructors assign this; the file-name constructor replaces the instance made
        /// by the default constructor.
        /// </summary>
        private InstrumentationConfigController LgrController { get; set; }
        public OfflineDeviceViewModel DeviceViewModel {
            get { return _DeviceViewModel; }
            set {
                _DeviceViewModel = value;
                RaisePropertyChanged(() => DeviceViewModel);
            }
        }

        public OfflineSensorConfigViewModel SensorViewModel {
            get {
                // Built on the first read only. The same app-wide sensor view model supplies all
                // five capability flags, and later reads return the cached instance until the
                // setter replaces it.
                return _SensorViewModel != null
                    ? _SensorViewModel
                    : _SensorViewModel = new OfflineSensorConfigViewModel(
                        SymProAppContext.Instance.GetSensorViewModel().SupportsExtendedAnalog,
                        SymProAppContext.Instance.GetSensorViewModel().SupportsIsolationCalculation,
                        SymProAppContext.Instance.GetSensorViewModel().SupportsDailySumCalculation,
                        SymProAppContext.Instance.GetSensorViewModel().SupportsMathTypeTotal,
                        SymProAppContext.Instance.GetSensorViewModel().SupportsLongControlStartingAddress);
            }
            set {
                _SensorViewModel = value;
                RaisePropertyChanged(() => SensorViewModel);
            }
        }

        public OfflineIPackViewModel IPackViewModel {
            get { return _IPackViewModel; }
            set {
                _IPackViewModel = value;
                RaisePropertyChanged(() => IPackViewModel);
            }
        }

        public OfflineCommSettingsViewModel CommSettingsViewModel {
            get { return _CommSettingsViewModel; }
            set {
                _CommSettingsViewModel = value;
                RaisePropertyChanged(() => CommSettingsViewModel);
            }
        }

        public OfflineModbusViewModel ModbusViewModel {
            get { return _ModbusViewModel; }
            set {
                _ModbusViewModel = value;
                RaisePropertyChanged(() => ModbusViewModel);
            }
        }

        public string FileName {
            get { return _FileName; }
            set {
                _FileName = value;
                RaisePropertyChanged(() => FileName);
            }
        }

        /// <summary>
        /// Overload of LoadedControl with default value of 'Logger' so the editor knows what control to display upon load.
        /// </summary>
        public override string LoadedControl {
            get { return _Loadedcontrol; }
            set {
                // Assigning the same name again raises no PropertyChanged.
                if (_Loadedcontrol.Equals(value)) return;
                else _Loadedcontrol = value;
                base.RaisePropertyChanged(() => this.LoadedControl);
            }
        }

        /// <summary>
        /// Loads the named control and announces the loading tab.
        /// </summary>
        public ICommand LoadControlCommand => _LoadControlCommand ?? (_LoadControlCommand = new RelayCommand<string>(
            async arg => await LoadControlAsync(arg)));

        /// <summary>
        /// Overridden to force the IPack page to update
        /// </summary>
        /// <param name="controlName"></param>
        protected override async Task LoadControlAsync(string controlName) {
            // The toast goes out before the switch. The finally block then sends
            // CommunicationCompleted even if the body throws, so the status indicator is always
            // released.
            MessengerInstance.Send<string>(App.GetUIString("LoadingTab"), MessengerType.ShowToast); // offline editor
            try {
                LoadedControl = controlName;
                // The following forces the page to update.
                if (LoadedControl == "IPack") {
                    RaisePropertyChanged(() => IPackViewModel.SelectedIPackModel);
                }
                // Reading the sender-name setting and writing the same value back makes its setter
                // run on every control change, whatever control is named.
                var temp = CommSettingsViewModel.SendersNameInstrumentSetting;
                CommSettingsViewModel.SendersNameInstrumentSetting = temp;
            }
            finally {
                // We don't need to "announce" offline editor is loaded, signal comm status indicator that communications completed
                MessengerInstance.Send(true, MessengerType.CommunicationCompleted);
            }
        }

        /// <summary>
        /// Save the ini to a file.  Will prompt user for filename if none exists.
        /// </summary>
        public ICommand SaveAllCommand => _SaveAllCommand ?? (_SaveAllCommand = new RelayCommand(OnSaveAll));

        /// <summary>
        /// Show prompts to collect necessary info, then save
        /// </summary>
        public async void OnSaveAll() {
            // As an async void method, this has no caller that could observe its exceptions, so
            // the catch below is the only place failures from the dialogs or the save are
            // reported.
            try {
                var saveSectionsViewModel = new SaveSectionsViewModel(SymPROSite, true, true, true);
                SymProAppContext.Instance.ShowSelectSections(saveSectionsViewModel);
                // Cancelling the section picker ends the save before any file dialog appears.
                if (!saveSectionsViewModel.ContinueSaving) {
                    return;
                }
                var initialDirectory = UserSettings.LastConfigFilePath.Value;
                uint siteNumber;
                // If the value does not parse, siteNumber stays 0. The "000000" format pads to at
                // least six digits, so site 42 gives "000042_InstrumentConfiguration_" followed by
                // today's date as yyyy-MM-dd, while 1234567 keeps all seven digits.
                uint.TryParse(DeviceViewModel.SiteNumberInstrumentSetting.CurrentValue.ToString(), out siteNumber);
                // The filter joins four resource strings with "|", which the WinForms dialog reads
                // as two description-and-pattern pairs.
                var saveFileDialog = new SaveFileDialog {
                    InitialDirectory = initialDirectory,
                    Title = App.GetUIString("SaveInstrumentConfigFile", false),
                    FileName = string.Format("{0:000000}_InstrumentConfiguration_{1}", siteNumber, DateTime.Now.ToString("yyyy-MM-dd")),
                    Filter = string.Format("{0}|{1}|{2}|{3}",
                        Resources.LoggerFiles, Resources.IniSearch, Resources.AllFiles, Resources.AllFilesExtension)
                };

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    var fileName = saveFileDialog.FileName;
                    var selectedDirectory = Path.GetDirectoryName(fileName);
                    // The chosen folder is stored before the write, so it is remembered even if
                    // the save then fails.
                    UserSettings.LastConfigFilePath.SetAndSave(selectedDirectory);
                    // The bool result is not used here. With showDialogs true, the user learns the
                    // outcome through SaveToFileAsync's own dialogs.
                    await SaveToFileAsync(saveSectionsViewModel, fileName, true);
                }
            }
            // If there is a problem validating, show the error and a button on how to get the logs, also a message box detailing the exception.
            catch (Exception e) {
                // Catches everything, including the parse and cast exceptions that SaveToFileAsync
                // throws while building descriptors outside its own try block.
                SymProAppContext.Instance.ShowError(
                    e,
                    String.Format(App.GetUIString("ErrorSavingInstrumentConfig"), e.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        /// <summary>
        /// Returns true only when SaveSettingsFile completes. Exceptions while building the
        /// descriptors happen before the try and go to the caller. Non-IniException errors inside
        /// the try also propagate, after the finally block has sent CommunicationCompleted and
        /// logged.
        /// </summary>
        private async Task<bool> SaveToFileAsync(SaveSectionsViewModel saveSectionsViewModel, String fileName, bool showDialogs) {
            App.AnalyticsMonitor.TrackFeature("Logger.SaveConfigurationFile");

            LoggerDescriptor loggerDesc = new LoggerDescriptor();
            var ipackDesc = new IPackDescriptor();
            var commSettingsDesc = new CommSettingsDescriptor();

            // The dirty flag is read first, before anything is built from the settings, to decide
            // whether comm times need the time-zone update below.
            bool hasTimeZoneChanged = DeviceViewModel.SiteTimeZoneInstrumentSetting.IsDirty;

            // Location Settings
            double elevation;
            // An unparsable elevation, latitude or longitude leaves 0 instead of raising an error.
            double.TryParse(DeviceViewModel.SiteAltInMetersInstrumentSetting.CurrentValue.ToString(), out elevation);
            double latitude;
            double.TryParse(DeviceViewModel.SiteDegLatInstrumentSetting.CurrentValue.ToString(), out latitude);
            double longitude;
            double.TryParse(DeviceViewModel.SiteDegLonInstrumentSetting.CurrentValue.ToString(), out longitude);
            uint siteNumber;
            uint.TryParse(DeviceViewModel.SiteNumberInstrumentSetting.CurrentValue.ToString(), out siteNumber);

            loggerDesc.Identification.ProjectDescription = (string)DeviceViewModel.SiteProjectInstrumentSetting.CurrentValue;
            loggerDesc.Identification.SiteDescription = (string)DeviceViewModel.SiteDescriptionInstrumentSetting.CurrentValue;
            loggerDesc.Identification.SiteNumber = siteNumber;
            // Enum.Parse throws ArgumentException if the text names no SvUnits member, and this
            // ends the save.
            loggerDesc.Identification.Units = (SvUnits)Enum.Parse(typeof(SvUnits), DeviceViewModel.SiteSvUnitsInstrumentSetting.CurrentValue.ToString());
            loggerDesc.Location.Description = (string)DeviceViewModel.SiteLocationInstrumentSetting.CurrentValue;
            loggerDesc.Location.Elevation = elevation;
            loggerDesc.Location.Latitude = latitude;
            loggerDesc.Location.Longitude = longitude;
            // decimal.Parse uses the current culture and throws FormatException on non-numeric
            // text. The result is then converted to double for the descriptor.
            loggerDesc.Location.TimeZoneOffset = (double)decimal.Parse(DeviceViewModel.SiteTimeZoneInstrumentSetting.CurrentValue.ToString());
            // The unboxing cast throws if the setting does not hold a bool.
            loggerDesc.Location.LockLocationInfo = (bool)DeviceViewModel.SiteLockLocationInfo.CurrentValue;

            //We need to adjust the comms settings if the timeZone changes
            //the times stored in the logger will be utc, and we need different local times stored at the gui so
            // that times will be displayed in UTC and the time selectors are in logger local times
            if (hasTimeZoneChanged)
                CommSettingsViewModel.UpdateTimeZoneOffset((decimal)loggerDesc.Location.TimeZoneOffset);

            // Channel Settings
            var channelRates = SensorViewModel.ChannelRates;

            // Both nullables are always given a value here. An unknown name makes Enum.Parse throw
            // before the file is touched.
            var reportingPeriod = new SVReportingPeriod?((SVReportingPeriod)Enum.Parse(typeof(SVReportingPeriod), SensorViewModel.ReportingPeriodSetting.CurrentValue.ToString()));
            var wiringPanelType = new WiringPanelTypeExtended?((WiringPanelTypeExtended)Enum.Parse(typeof(WiringPanelTypeExtended), SensorViewModel.WiringPanelSetting.CurrentValue.ToString()));

            // IPack Settings
            SetIPackValues(ipackDesc);

            // Comm Settings
            commSettingsDesc.BackupEnabled = (bool)CommSettingsViewModel.EnableBackupInstrumentSetting.CurrentValue;
            commSettingsDesc.CcEmail = (string)CommSettingsViewModel.CcEmailInstrumentSetting.CurrentValue;
            commSettingsDesc.CcEmailSecondary = (string)CommSettingsViewModel.CcEmailSecondaryInstrumentSetting.CurrentValue;
            commSettingsDesc.EmailFrequency = (FrequencyInterval)Enum.Parse(typeof(FrequencyInterval), CommSettingsViewModel.EmailFrequencyInstrumentSetting.CurrentValue.ToString());
            // These GetUtcTimeSpan calls run after the UpdateTimeZoneOffset call above, so a
            // time-zone change is applied to the comm settings before the times are read.
            commSettingsDesc.EmailTime = new TimeSpan?(CommSettingsViewModel.GetUtcTimeSpan(CommSettingsViewModel.EmailTimeInstrumentSetting.CurrentValue));
            commSettingsDesc.GpsEnabled = (bool)CommSettingsViewModel.EnableGpsInstrumentSetting.CurrentValue;
            commSettingsDesc.LoggerInitiatedFrequency = (FrequencyInterval)Enum.Parse(typeof(FrequencyInterval), CommSettingsViewModel.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue.ToString());
            commSettingsDesc.LoggerInitiatedTime = new TimeSpan?(CommSettingsViewModel.GetUtcTimeSpan(CommSettingsViewModel.LoggerInitiatedTimeInstrumentSetting.CurrentValue));
            commSettingsDesc.LoggerListeningDuration = (Duration)Enum.Parse(typeof(Duration), CommSettingsViewModel.LoggerListeningDurationInstrumentSetting.CurrentValue.ToString());
            commSettingsDesc.LoggerListeningFrequency = (FrequencyInterval)Enum.Parse(typeof(FrequencyInterval), CommSettingsViewModel.LoggerListeningFrequencyInstrumentSetting.CurrentValue.ToString());
            commSettingsDesc.LoggerListeningTime = new TimeSpan?(CommSettingsViewModel.GetUtcTimeSpan(CommSettingsViewModel.LoggerListeningTimeInstrumentSetting.CurrentValue));
            commSettingsDesc.Password = (string)CommSettingsViewModel.PasswordInstrumentSetting.CurrentValue;
            commSettingsDesc.PrimaryHostName = (string)CommSettingsViewModel.HostName1InstrumentSetting.CurrentValue;
            commSettingsDesc.PrimaryPort = (string)CommSettingsViewModel.Port1InstrumentSetting.CurrentValue;
            commSettingsDesc.RecipientsEmail = (string)CommSettingsViewModel.RecipientsEmailInstrumentSetting.CurrentValue;
            commSettingsDesc.RecipientsName = (string)CommSettingsViewModel.RecipientsNameInstrumentSetting.CurrentValue;
            commSettingsDesc.SecondaryHostName = (string)CommSettingsViewModel.HostName2InstrumentSetting.CurrentValue;
            commSettingsDesc.SecondaryPort = (string)CommSettingsViewModel.Port2InstrumentSetting.CurrentValue;
            commSettingsDesc.SendersEmail = (string)CommSettingsViewModel.SendersEmailInstrumentSetting.CurrentValue;
            commSettingsDesc.SendersName = (string)CommSettingsViewModel.SendersNameInstrumentSetting.CurrentValue;
            commSettingsDesc.SmtpPort = (string)CommSettingsViewModel.SmtpPortInstrumentSetting.CurrentValue;
            commSettingsDesc.SmtpServer = (string)CommSettingsViewModel.SmtpServerInstrumentSetting.CurrentValue;
            commSettingsDesc.SntpEnabled = (bool)CommSettingsViewModel.EnableSntpInstrumentSetting.CurrentValue;
            commSettingsDesc.SntpServer = (string)CommSettingsViewModel.SntpServerInstrumentSetting.CurrentValue;
            commSettingsDesc.SubjectLine = (string)CommSettingsViewModel.SubjectLineInstrumentSetting.CurrentValue;
            commSettingsDesc.UserName = (string)CommSettingsViewModel.UserNameInstrumentSetting.CurrentValue;

            // The toast is sent before the write; the finally block below sends the matching
            // CommunicationCompleted.
            MessengerInstance.Send<string>(App.GetUIString("SavingToConfig"), MessengerType.ShowToast);
            var caughtError = true;
            try {
                // Any advanced-mode delay is awaited before the controller writes the file.
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();
                var configController = new InstrumentationConfigController();
                // The sections the user chose in OnSaveAll go to the controller together with the
                // site, so the selection governs what is written.
                configController.SaveSettingsFile(loggerDesc, commSettingsDesc,
                    channelRates, ipackDesc, reportingPeriod,
                    wiringPanelType, fileName, true, true, true, true,
                    saveSectionsViewModel.SelectedSections, SymPROSite);
                caughtError = false;
            }
            //Catch errors specifically generated from verification
            catch (Belmeto.LoggerApp.SymPro.Models.Ini.IniException err) {
                // caughtError turns false only after the write succeeds, so MarkAllSaved is skipped
                // in the finally block on any exception, edited settings stay dirty and the method
                // returns false.
                // With showDialogs false, verification errors are reported only through the false
                // return value.
                if (showDialogs) {
                    var dlg = new Dialog(new DialogViewModel(App.GetUIString("ImportError"), err.ErrorMessage,
                        err.ErrorDetails));
                    dlg.ShowDialog();
                }
            }
            // Signal comm status indicator that communications completed
            finally {
                MessengerInstance.Send(true, MessengerType.CommunicationCompleted);
                // The "completed" line is logged on every path that reaches finally, including a
                // caught IniException.
                Messagelogger.LogActionMessage("Export to file completed using the file: " + fileName);
                if (!caughtError) {
                    MarkAllSaved();
                    if (showDialogs) {
                        // The success dialog appears only after a completed write, and only when
                        // showDialogs is true.
                        var dlg = new Dialog(new DialogViewModel(App.GetUIString("Success"),
                            App.GetUIString("SettingsSaved")),
                            false);
                        dlg.ShowDialog();
                    }
                }
            }

            return !caughtError;
        }

        /// <summary>
        /// The caller supplies a fresh descriptor. Model is always copied, and the switch then
        /// fills one of three field groups. A model not listed in any case leaves every other field
        /// at the descriptor's defaults.
        /// </summary>
        internal void SetIPackValues(IPackDescriptor iPackDesc) {
            iPackDesc.Model = IPackViewModel.CurrentIPackModel;
            switch (iPackDesc.Model) {
                // IPack2GSM
                case IPackModel.IPACK2_GSM:
                // IPackGSM
                case IPackModel.IPACK_GSM_CELLULAR: case IPackModel.IPACK_GSM_EVDO: case IPackModel.IPACK_GSM_CDMA:
                case IPackModel.IPACK_GSM_WAVECOM: case IPackModel.IPACK_CELLULAR_CDMA_EVDO: case IPackModel.IPACK_GSM_TELIT:
                // CampbellIPack
                case IPackModel.CR1000: case IPackModel.CR300_LOGGER_WITH_MODEM:
                // NoteCard
                case IPackModel.NOTECARD:
                    // Cell fields
                    iPackDesc.EnableDHCP = (bool)IPackViewModel.EnableDHCP.CurrentValue;
                    iPackDesc.BGAN = (bool)IPackViewModel.BGAN.CurrentValue;
                    // Cell-type models write no Gateway, IPAddress or SubnetMask; these are set to
                    // null.
                    iPackDesc.Gateway = null;
                    iPackDesc.GsmApn = (string)IPackViewModel.GsmApn.CurrentValue;
                    iPackDesc.Pin = (string)IPackViewModel.Pin.CurrentValue;
                    iPackDesc.IPAddress = null;
                    iPackDesc.IspPassword = (string)IPackViewModel.IspPassword.CurrentValue;
                    iPackDesc.IspUsername = (string)IPackViewModel.IspUsername.CurrentValue;
                    iPackDesc.DialString = (string)IPackViewModel.DialString.CurrentValue;
                    iPackDesc.PrimaryDNSServer = (string)IPackViewModel.PrimaryDNSServer.CurrentValue;
                    iPackDesc.SecondaryDNSServer = (string)IPackViewModel.SecondaryDNSServer.CurrentValue;
                    iPackDesc.SubnetMask = null;
                    break;

                // IPack2SV
                case IPackModel.IPACK2_SV:
                // CR300LoggerBaseModel
                case IPackModel.CR300_LOGGER_BASE_MODEM:
                    // Serial fields only.
                    iPackDesc.EnableDHCP = (bool)IPackViewModel.EnableDHCP.CurrentValue;
                    iPackDesc.BGAN = (bool)IPackViewModel.BGAN.CurrentValue;
                    iPackDesc.Gateway = null;
                    iPackDesc.GsmApn = null;
                    iPackDesc.Pin = null;
                    // Serial-type models write IPAddress and SubnetMask as empty strings rather
                    // than null, and null for the GSM-only APN and PIN.
                    iPackDesc.IPAddress = string.Empty;
                    iPackDesc.IspPassword = (string)IPackViewModel.IspPassword.CurrentValue;
                    iPackDesc.IspUsername = (string)IPackViewModel.IspUsername.CurrentValue;
                    iPackDesc.DialString = (string)IPackViewModel.DialString.CurrentValue;
                    iPackDesc.PrimaryDNSServer = (string)IPackViewModel.PrimaryDNSServer.CurrentValue;
                    iPackDesc.SecondaryDNSServer = (string)IPackViewModel.SecondaryDNSServer.CurrentValue;
                    iPackDesc.SubnetMask = string.Empty;
                    break;

                // Unknown shares the IP branch, so an unknown model is saved with the IP and Modbus
                // fields.
                case IPackModel.Unknown:

                // CR300
                case IPackModel.CR300_LOGGER_WITH_INTERNAL_MODEM: case IPackModel.CR300_MODBUSRTU_SLAVE_WITH_INTERNAL_MODEM:

                // IPack2GSMIP
                case IPackModel.IPACK2_GSMIP_TELIT:
                    // IP fields
                    iPackDesc.EnableDHCP = (bool)IPackViewModel.EnableDHCP.CurrentValue;
                    iPackDesc.BGAN = (bool)IPackViewModel.BGAN.CurrentValue;
                    // The IP group takes Gateway, IPAddress and SubnetMask from the page and nulls
                    // the dial-up fields. The check at the end restores those fields for two of
                    // its models.
                    iPackDesc.Gateway = (string)IPackViewModel.Gateway.CurrentValue;
                    iPackDesc.GsmApn = null;
                    iPackDesc.Pin = null;
                    iPackDesc.IPAddress = (string)IPackViewModel.IPAddress.CurrentValue;
                    iPackDesc.IspPassword = null;
                    iPackDesc.IspUsername = null;
                    iPackDesc.PrimaryDNSServer = (string)IPackViewModel.PrimaryDNSServer.CurrentValue;
                    iPackDesc.DialString = null;
                    iPackDesc.SecondaryDNSServer = (string)IPackViewModel.SecondaryDNSServer.CurrentValue;
                    iPackDesc.SubnetMask = (string)IPackViewModel.SubnetMask.CurrentValue;

                    // Only this branch writes the Modbus fields, so the other groups leave them at
                    // the descriptor's defaults.
                    iPackDesc.EnableModbus = (bool)IPackViewModel.Modbus.EnableModbus.CurrentValue;
                    int unused;
                    // The parse only validates; the original text is what gets stored. For
                    // example, "247" is kept as "247", "abc" becomes an empty string, and " 5"
                    // keeps its spaces, because int.TryParse allows surrounding whitespace.
                    bool modbusIpSlaveAddressTryParse = int.TryParse(IPackViewModel.Modbus.ModbusSlaveAddress.CurrentValue.ToString(), out unused);
                    iPackDesc.ModbusSlaveAddress = modbusIpSlaveAddressTryParse ? IPackViewModel.Modbus.ModbusSlaveAddress.CurrentValue.ToString() : string.Empty;
                    // The port follows the same rule: text that parses as an int is kept as
                    // written, and anything else is stored as an empty string.
                    bool modbusIpPortTryParse = int.TryParse(IPackViewModel.Modbus.ModbusPort.CurrentValue.ToString(), out unused);
                    iPackDesc.ModbusPort = modbusIpPortTryParse ? IPackViewModel.Modbus.ModbusPort.CurrentValue.ToString() : string.Empty;
                    iPackDesc.EnableModbusSecurity = (bool)IPackViewModel.Modbus.UseSecureIP.CurrentValue;
                    iPackDesc.IpAddress1 = (string)IPackViewModel.Modbus.Address1.CurrentValue;
                    iPackDesc.IpAddress2 = (string)IPackViewModel.Modbus.Address2.CurrentValue;
                    iPackDesc.IpAddress3 = (string)IPackViewModel.Modbus.Address3.CurrentValue;
                    iPackDesc.IpAddress4 = (string)IPackViewModel.Modbus.Address4.CurrentValue;
                    iPackDesc.IpAddress5 = (string)IPackViewModel.Modbus.Address5.CurrentValue;
                    iPackDesc.IpAddress6 = (string)IPackViewModel.Modbus.Address6.CurrentValue;
                    iPackDesc.IpAddress7 = (string)IPackViewModel.Modbus.Address7.CurrentValue;
                    iPackDesc.IpAddress8 = (string)IPackViewModel.Modbus.Address8.CurrentValue;
                    iPackDesc.IpAddress9 = (string)IPackViewModel.Modbus.Address9.CurrentValue;
                    iPackDesc.IpAddress10 = (string)IPackViewModel.Modbus.Address10.CurrentValue;

                    // Of the IP-group models, only these two also get the cell fields. Unknown and
                    // CR300_LOGGER_WITH_INTERNAL_MODEM keep APN, PIN, ISP credentials and dial
                    // string as null.
                    if (iPackDesc.Model == IPackModel.CR300_MODBUSRTU_SLAVE_WITH_INTERNAL_MODEM || iPackDesc.Model == IPackModel.IPACK2_GSMIP_TELIT) {
                        // Cell fields
                        iPackDesc.GsmApn = (string)IPackViewModel.GsmApn.CurrentValue;
                        iPackDesc.Pin = (string)IPackViewModel.Pin.CurrentValue;
                        iPackDesc.IspPassword = (string)IPackViewModel.IspPassword.CurrentValue;
                        iPackDesc.IspUsername = (string)IPackViewModel.IspUsername.CurrentValue;
                        iPackDesc.DialString = (string)IPackViewModel.DialString.CurrentValue;
                    }
                    break;
            }
        }

        /// <summary>
        /// The offline editor does nothing on Reset.
        /// </summary>
        public override void Reset() {
        }

        /// <summary>
        /// Calls Saved on the IPack, device, comm-settings and sensor children but not on
        /// ModbusViewModel. Reading SensorViewModel here creates it if it does not yet exist.
        /// </summary>
        public void MarkAllSaved() {
            IPackViewModel.Saved();
            DeviceViewModel.Saved();
            CommSettingsViewModel.Saved();
            SensorViewModel.Saved();
        }
    }
}
