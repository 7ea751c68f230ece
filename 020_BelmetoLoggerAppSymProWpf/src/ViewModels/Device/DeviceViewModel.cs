/*
 * Backs the device tab for one SymPRO site. It shows the connected logger's memory, card and data
 * state as pie charts, and it keeps a ticking estimate of the logger clock. It also runs package
 * retrieval, site descriptor reads and writes, clock setting, data deletion and PIN or encryption
 * changes. Most logger writes follow one shape: a waiting message, an advanced mode delay, the
 * logger call, an action log entry, and a Loading message in a finally block. Package lists are
 * computed lazily from the site data store and the logger's package status and then cached.
 * Setting DataPieChart to null drops those caches, and UpdateLoggerInfo is the common refresh
 * after actions that change logger memory.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using GalaSoft.MvvmLight.Command;

using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using Belmeto.PortalStrings;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository;

using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.LoggerApp.SymPro.Models.ConnectionLog;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;
    /// <summary>
    /// The view model that provides the logic for interacting with the device tab
    /// </summary>
    public class DeviceViewModel : BaseDeviceViewModel
    {

        #region fields

        /// <summary>
        /// Fires RefreshLoggerPseudoTime every 250 ms from construction on, so the bound clock
        /// displays advance about four times a second without querying the logger.
        /// </summary>
        private System.Threading.Timer _LoggerTimeRefresh;
        /// <summary>
        /// PC UTC time minus logger UTC time, as measured by UpdateLoggerDriftAsync. It is
        /// subtracted in LoggerLocalTime so the display follows the logger's own clock rather than
        /// the PC's.
        /// </summary>
        private TimeSpan _LoggerDriftOffset = TimeSpan.Zero;
        /// <summary>
        /// Site time zone as hours and minutes. UpdateTimeZoneOffset builds it from the time zone
        /// setting, and both clock properties add it to UTC.
        /// </summary>
        private TimeSpan _LoggerTimeZoneOffset = TimeSpan.Zero;

        private SiteDescriptors _SiteDescriptors;
        private IPackConfig _IpackConfig;
        private IMessageBoxPresenter _messageBoxPresenterPresenter;

        /// <summary>
        /// Security flags copied from the logger descriptor by UpdateSecurityInfoAsync. Assigning
        /// them here does not change anything on the logger.
        /// </summary>
        private bool _IsPINEnabled = false;
        private bool _IsEncryptionEnabled = false;

        private LoggerCardStatusInfo _CardStatus;
        private LoggerPackageStatusInfo _PackageStatus;
        private PieChartViewModel _SDCardPieChart;
        private PieChartViewModel _InternalMemoryPieChart;

        private bool _InternalMemoryPieChartVisible;
        private bool _ShowInternalMemoryPieChart;

        /// <summary>
        /// Lazy caches: AllSitePackages, LoadedPackages and MissingPackages fill these on first
        /// read, and the DataPieChart setter clears them when it is given null.
        /// </summary>
        private IEnumerable<Package> _AllSitePackages;
        private List<int> _LoadedPackages;
        private List<int> _MissingPackages;
        private DateTime? _RetrieveStartDate;
        private DateTime? _RetrieveEndDate;

        /// <summary>
        /// When true, the logger's open package counts as one more missing package, and retrieval
        /// closes that package before downloading.
        /// </summary>
        private bool _IncludeNotClosedFile = false;

        private PieChartViewModel _DataPieChart;

        private RelayCommand _GetMissingPackages;
        private RelayCommand _retrieveByDateRange;
        private bool _importAfterRetrieve;
        private bool _doNotRetrieveExistingFiles;
        private RelayCommand _ReadSiteInfoDescriptors;
        private RelayCommand _ReadSiteLocationDescriptors;
        private RelayCommand _UpdateSiteInfoDescriptors;
        private RelayCommand _UpdateSiteLocationDescriptors;
        private RelayCommand _TimeZoneChange;
        private RelayCommand<ISymPROSite> _RemoteConnectCommand;
        private RelayCommand<ISymPROSite> _RemoteSettingsCommand;
        private RelayCommand _CancelCommand;
        private RelayCommand _UpgradeFirmwareCommand;
        private RelayCommand _SetLoggerClockCommand;
        private RelayCommand _deleteMeasurementDataCommand;
        private bool _isDeleteMeasurementDataCommandVisible;
        /// <summary>
        /// Receives the two feature names below. The one-argument constructor wires it to
        /// TrackFeatureViaAnalytics, while the full constructor lets the caller pass any action.
        /// </summary>
        internal Action<string> TrackFeatureAction;
        private readonly IUserSettingsWrapper _userSettingsWrapper;
        /// <summary>
        /// Feature names passed to TrackFeatureAction when deletion is requested and when it is
        /// confirmed. The confirmed name is also written to the message log.
        /// </summary>
        internal const string DeleteLoggerInternalMeasurementDataClicked = "Delete.Logger.Internal.Measurement.Data.Clicked";
        internal const string DeleteLoggerInternalMeasurementDataConfirmed = "Delete.Logger.Internal.Measurement.Data.Confirmed";
        private RelayCommand _SetEncryptionCommand;
        private RelayCommand _SetPINCommand;
        private RelayCommand _DisableEncryptionCommand;
        private RelayCommand<uint> _WritePinToLoggerCommand;
        private RelayCommand _DisablePinCommand;




        #endregion fields

        #region constructors

        /// <summary>
        /// Creates the view model with no site. The timer and setting handlers are still wired, but
        /// members that dereference SymPROSite, such as DataPieChart, expect a site to be assigned
        /// later.
        /// </summary>
        public DeviceViewModel()
            : this
                (null) {}

        /// <summary>
        /// Uses the application context as the message box presenter, analytics for feature
        /// tracking, a silent message logger and the stored user settings.
        /// </summary>
        public DeviceViewModel(ISymPROSite site)
            : this
            (site,
            (IMessageBoxPresenter)SymProAppContext.Instance,
            TrackFeatureViaAnalytics,
            new MessageLogger(MessageLogMode.Silent),
            new UserSettingsWrapper()) {}

        /// <summary>
        /// Full constructor with injected collaborators. The two retrieval options and the delete
        /// command visibility start from the user settings, and handlers are attached to the site,
        /// its logger and the location settings.
        /// </summary>
        public DeviceViewModel(ISymPROSite site, IMessageBoxPresenter messageBoxPresenter,
            Action<string> trackFeatureAction, IMessageLogger messageLogger, IUserSettingsWrapper userSettingsWrapper)
            : base(messageLogger)
        {


            this.MessageBoxPresenterPresenter = messageBoxPresenter;
            this.TrackFeatureAction = trackFeatureAction;
            _userSettingsWrapper = userSettingsWrapper;

            // Assigned through the properties, whose setters write back to _userSettingsWrapper
            // only when the value differs from the field, which starts false.
            ImportAfterRetrieve = _userSettingsWrapper.ImportAfterRetrieve;
            DoNotRetrieveExistingFiles = _userSettingsWrapper.DoNotRetrieveExistingFiles;

            this.SymPROSite = site;

            // Without a site, no logger or descriptor events are attached, so later logger updates
            // never reach this instance.
            if (SymPROSite != null) {

                if (SymPROSite.HasLogger()) {
                    // Each logger info update makes UpdateLoggerInfoAsync re-query the logger and
                    // rebuild the charts.
                    SymPROSite.ConnectedDevices.Logger.UpdateLoggerInfo += UpdateLoggerInfoAsync;
                }

                SymPROSite.CommonDescriptorUpdatedEvent += CommonDescriptorUpdatedHandler;
            }

            TimerCallback timerDelegate = new TimerCallback(RefreshLoggerPseudoTime);
            // Due time 0 and period 250 ms. The callback runs on a thread-pool thread and only
            // raises property change notifications.
            _LoggerTimeRefresh = new Timer(timerDelegate, null, 0, 250);

            // Latitude, longitude and lock edits are forwarded as changes of the display
            // properties that depend on them.
            SiteDegLatInstrumentSetting.PropertyChanged += SiteDegLatInstrumentSetting_PropertyChanged;
            SiteDegLonInstrumentSetting.PropertyChanged += SiteDegLonInstrumentSetting_PropertyChanged;
            SiteLockLocationInfo.PropertyChanged += SiteLockLocationInfo_PropertyChanged;
            // A deletion through DeleteMeasurementData triggers a package status re-query and a
            // chart refresh through this handler.
            this.MeasurementDataDeleted += OnMeasurementDataDeletedAsync;
            IsDeleteMeasurementDataCommandVisible = _userSettingsWrapper.IsDeleteMeasurementDataEnabled;
            // Advanced mode sets broadcast through the messenger decide whether the delete command
            // is shown.
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, OnAdvancedModeChange);
        }


        void SiteLockLocationInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the setting's CurrentValue is forwarded. Other property names
            // raised by the setting are ignored.
            if (e.PropertyName == "CurrentValue")
            {
                RaisePropertyChanged("SiteLockLocationInfo");
            }
        }

        void SiteDegLonInstrumentSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                RaisePropertyChanged("SiteLongitudeDisplay");
            }
        }

        void SiteDegLatInstrumentSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                RaisePropertyChanged("SiteLatitudeDisplay");
            }
        }


        /// <summary>
        /// Forwards the site's descriptor change so bindings to CommonDescriptor read it again.
        /// </summary>
        void CommonDescriptorUpdatedHandler(object sender, EventArgs e)
        {
            RaisePropertyChanged("CommonDescriptor");
        }

        public CommonDescriptor CommonDescriptor
        {
            get
            {
                // Returns null when no site is assigned, so bindings show nothing instead of
                // failing.
                return SymPROSite == null ? null : SymPROSite.CommonDescriptor;
            }
        }
        #endregion constructors

        #region event handlers

        /// <summary>
        /// Refreshes the logger data when the connected logger reports updated information
        /// </summary>
        public async void UpdateLoggerInfoAsync(object sender, EventArgs e)
        {
            // Acts only while the logger tab is the loaded control and this site has a logger. In
            // every case, the two date text properties below are re-raised.
            if (SymProAppContext.Instance.GetSiteViewModel().LoadedControl == "Logger" && SymPROSite.ConnectedDevices.HasLogger()){

                //Look to see if it is the same device as the one that was active.
                SiteViewModel site = SymProAppContext.Instance.GetSiteViewModel();
                // The site view model may hold a different site. Comparing serial numbers keeps
                // this instance from querying a logger other than the one on screen.
                if (site.SymPROSite.HasLogger() && SymPROSite.HasLogger() &&
                    site.SymPROSite.ConnectedDevices.Logger.Descriptor.SerialNumber == SymPROSite.ConnectedDevices.Logger.Descriptor.SerialNumber)
                    {

                    try
                    {
                        // Re-reads the logger's data, passing the RawFileSearch resource, before
                        // the charts are rebuilt.
                        await SymPROSite.ConnectedDevices.Logger.QueryLoggerDataAsync(Properties.Resources.RawFileSearch);
                    }
                    catch (GppiException gpe)
                    {
                        // Communication errors from either layer get the communication error
                        // dialog. Any other exception gets the generic memory status error, and
                        // none of them is rethrown.
                        SymProAppContext.Instance.ShowCommError(gpe);
                    }
                    catch (SymComException comex)
                    {
                        SymProAppContext.Instance.ShowCommError(comex);
                    }
                    catch (Exception ex)
                    {
                        SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorReadingMemoryStatus", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
                    }

                    // Runs after a failed query as well, so the charts then show whatever status
                    // the logger object already holds.
                    UpdateLoggerInfo();
                }
            }

            RaisePropertyChanged("OldestPackageDate");
            RaisePropertyChanged("AvailableRetrievalData");

        }


        #endregion event handlers

        /// <summary>
        /// Re-render all of the logger information in the device tab
        /// </summary>

        public void UpdateLoggerInfo()
        {
            // Without a logger nothing is rebuilt, but SymPROSite is still re-raised at the end.
            if (this.Logger != null)
            {
                //Update package status
                this.PackageStatus = this.Logger.PackageStatusInfo;

                if (PackageStatus != null)
                {
                    // A new chart object is built on each call and swapped in whole, so the view
                    // never shows a half-filled chart.
                    PieChartViewModel pcv = new PieChartViewModel(App.GetUIString("InternalMemory", false));
                    pcv.DataPoints.Clear();
                    // The used slice goes through NumberFormat so tiny values keep their decimals:
                    // 0.005 MB shows as 0.005 and 1234.56 MB as 1,234.6. The free slice uses the
                    // fixed "#,###.0" format instead.
                    pcv.AddDataPoint(PackageStatus.InternalMemoryUsedMB, App.GetUIString("Unsent", false) + " " + PackageStatus.InternalMemoryUsedMB.ToString(NumberFormat(PackageStatus.InternalMemoryUsedMB)) + " " + App.GetUIString("MegabyteAbbr", false), new SolidColorBrush((Color)Application.Current.Resources["PieChartColor1"]));
                    pcv.AddDataPoint(PackageStatus.InternalMemoryAvailableMB, App.GetUIString("Free", false) + " " + PackageStatus.InternalMemoryAvailableMB.ToString("#,###.0") + " " + App.GetUIString("MegabyteAbbr", false), Brushes.LightGray);

                    // The chart is assigned through the application's UI dispatcher, because
                    // this method runs from timer, event and async continuations.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.InternalMemoryPieChart = pcv;
                    }));
                }

                //Update card status
                this.CardStatus = this.Logger.CardStatusInfo;

                if (CardStatus != null)
                {
                    PieChartViewModel pcv = new PieChartViewModel(App.GetUIString("SDCard", false));

                    // The label text is formatted with the RawFileSearch resource as its first
                    // argument and the literal placeholders {1} to {4} for the remaining
                    // arguments.
                    pcv.AddDataPoint(CardStatus.SDMemoryUsedMB, App.GetUIStringFormatted("Files", false, Properties.Resources.RawFileSearch, "{1}", "{2}", "{3}", "{4}") + " " + CardStatus.SDMemoryUsedMB.ToString(NumberFormat(CardStatus.SDMemoryUsedMB)) + " " + App.GetUIString("MegabyteAbbr", false), new SolidColorBrush((Color)Application.Current.Resources["PieChartColor1"]));
                    // "Other" gets a slice only when it is more than 5% of card capacity, where
                    // capacity is converted from bytes to MB by dividing by 1,000,000. For an
                    // 8,000,000,000-byte card (8000 MB), 500 MB of other data gives 0.0625 and is
                    // shown. 300 MB gives 0.0375 and is left out.
                    if ((CardStatus.SDMemoryOtherMB / (CardStatus.CapacityInBytes / 1000000.0)) > .05)
                    {
                        pcv.AddDataPoint(CardStatus.SDMemoryOtherMB, App.GetUIString("Other", false) + " " + CardStatus.SDMemoryOtherMB.ToString(NumberFormat(CardStatus.SDMemoryOtherMB)) + " " + App.GetUIString("MegabyteAbbr", false), new SolidColorBrush((Color)Application.Current.Resources["PieChartColor2"]), App.GetUIString("OtherNonRLDMessage", false));
                    }
                    pcv.AddDataPoint(CardStatus.SDMemoryFreeMB, App.GetUIString("Free", false) + " " + CardStatus.SDMemoryFreeMB.ToString("#,###.#") + " " + App.GetUIString("MegabyteAbbr", false), Brushes.LightGray);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SDCardPieChart = pcv;

                        // The internal memory chart is visible when no card is present, when the
                        // user chose to show it, or when data deletion is enabled in settings.
                        // CardStatus is read when the dispatcher runs this action, not when the
                        // action was queued.
                        this.InternalMemoryPieChartVisible = (!CardStatus.Present || (ShowInternalMemoryPieChart || this._userSettingsWrapper.IsDeleteMeasurementDataEnabled));
                    }));


                }

            }

            // Raised on every call, with or without a logger, so site bindings refresh.
            RaisePropertyChanged("SymPROSite");
        }

        /// <summary>
        /// Initializes the view model and optionally reloads the logger device and security information.
        /// <param name="loadLoggerVals">indicator of whether or not to execute logger specific additional code</param>
        /// </summary>
        public async Task InitializeAsync(bool loadLoggerVals = false)
        {

            // Base initialization runs first in every case. Logger reads follow only when
            // requested.
            Initialize();

            // Skips the logger reads while the site still needs authentication. SymPROSite must be
            // non-null here whenever loadLoggerVals is true.
            if (loadLoggerVals && !this.SymPROSite.AuthenticationRequired())
            {
                if (SymPROSite.IsConnectedOrCached)
                {
                    // Device info is read only for a connected or cached logger. Security info is
                    // refreshed either way.
                    await SymPROSite.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();
                }

                await UpdateSecurityInfoAsync(SymPROSite);

                RaisePropertyChanged("SymPROSite");
                RaisePropertyChanged("Logger");
            }
        }

        /// <summary>
        /// A reference to the connected logger
        /// </summary>
        public LoggerDescriptor Logger
        {
            get{
                // Null when the site, its device set or its logger is missing. Callers test Logger
                // against null before reading status info from it.
                return SymPROSite == null || SymPROSite.ConnectedDevices == null || SymPROSite.ConnectedDevices.Logger == null ? null : SymPROSite.ConnectedDevices.Logger.Descriptor;
            }
        }

        public SiteDescriptors SiteDescriptors
        {
            get
            {
                return _SiteDescriptors;
            }
            set
            {
                // Reference comparison, so assigning the same object raises nothing.
                if (_SiteDescriptors != value)
                {
                    _SiteDescriptors = value;
                    RaisePropertyChanged("SiteDescriptors");
                }
            }
        }

        internal IPackConfig IPackConfig
        {
            get
            {
                return _IpackConfig;
            }
            set {
                if (_IpackConfig != value)
                {
                    _IpackConfig = value;
                    RaisePropertyChanged("IPackConfig");
                }
            }
        }

        private IMessageBoxPresenter MessageBoxPresenterPresenter
        {
            get
            {
                // Created on first read when no presenter is held. The shorter constructors pass
                // the application context, so this default applies only after null was passed or
                // assigned.
                return _messageBoxPresenterPresenter ?? (_messageBoxPresenterPresenter = new MessageBoxPresenterPresenter());
            }

            set
            {
                _messageBoxPresenterPresenter = value;
            }
        }


        #region Time, Power and "Site" Data

        public DateTime LoggerLocalTime
        {
            get
            {
                // Logger clock estimate: UTC now, shifted into site time, minus the drift. If the
                // PC reads 12:00:10 UTC and the logger reads 12:00:00, the drift is 10 s, and with
                // a +2 h zone this shows 14:00:00.
                return DateTime.UtcNow + LoggerTimeZoneOffset - LoggerDriftOffset;
            }
        }

        public TimeSpan LoggerDriftOffset
        {
            get
            {
                return _LoggerDriftOffset;
            }
            set
            {
                // There is no change check, so each assignment re-raises LoggerLocalTime.
                _LoggerDriftOffset = value;
                RaisePropertyChanged("LoggerLocalTime");

            }
        }

        public TimeSpan LoggerTimeZoneOffset
        {
            get
            {
                return _LoggerTimeZoneOffset;
            }
            set
            {
                // Both clock properties depend on the zone, so both are re-raised.
                _LoggerTimeZoneOffset = value;
                RaisePropertyChanged("LoggerLocalTime");
                RaisePropertyChanged("PcTimeLoggerLocal");

            }
        }

        public DateTime PcTimeLoggerLocal
        {
            get
            {
                // PC time in the site zone with no drift applied. Shown beside LoggerLocalTime,
                // their difference is the measured drift.
                return DateTime.UtcNow + LoggerTimeZoneOffset;
            }
        }

        public bool IsPINEnabled
        {
            get
            {
                return _IsPINEnabled;
            }
            set
            {
                _IsPINEnabled = value;
                RaisePropertyChanged("IsPINEnabled");
            }
        }


        public bool IsEncryptionEnabled
        {
            get
            {
                return _IsEncryptionEnabled;
            }
            set
            {
                _IsEncryptionEnabled = value;
                RaisePropertyChanged("IsEncryptionEnabled");
            }
        }


        public LoggerCardStatusInfo CardStatus
        {
            get
            {
                return _CardStatus;
            }
            set
            {
                _CardStatus = value;
                RaisePropertyChanged("CardStatus");
            }
        }

        public LoggerPackageStatusInfo PackageStatus
        {
            get
            {
                return _PackageStatus;
            }
            set
            {
                // The two dependent text properties are re-raised together with the status itself.
                _PackageStatus = value;
                RaisePropertyChanged("PackageStatus");
                RaisePropertyChanged("OldestPackageDate");
                RaisePropertyChanged("AvailableRetrievalData");
            }
        }

        public PieChartViewModel SDCardPieChart
        {
            get
            {
                return _SDCardPieChart;
            }
            set
            {
                _SDCardPieChart = value;
                RaisePropertyChanged("SDCardPieChart");
            }
        }


        public PieChartViewModel InternalMemoryPieChart
        {
            get
            {
                return _InternalMemoryPieChart;
            }
            set
            {
                _InternalMemoryPieChart = value;
                RaisePropertyChanged("InternalMemoryPieChart");
            }
        }

        /// <summary>
        /// Chooses decimals by size: three below 0.01, two below 0.1 and one otherwise, all with
        /// thousands separators. For example, 0.05 gets "#,##0.00" and shows as 0.05.
        /// </summary>
        string NumberFormat(double val)
        {
            string nf = "#,##0.0";
            if (val < .01)
            {
                nf = "#,##0.000";
            }
            else if (val < .1)
            {
                nf = "#,##0.00";
            }
            return nf;
        }

        public bool InternalMemoryPieChartVisible
        {
            get
            {
                return _InternalMemoryPieChartVisible;
            }

            set
            {
                _InternalMemoryPieChartVisible = value;
                RaisePropertyChanged("InternalMemoryPieChartVisible");
            }
        }

        public bool ShowInternalMemoryPieChart
        {
            get
            {
                return _ShowInternalMemoryPieChart;
            }

            // Stores the choice and recomputes InternalMemoryPieChartVisible with the same rule as
            // UpdateLoggerInfo. Before any card status exists, the chart is always shown.
            set
            {
                _ShowInternalMemoryPieChart = value;
                if (CardStatus != null)
                {
                    InternalMemoryPieChartVisible = (!CardStatus.Present || (_ShowInternalMemoryPieChart || this._userSettingsWrapper.IsDeleteMeasurementDataEnabled));
                }
                else {
                    InternalMemoryPieChartVisible = true;
                }

                RaisePropertyChanged("ShowInternalMemoryPieChart");
            }
        }

        IEnumerable<Package> AllSitePackages
        {
            get
            {
                if (_AllSitePackages == null)
                {
                    // The store is queried once and cached. It is reset when DataPieChart is set
                    // to null, so packages imported later are seen after that refresh.
                    _AllSitePackages = SymPROSite.HasDataStore() ? ((IDataStoreQuery)SymPROSite.DataStore).GetAllPackages() : Enumerable.Empty<Package>();
                }

                return _AllSitePackages;
            }
        }

        public List<int> LoadedPackages
        {
            get
            {
                // Built once from the package numbers in the store. Assigning null makes the next
                // read rebuild it.
                if (_LoadedPackages == null)
                {
                    _LoadedPackages = new List<int>();
                    foreach (Package package in AllSitePackages)
                    {
                        _LoadedPackages.Add(package.Number);
                    }
                }

                return _LoadedPackages;
            }

            set
            {
                _LoadedPackages = value;
                RaisePropertyChanged("LoadedPackages");
            }
        }

        public List<int> MissingPackages
        {
            get
            {
                // Without package status, a new empty list is returned on each read and is not
                // cached, so items added to that list are not kept.
                if (this.PackageStatus == null)
                {
                    return new List<int>();
                }

                if (_MissingPackages == null)
                {
                    _MissingPackages = new List<int>();

                    // Walks every number from PackageNumberOldestSent to PackageNumberMostRecent
                    // inclusive and keeps those absent from the store. With oldest 5, most recent
                    // 8 and a store holding 5 and 7, the result is [6, 8]. The i < uint.MaxValue
                    // bound keeps the counter from wrapping to zero. Each step scans
                    // AllSitePackages, so cost grows with range length times store size.
                    for (uint i = PackageStatus.PackageNumberOldestSent; i <= PackageStatus.PackageNumberMostRecent && i < uint.MaxValue; i++)
                    {
                        if (!AllSitePackages.Any(p => p.Number == i))
                        {
                            _MissingPackages.Add((int)i);
                        }
                    }

                    // Raised on the first computation so the count binding follows the freshly
                    // built list.
                    RaisePropertyChanged("MissingPackagesIncludingUnclosed");
                }

                return _MissingPackages;
            }

            set
            {
                // Assigning null, as the DataPieChart setter does, forces a rebuild on the next
                // read.
                _MissingPackages = value;
                RaisePropertyChanged("MissingPackages");
                RaisePropertyChanged("MissingPackagesIncludingUnclosed");
            }

        }

        /// <summary>
        /// Indicates whether the logger has packages or is empty
        /// </summary>
        public bool LoggerHasPackages
        {
            get
            {
                if (this.PackageStatus == null)
                {
                    return false;
                }

                // A most recent number of uint.MaxValue is taken as no package. Including the open
                // package still counts as having packages.
                return this.PackageStatus.PackageNumberMostRecent != uint.MaxValue || IncludeNotClosedFile;
            }
        }

        public int MissingPackagesIncludingUnclosed
        {
            get
            {
                if (IncludeNotClosedFile)
                {
                    // The open package adds one when it is to be included, so 3 missing plus the
                    // open package gives 4.
                    return MissingPackages.Count + 1;
                }

                return MissingPackages.Count;
            }
        }

        public Boolean OkToRetrieve
        {
            get
            {
                // True when at least one package, counting the open one, is waiting.
                if (this.MissingPackagesIncludingUnclosed > 0)
                {
                    return true;
                }

                return false;
            }
        }

        public DateTime? RetrieveStartDate
        {
            get
            {
                return _RetrieveStartDate;
            }

            set
            {
                _RetrieveStartDate = value;
                RaisePropertyChanged("RetrieveStartDate");
            }
        }

        public String AvailableRetrievalData
        {
            get
            {
                // Fills the localized template with the oldest package date and today's local
                // date, both as yyyy-MM-dd. The oldest date is an empty string when it is unknown.
                return String.Format(App.GetUIString("DataAvailableFrom", false), OldestPackageDate, DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        public String OldestPackageDate
        {
            get
            {
                // Any missing piece yields an empty string instead of a date.
                if (this.Logger == null || PackageStatus == null || PackageStatus.OldestPackageDate == null)
                {

                    return String.Empty; 
                }
                else
                {
                    // Shifts the stored time by the logger's time zone hours before taking the
                    // date. A time of 03:00 with an offset of -5 therefore shows the previous day.
                    return PackageStatus.OldestPackageDate.Value.AddHours((double)Logger.Location.TimeZoneOffset).ToString("yyyy-MM-dd");
                }
            }
        }

        public DateTime? RetrieveEndDate
        {
            get
            {
                return _RetrieveEndDate;
            }

            set
            {
                _RetrieveEndDate = value;
                RaisePropertyChanged("RetrieveEndDate");
            }
        }

        public Boolean IncludeNotClosedFile
        {
            get
            {
                return _IncludeNotClosedFile;
            }
            set
            {
                _IncludeNotClosedFile = value;
                RaisePropertyChanged("IncludeNotClosedFile");
            }
        }



        public PieChartViewModel DataPieChart
        {
            get
            {
                if (_DataPieChart == null)
                {
                    // Built once: an Imported slice sized by the loaded package count, then a Not
                    // imported slice sized by the missing count, plus one when the open package is
                    // included.
                    _DataPieChart = new PieChartViewModel(App.GetUIString("Data", false));
                    // The two branches differ only in the last text argument, chosen by whether
                    // the site has a data store.
                    if (SymPROSite.DataStore == null)
                    {
                        _DataPieChart.AddDataPoint(LoadedPackages.Count(), App.GetUIString("Imported", false) + " " + LoadedPackages.Count().ToString(), Brushes.Green, App.GetUIString("NoSiteFile", false));
                    }
                    else
                    {
                        _DataPieChart.AddDataPoint(LoadedPackages.Count(), App.GetUIString("Imported", false) + " " + LoadedPackages.Count().ToString(), Brushes.Green, App.GetUIString("PreviouslyImportedMessage", false));
                    }

                    int missing = MissingPackages.Count();

                    if (IncludeNotClosedFile)
                    {
                        missing++;
                    }

                    // With nothing loaded and nothing missing, both counts are zero. A gray slice
                    // of weight 1 keeps the chart from being empty, while its label still reads 0.
                    if (missing == 0 && !LoadedPackages.Any())
                    {
                        _DataPieChart.AddDataPoint(1, App.GetUIString("NotImported", false) + " " + missing.ToString(), Brushes.LightGray, App.GetUIString("FoundInLoggerNotSiteMessage", false));
                    }
                    else
                    {
                        _DataPieChart.AddDataPoint(missing, App.GetUIString("NotImported", false) + " " + missing.ToString(), Brushes.GreenYellow, App.GetUIString("FoundInLoggerNotSiteMessage", false));
                    }
                }

                return _DataPieChart;
            }

            set
            {
                _DataPieChart = value;

                //If we set the pie chart to null, then we want to force the Missing Packages and Loaded Packages properties to also be null, so they get refreshed.
                if (_DataPieChart == null)
                {
                    _AllSitePackages = null;
                    LoadedPackages = null;
                    MissingPackages = null;
                }

                RaisePropertyChanged("DataPieChart");
            }
        }

        /// <summary>
        /// Command to get missing packages from the logger.
        /// </summary>
        public ICommand GetMissingPackages
        {
            get{
                // Commands are created on first read and cached, so every binding gets the same
                // instance. Each command property below follows this pattern.
                if (_GetMissingPackages != null)
                {
                    return _GetMissingPackages;
                }

                // RelayCommand takes a void delegate, so this lambda is async void. An exception
                // not caught inside the awaited task is rethrown on the calling context.
                _GetMissingPackages = new RelayCommand(async () => await OnGetMissingPackagesAsync());

                return _GetMissingPackages;
            }
        }

        /// <summary>
        /// Does nothing unless packages are missing or the open package is included. Otherwise it
        /// closes the open package if needed, checks for local copies, opens the import window and
        /// refreshes the charts.
        /// </summary>
        private async Task OnGetMissingPackagesAsync()
        {

            // just in case.
            if (MissingPackages.Any() || IncludeNotClosedFile)
            {
                //if we have an unclosed item to include, close the package
                if (IncludeNotClosedFile)
                {
                    try
                    {
                        // Closing makes the open package retrievable. The status is then queried
                        // again so PackageNumberMostRecent names the package just closed.
                        this.SymPROSite.ConnectedDevices.Logger.ClosePackage();
                        await this.SymPROSite.ConnectedDevices.Logger.QueryLoggerPackageStatusAsync(Properties.Resources.RawFileSearch, SymPROSite);
                    }
                    catch (GppiException gpe)
                    {
                        SymProAppContext.Instance.ShowCommError(gpe);
                    }
                    catch (SymComException comex)
                    {
                        SymProAppContext.Instance.ShowCommError(comex);
                    }
                    catch (Exception ex)
                    {
                        SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorReadingMemoryStatus", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
                    }

                    // Read even after a failed close or query, in which case it holds the earlier
                    // status value.
                    uint packageNumber = Logger.PackageStatusInfo.PackageNumberMostRecent;
                    
                    // Adds to the cached MissingPackages list that the download below uses. The
                    // flag is then cleared so the package is not counted twice.
                    MissingPackages.Add((int)packageNumber);    // Add to download list
                    
                    IncludeNotClosedFile = false;
                }

                // Looks for raw files of these packages that already exist under the raw data path
                // for this site number.
                List<string> existingLocalFiles = await AppCode.Utilities.LocalFilesAsync(_userSettingsWrapper.RawDataPath, SymPROSite.CommonDescriptor.Identification.SiteNumber, MissingPackages);

                if (existingLocalFiles.Count > 0)
                {
                    // Any files found are listed to the user before the download window opens.
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("LocalFilesFoundMessage", false) + "\r\n" + string.Join("\r\n", existingLocalFiles.ToArray()));
                }

                if (MissingPackages.Count > 0)
                {
                    // The same list serves as both the packages to download and the packages to
                    // import. It is emptied afterwards, so MissingPackages reads as empty until
                    // the caches are dropped.
                    SymProAppContext.Instance.ShowImportDataWindow(MissingPackages, MissingPackages, SymProAppContext.Instance.SymPROSiteManager, SymPROSite);
                    MissingPackages.Clear();
                }

                // Files already on disk are offered for import only when import after retrieve is
                // on.
                if (existingLocalFiles.Count > 0 && ImportAfterRetrieve)
                {
                    SymProAppContext.Instance.ShowImportDataWindow(existingLocalFiles.ToArray(), null, false);
                    existingLocalFiles.Clear();
                }

                // Rebuilds the charts from the logger status after the window calls return.
                UpdateLoggerInfo();
            }

        }

        public ICommand RetrieveByDateRange
        {
            get
            {
                if (_retrieveByDateRange != null)
                {
                    return _retrieveByDateRange;
                }

                _retrieveByDateRange = new RelayCommand(async () => await OnRetrieveByDateRangeAsync());

                return _retrieveByDateRange;
            }
        }

        private async Task OnRetrieveByDateRangeAsync()
        {
            // OK at this point we should be able to query the logger for the specified date range, using PackageMetaData.
            // Note that the there should be a way do this by calling "GetPackageRange()" on the current package no big whoop, 
            // but this only works for closed packages.
            //
            // If the current package is closed you can do "QueryPackageRange(2014, 10, 4, 2014, 11, 05)" in dev cockpit and it works.  That same
            // query on an open package causes the logger to hang up and not respond to a Query Source CLI command.

            if (!SymPROSite.HasLogger())
            {
                return;
            }

            // The loading message is shown only after the logger check, so the early return leaves
            // nothing to clear.
            SymProAppContext.Instance.GetSiteViewModel().SetMessage(App.GetUIString("Loading", false));
            PackageRangeSummary packageRange;
            // With no start date, a fixed early start is used. With no end date, the range runs up
            // to today.
            DateTime startDateRange = RetrieveStartDate ?? Convert.ToDateTime("1/1/2000");
            DateTime endDateRange = RetrieveEndDate ?? DateTime.Today;

            // An end of today or later may include the open package, so that package is closed
            // before the range query.
            if (endDateRange >= DateTime.Today)
            {
                await CloseCurrentPackage();
            }

            // Null means the query failed and the error was already shown.
            packageRange = await RetrievePackageRangeSummaryAsync(startDateRange, endDateRange);

            //if packagerange is null, messages will have been sent by the retrieve, so just bail out
            if (packageRange != null)
            {
                // if no packages to retrieve, tell the user.
                if (packageRange.PackageCount == 0)
                {
                    SymProAppContext.Instance.GetSiteViewModel().ClearMessage();
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("NoFilesExistForDateRanage", false));
                }
                else
                {
                    // populate packages needed with all the packages in the range, regardless of whether we already have them.
                    List<int> packageNumbersNeeded = new List<int>();
                    // Both lists start equal. The second may lose packages already on disk, while
                    // the first keeps every number for import.
                    List<int> packageNumbersNeededToDownload = new List<int>();

                    // Inclusive range: first 10 and last 13 put 10, 11, 12 and 13 in both lists.
                    for (uint packageNumber = packageRange.FirstPackageNumber; packageNumber <= packageRange.LastPackageNumber; packageNumber++)
                    {
                        packageNumbersNeeded.Add((int)packageNumber);
                        packageNumbersNeededToDownload.Add((int)packageNumber);
                    }

                    List<string> existingLocalFiles = new List<string>();
                    if (DoNotRetrieveExistingFiles)
                    {
                        // If local files exist for 11 and 12, the download list shrinks to 10 and
                        // 13, while the import list keeps 10 through 13.
                        existingLocalFiles = await RemoveExistingFilesFromNeededPackagesAsync(packageNumbersNeeded, packageNumbersNeededToDownload);
                    }

                    // With import off, the window is given an empty import list and only
                    // downloads.
                    List<int> packagesToImport = 
                        ImportAfterRetrieve ? 
                            packageNumbersNeeded :
                            new List<int>();

                    string message = string.Empty;
                    if (existingLocalFiles.Count > 0)
                    {
                        message = App.GetUIString("LocalFilesFoundMessage", false) + "\r\n" + string.Join("\r\n", existingLocalFiles.ToArray());
                    }

                    // Any found-files message is passed to the import window rather than shown in
                    // a separate message box.
                    SymProAppContext.Instance.ShowImportDataWindow(packageNumbersNeededToDownload, packagesToImport, SymProAppContext.Instance.SymPROSiteManager, SymPROSite, message);
                    UpdateLoggerInfo();
                }
            }

            // Sent on every path that gets past the logger check, so the loading indicator set at
            // the start (SetMessage) is cleared.
            SymProAppContext.Instance.GetSiteViewModel().ClearMessage();
        }

        private async Task<List<string>> RemoveExistingFilesFromNeededPackagesAsync(List<int> packageNumbersNeeded, List<int> packageNumbersNeededToDownload)
        {
            // Finds local files for the needed numbers, reads each file's header and removes its
            // sequence number from the download list in place. The needed list is left unchanged.
            List<string> existingLocalFiles = await AppCode.Utilities.LocalFilesAsync(_userSettingsWrapper.RawDataPath, SymPROSite.CommonDescriptor.Identification.SiteNumber, packageNumbersNeeded);

            foreach (string file in existingLocalFiles)
            {
                // A new reader is used per file, and only the header is read.
                RawFileReader fileReader = new RawFileReader();
                var header = fileReader.ReadFileHeaderOnly(file);
                packageNumbersNeededToDownload.Remove((int)header.SequenceNumber);
            }

            return existingLocalFiles;
        }

        /// <summary>
        /// Queries the logger for the packages in the date range. Failures are shown to the user
        /// and reported to the caller as null.
        /// </summary>
        private async Task<PackageRangeSummary> RetrievePackageRangeSummaryAsync(DateTime startDate, DateTime endDate)
        {
            PackageRangeSummary packageRange =  null;
            try
            {
                // The end date is widened to 23:59 of that day so packages logged during it fall
                // in range. Any time part of the input is dropped.
                DateTime actualEndDate = endDate.Date.AddHours(23).AddMinutes(59);
                packageRange = await this.SymPROSite.ConnectedDevices.Logger.QueryPackageRangeAsync(startDate, actualEndDate);
                
            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorReadingPackageRange", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }

            return packageRange;
        }

        /// <summary>
        /// Closes the open package and rebuilds the charts. Errors are shown and not rethrown, so
        /// callers continue either way.
        /// </summary>
        private async Task CloseCurrentPackage()
        {
            try
            {
                // The synchronous close runs on a thread-pool thread so it does not block the
                // caller. Its int result is not used.
                await Task.Run<int>(() => this.SymPROSite.ConnectedDevices.Logger.ClosePackage());
            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorClosingPackage", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }

            // Cleared even when the close failed, before the charts are rebuilt.
            IncludeNotClosedFile = false;

            UpdateLoggerInfo();
        }

        #endregion

        #region Raw File Retrieval

        public Boolean ImportAfterRetrieve
        {
            get
            {
                return _importAfterRetrieve;
            }

            set
            {
                // Persists to user settings only on an actual change.
                if (_importAfterRetrieve != value)
                {
                    _importAfterRetrieve = value;
                    _userSettingsWrapper.ImportAfterRetrieve = value;
                    RaisePropertyChanged("ImportAfterRetrieve");
                }
            }
        }

        public Boolean DoNotRetrieveExistingFiles
        {
            get
            {
                return _doNotRetrieveExistingFiles;
            }

            set
            {
                if (_doNotRetrieveExistingFiles != value)
                {
                    _doNotRetrieveExistingFiles = value;
                    _userSettingsWrapper.DoNotRetrieveExistingFiles = value;
                    RaisePropertyChanged("DoNotRetrieveExistingFiles");
                }
            }
        }
        #endregion

        #region Site Associations

        //There are different traits for instrument settings, but they all have the same interface.  they are stored in the SymProAppContext individually

        public async Task ReadSiteDescriptorsAsync()
        {
            // Reads site info and location in one call, reloads both setting groups, copies the
            // context's SiteDescriptors, validates the location and recomputes the zone offset.
            // The order matters: validation reads the SiteDescriptors property, and the offset
            // reads the reloaded time zone setting.
            try
            {
                MessengerInstance.Send<String>(App.GetUIString("ReadingFromLogger", false), MessengerType.Waiting);
                Tuple<DeviceInfoDTO, DeviceLocationDTO> deviceDescriptorsAndLocation =
                    await SymProAppContext.Instance.ReloadSiteDescriptorsAsync(SymPROSite, loadSiteInfo: true, loadSiteLocation: true);

                ReloadSiteInfoDescriptors(deviceDescriptorsAndLocation.Item1);
                await ReloadSiteLocationDescriptorsAsync(deviceDescriptorsAndLocation.Item2);

                SiteDescriptors = SymProAppContext.Instance.SiteDescriptors;
                ValidateSiteLocation();
                UpdateTimeZoneOffset();
            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorReadingSiteDesc", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                // Sent on success and on failure, ending the waiting state started above.
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }

        public ICommand ReadSiteInfoDescriptors
        {
            get
            {
                if (this._ReadSiteInfoDescriptors != null)
                {
                    return this._ReadSiteInfoDescriptors;
                }

                this._ReadSiteInfoDescriptors = new RelayCommand(async () => await ReadSiteInfoDescriptorsAsync());

                return this._ReadSiteInfoDescriptors;
            }
        }

        /// <summary>
        /// Reads only site info from the logger. When site info has unsaved edits, the user must
        /// confirm with OK that they will be replaced.
        /// </summary>
        public async Task ReadSiteInfoDescriptorsAsync()
        {

            // Without unsaved edits, the read proceeds without a prompt.
            MessageBoxResult result = MessageBoxResult.OK;

            if (SiteIsDirty)
            {
                result = SymProAppContext.Instance.ShowMessageBox(App.GetUIString("LoadFromLoggerChangesPrompt", false), App.GetUIString("WarningUnsavedChanges", false), MessageBoxButton.OKCancel);
            }

            if (result == MessageBoxResult.OK)
            {

                try
                {
                    MessengerInstance.Send<String>(App.GetUIString("ReadingFromLogger", false), MessengerType.Waiting);
                    App.AnalyticsMonitor.TrackFeature("Logger.LoadSite");

                    // Asks only for site info, so the location settings stay as they are.
                    Tuple<DeviceInfoDTO, DeviceLocationDTO> deviceDescriptorsAndLocation =
                        await SymProAppContext.Instance.ReloadSiteDescriptorsAsync(SymPROSite, loadSiteInfo: true, loadSiteLocation: false);

                    this.ReloadSiteInfoDescriptors(deviceDescriptorsAndLocation.Item1);
                }
                catch (GppiException gpe)
                {
                    SymProAppContext.Instance.ShowCommError(gpe);
                }
                catch (Exception ex)
                {
                    SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorReadingSiteDesc", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
                }
                finally
                {
                    MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
                }
            }
        }


        public ICommand ReadSiteLocationDescriptors
        {
            get
            {
                if (this._ReadSiteLocationDescriptors != null)
                {
                    return this._ReadSiteLocationDescriptors;
                }

                this._ReadSiteLocationDescriptors = new RelayCommand(async () => await ReadSiteLocationDescriptorsAsync());

                return this._ReadSiteLocationDescriptors;
            }
        }

        /// <summary>
        /// Same flow as the site info read, guarded by LocationIsDirty instead and followed by
        /// location validation.
        /// </summary>
        public async Task ReadSiteLocationDescriptorsAsync()
        {
            MessageBoxResult result = MessageBoxResult.OK;

            if (LocationIsDirty)
            {
                result = SymProAppContext.Instance.ShowMessageBox(App.GetUIString("LoadFromLoggerChangesPrompt", false), App.GetUIString("WarningUnsavedChanges", false), MessageBoxButton.OKCancel);
            }

            if (result == MessageBoxResult.OK)
            {

                try
                {
                    MessengerInstance.Send<String>(App.GetUIString("ReadingFromLogger", false), MessengerType.Waiting);
                    App.AnalyticsMonitor.TrackFeature("Logger.LoadLocation");

                    // Location only. ValidateSiteLocation afterwards checks the values held in the
                    // SiteDescriptors property.
                    Tuple<DeviceInfoDTO, DeviceLocationDTO> deviceDescriptorsAndLocation =
                        await SymProAppContext.Instance.ReloadSiteDescriptorsAsync(SymPROSite, loadSiteInfo: false, loadSiteLocation: true);

                    await ReloadSiteLocationDescriptorsAsync(deviceDescriptorsAndLocation.Item2);

                    ValidateSiteLocation();
                }
                catch (GppiException gpe)
                {
                    SymProAppContext.Instance.ShowCommError(gpe);
                }
                catch (Exception ex)
                {
                    SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorReadingSiteDesc", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
                }
                finally
                {
                    MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
                }
            }
        }

        public ICommand UpdateSiteInfoDescriptors
        {
            get
            {
                if (this._UpdateSiteInfoDescriptors != null)
                {
                    return this._UpdateSiteInfoDescriptors;
                }

                this._UpdateSiteInfoDescriptors = new RelayCommand(async () => await UpdateSiteInfoDescriptorsAsync());

                return this._UpdateSiteInfoDescriptors;
            }
        }

        /// <summary>
        /// Validates the site number and confirms any change to it. It then writes site info while
        /// keeping the stored location values, logs the save, and asks the caller to reload when
        /// the number changed.
        /// </summary>
        public async Task UpdateSiteInfoDescriptorsAsync()
        {

            // Only the site number is validated here. It is cut to its first nine characters, and
            // a non-numeric value parses to 0, so "1234567890" is checked as 123456789.
            SiteDescriptors validationDescriptors = new SiteDescriptors();

            string siteNumberStr = SiteNumberInstrumentSetting.CurrentValue.ToString();
            siteNumberStr = siteNumberStr.Length > 9 ? siteNumberStr.Substring(0, 9) : siteNumberStr;

            uint temp;

            UInt32.TryParse(siteNumberStr, out temp);
            validationDescriptors.SiteNumber = temp;

            IList<string> errorMsgs = SiteDescriptorsValidator.Validator.Validate(validationDescriptors);

            if (errorMsgs.Count > 0)
            {

                var fullErrorMsg = App.GetUIString("UnableToSave", false) + "\r\n\r\n";

                // Joins every validator message, one per line, under the UnableToSave heading.
                fullErrorMsg += errorMsgs.Aggregate(String.Empty, (current, str) => current + (str + "\r\n"));

                SymProAppContext.Instance.ShowMessageBox(fullErrorMsg, App.GetUIString("ConfigurationErrors", false), MessageBoxButton.OK);

                return;
            }


            try
            {
                MessengerInstance.Send<String>(App.GetUIString("SavingToLogger", false), MessengerType.Waiting);

                bool changedsite = false;

                // A changed site number needs an explicit Yes. On No, the method returns inside
                // the try, so the finally still ends the waiting state.
                if (this.SiteNumberInstrumentSetting.IsDirty)
                {

                    if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SiteNumberChangeWarning", false), App.GetUIString("SiteNumberChangeTitle", false), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        return;
                    }
                    changedsite = true;

                }

                // Waits out any advanced mode delay before writing.
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                App.AnalyticsMonitor.TrackFeature("Logger.SaveSite");

                UInt32 siteNumber = 0;
                // The full current value is parsed here, not the nine-character cut used for
                // validation.
                UInt32.TryParse(SiteNumberInstrumentSetting.CurrentValue.ToString(), out siteNumber);

                double latitude = 0;
                // Location fields take OldValue, so pending location edits are not written with
                // the site info.
                Double.TryParse(SiteDegLatInstrumentSetting.OldValue.ToString(), out latitude);

                double longitude = 0;
                Double.TryParse(SiteDegLonInstrumentSetting.OldValue.ToString(), out longitude);

                double elevation = 0;
                Double.TryParse(SiteAltInMetersInstrumentSetting.OldValue.ToString(), out elevation);

                // Units are always sent as Imperial, whatever the units setting holds.
                var sd = new SiteDescriptors(siteNumber,
                    (string)SiteDescriptionInstrumentSetting.CurrentValue,
                    (string)SiteLocationInstrumentSetting.OldValue,
                    (string)SiteProjectInstrumentSetting.CurrentValue,
                        latitude, longitude, elevation,
                    (decimal)SiteTimeZoneInstrumentSetting.OldValue,
                    SvUnits.Imperial, // Logger does not currently support metric
                    (bool)SiteLockLocationInfo.OldValue
                    );


                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                await SymPROSite.ConnectedDevices.Logger.SetSiteDescriptorsAsync(sd);

                // Marks the site info as saved, then logs the action and records it in the site's
                // connection log.
                SiteInfoSaved();

                this.Messagelogger.LogActionMessage(App.GetUIString("SiteInfoSaved", true));

                SymPROSite.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("SiteInfoSaved", false));
                
                if (changedsite)
                {
                    // A new site number makes the caller close the modal and reload the site.
                    this.OnCloseAndRefresh();
                }
            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (SymComException comex)
            {
                SymProAppContext.Instance.ShowCommError(comex);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorUpdatingSiteDesc", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }

        /// <summary>
        /// Restores the three site info settings from their OldValue and leaves the location
        /// settings untouched.
        /// </summary>
        public void OnDiscardSiteInfoDescriptorChanges()
        {

            SiteNumberInstrumentSetting.CurrentValue = SiteNumberInstrumentSetting.OldValue;
            SiteDescriptionInstrumentSetting.CurrentValue = SiteDescriptionInstrumentSetting.OldValue;
            SiteProjectInstrumentSetting.CurrentValue = SiteProjectInstrumentSetting.OldValue;

        }

        public void OnDiscardSiteLocationDescriptorChanges()
        {
            SiteDegLatInstrumentSetting.CurrentValue = SiteDegLatInstrumentSetting.OldValue;
            SiteDegLonInstrumentSetting.CurrentValue = SiteDegLonInstrumentSetting.OldValue;
            SiteAltInMetersInstrumentSetting.CurrentValue = SiteAltInMetersInstrumentSetting.OldValue;
            SiteLocationInstrumentSetting.CurrentValue = SiteLocationInstrumentSetting.OldValue;
            SiteTimeZoneInstrumentSetting.CurrentValue = SiteTimeZoneInstrumentSetting.OldValue;
            SiteLockLocationInfo.CurrentValue = SiteLockLocationInfo.OldValue;
        }

        public ICommand UpdateSiteLocationDescriptors
        {
            get
            {
                if (this._UpdateSiteLocationDescriptors != null)
                {
                    return this._UpdateSiteLocationDescriptors;
                }

                this._UpdateSiteLocationDescriptors = new RelayCommand(async () => await UpdateSiteLocationDescriptorsAsync());

                return this._UpdateSiteLocationDescriptors;
            }
        }

        /// <summary>
        /// Mirror of the site info save: location values come from CurrentValue and site info from
        /// OldValue. The site number is taken from the site, so validation sees the number already
        /// stored.
        /// </summary>
        public async Task UpdateSiteLocationDescriptorsAsync()
        {
            SiteDescriptors sd = new SiteDescriptors();

            double elevation = 0;
            double.TryParse(SiteAltInMetersInstrumentSetting.CurrentValue.ToString(), out elevation);

            double latitude = 0;
            double.TryParse(SiteDegLatInstrumentSetting.CurrentValue.ToString(), out latitude);

            double longitude = 0;
            double.TryParse(SiteDegLonInstrumentSetting.CurrentValue.ToString(), out longitude);

            sd.DegLat = latitude;
            sd.DegLon = longitude;
            // Elevation is cast to short only for validation. The full double goes into the
            // descriptors written below.
            sd.AltInMeters = (short)elevation;
            sd.SiteNumber = SymPROSite.CommonDescriptor.Identification.SiteNumber; //since we arent validating the site descriptors, just set it to the same site.


            IList<string> errorMsgs = SiteDescriptorsValidator.Validator.Validate(sd);

            if (errorMsgs.Count > 0)
            {

                var fullErrorMsg = App.GetUIString("UnableToSave", false) + "\r\n\r\n";

                fullErrorMsg += errorMsgs.Aggregate(String.Empty, (current, str) => current + (str + "\r\n"));

                SymProAppContext.Instance.ShowMessageBox(fullErrorMsg, App.GetUIString("ConfigurationErrors", false), MessageBoxButton.OK);

                return;
            }

            try
            {

                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                App.AnalyticsMonitor.TrackFeature("Logger.SaveLocation");

                // A changed time zone is also written to the communication settings before the
                // descriptors are sent. Their data set is loaded first if it is not loaded yet.
                if (SiteTimeZoneInstrumentSetting.IsDirty)
                {
                    SiteViewModel site = SymProAppContext.Instance.GetSiteViewModel();

                    if (!site.IsCommunicationDataSetLoaded)
                    {
                        await site.CommunicationSettingsVM.InitializeAsync(true);
                    }

                    UpdateTimeZoneOffset();
                    // Parses the setting's text as a decimal, the same value UpdateTimeZoneOffset
                    // used just above.
                    site.CommunicationSettingsVM.UpdateTimeZoneOffset(decimal.Parse(SiteTimeZoneInstrumentSetting.CurrentValue.ToString()));
                    await site.CommunicationSettingsVM.UpdateCommSettingsAsync(true);
                }

                MessengerInstance.Send<String>(App.GetUIString("SavingToLogger", false), MessengerType.Waiting);

                //site number gets set back to the starting value since you can not change it in this screen.
                SiteDescriptors sd3 = new SiteDescriptors(
                        Convert.ToUInt32(SiteNumberInstrumentSetting.OldValue),
                        (string)SiteDescriptionInstrumentSetting.OldValue,
                        (string)SiteLocationInstrumentSetting.CurrentValue,
                        (string)SiteProjectInstrumentSetting.OldValue,
                        latitude, longitude, elevation,
                        (decimal)SiteTimeZoneInstrumentSetting.CurrentValue,
                        SvUnits.Imperial, // Logger does not currently support metric
                        (bool)SiteLockLocationInfo.CurrentValue
                    );


                // Written after the waiting message. Errors from this write or the comm settings
                // write land in the catches below.
                await SymPROSite.ConnectedDevices.Logger.SetSiteDescriptorsAsync(sd3);

                SiteLocationSaved();

                this.Messagelogger.LogActionMessage(App.GetUIString("SiteLocationSaved", true));

                SymPROSite.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("SiteLocationSaved", false));

            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (SymComException comex)
            {
                SymProAppContext.Instance.ShowCommError(comex);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorUpdatingSiteDesc", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }


        public ICommand TimeZoneChange
        {
            get
            {
                if (this._TimeZoneChange != null)
                {
                    return this._TimeZoneChange;
                }

                this._TimeZoneChange = new RelayCommand(OnTimeZoneChange);

                return this._TimeZoneChange;
            }
        }

        /// <summary>
        /// Recalculates the logger time zone offset after the selected time zone changes.
        /// </summary>
        public void OnTimeZoneChange()
        {
            try
            {
                // Skips the recalculation when no time zone is selected.
                if (SiteTimeZoneInstrumentSetting != null && SiteTimeZoneInstrumentSetting.CurrentValue != null)
                {
                    UpdateTimeZoneOffset();
                }
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(
                    ex, string.Format(App.GetUIString("ErrorHandlingTZChange",false), ex.Message),
                    App.GetUIString("ErrorCauseUnknown",false),
                    App.GetUIString("ErrorSeeDetailsAndLog",false));
            }
        
        }

        public ICommand RemoteConnectCommand
        {
            get
            {
                if (this._RemoteConnectCommand != null)
                {
                    return this._RemoteConnectCommand;
                }

                this._RemoteConnectCommand = new RelayCommand<ISymPROSite>(async (arg) => await RemoteConnectAsync(arg));

                return this._RemoteConnectCommand;
            }
        }

        private async Task RemoteConnectAsync(ISymPROSite site)
        {
            // Connects to the given site, then rebuilds the charts from the logger status.
            await SymProAppContext.Instance.RemoteConnectAsync(site, connect: true);
            UpdateLoggerInfo();
        }

        public ICommand RemoteSettingsCommand
        {
            get
            {
                if (this._RemoteSettingsCommand != null)
                {
                    return this._RemoteSettingsCommand;
                }

                this._RemoteSettingsCommand = new RelayCommand<ISymPROSite>(async (arg) => await SymProAppContext.Instance.RemoteSettingsAsync(arg));

                return this._RemoteSettingsCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (this._CancelCommand != null)
                {
                    return this._CancelCommand;
                }

                this._CancelCommand = new RelayCommand(OnCancelCommand);

                return this._CancelCommand;
            }
        }

        /// <summary>
        /// cancels out of the modal window.
        /// </summary>
        public void OnCancelCommand()
        {
            SymProAppContext.Instance.CloseModalDialog();
        }

        public event EventHandler CloseAndRefresh;

        /// <summary>
        /// trigger flag to tell calling code that the modal window should be closed, and the site reloaded.
        /// </summary>
        public void OnCloseAndRefresh()
        {
            // Raised only when a handler is attached.
            if (this.CloseAndRefresh != null)
            {
                this.CloseAndRefresh(this, EventArgs.Empty);
            }
        }

        public ICommand UpgradeFirmwareCommand
        {
            get
            {
                if (this._UpgradeFirmwareCommand != null)
                {
                    return this._UpgradeFirmwareCommand;
                }

                this._UpgradeFirmwareCommand = new RelayCommand(OnUpgradeFirmware);

                return this._UpgradeFirmwareCommand;
            }
        }

        public void OnUpgradeFirmware()
        {
            try
            {
                // Passes false as the iPack flag. The Logger and site properties are re-raised
                // once the window call returns.
                FwUpgrade(false);
                RaisePropertyChanged("Logger");
                SymPROSite.RaiseSitePropertiesChanged();
            }
            catch (Exception ex)
            {
                // These messages are fixed English text rather than UI strings.
                SymProAppContext.Instance.ShowError(ex, "Error upgrading firmware: " + ex.Message, "Cause is unknown", "See the Details and exception log for additional information.");
            }
        }

        public ICommand SetLoggerClockCommand
        {
            get
            {
                if (this._SetLoggerClockCommand != null)
                {
                    return this._SetLoggerClockCommand;
                }

                this._SetLoggerClockCommand = new RelayCommand(async () => await SetLoggerClockAsync());

                return this._SetLoggerClockCommand;
            }
        }

        public async Task SetLoggerClockAsync()
        {
            MessengerInstance.Send<String>(App.GetUIString("SavingToLogger", false), MessengerType.Waiting);

            try
            {
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                // Sets the logger to the PC's UTC time, then re-measures drift so LoggerLocalTime
                // reflects the new clock.
                await SymPROSite.ConnectedDevices.Logger.SetTimeAsync(DateTime.UtcNow);

                this.Messagelogger.LogActionMessage(App.GetUIString("LoggerClockSet", true));
                SymPROSite.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("LoggerClockSet", false));

                await UpdateLoggerDriftAsync();

            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorSettingLogClock", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }

        #region Delete Measurement Data

        public ICommand DeleteMeasurementDataCommand
        {
            get
            {
                if (this._deleteMeasurementDataCommand != null)
                {
                    return _deleteMeasurementDataCommand;
                }

                _deleteMeasurementDataCommand = new RelayCommand(DeleteMeasurementData);
                return _deleteMeasurementDataCommand;
            }
        }

        internal void OnAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            // The command is visible only while the active advanced modes include the data delete
            // code. Any broadcast without that code hides it.
            IsDeleteMeasurementDataCommandVisible = modes.Any(x => x.Code == BELMETOAdvancedMode.belmetoDataDelete);
        }

        public bool IsDeleteMeasurementDataCommandVisible
        {
            get
            {
                return _isDeleteMeasurementDataCommandVisible;
            }
            set
            {
                _isDeleteMeasurementDataCommandVisible = value;
                RaisePropertyChanged("IsDeleteMeasurementDataCommandVisible");
            }
        }

        private static void TrackFeatureViaAnalytics(string featureName)
        {
            App.AnalyticsMonitor.TrackFeature(featureName);
        }

        internal void DeleteMeasurementData()
        {
            // The click is tracked before either prompt, so cancelled attempts are counted too.
            TrackFeatureAction(DeleteLoggerInternalMeasurementDataClicked);

            // Two Yes/No prompts must both be accepted. No on either one returns without touching
            // the logger.
            if (
                MessageBoxPresenterPresenter.ShowMessageBox(
                    App.GetUIString("DeleteMeasurementDataWarning", false),
                    GetDeleteMeasurementDataWarningCaption(),
                    MessageBoxButton.YesNo)
                    .Equals(MessageBoxResult.No))
            {
                return;
            }

            if (
                MessageBoxPresenterPresenter.ShowMessageBox(
                    App.GetUIStringFormatted(
                        "DeleteMeasurementDataConfirmation",
                        false,
                        Environment.NewLine,
                        "{1}",
                        "{2}",
                        "{3}",
                        "{4}"),
                    GetDeleteMeasurementDataConfirmationCaption(),
                    MessageBoxButton.YesNo)
                    .Equals(MessageBoxResult.No))
            {
                return;
            }

            // Reached only after both confirmations. It deletes the data, tracks and logs the
            // confirmation, then raises MeasurementDataDeleted, whose constructor-attached handler
            // refreshes the status and charts.
            SymPROSite.ConnectedDevices.Logger.DeleteMeasurementData();
            TrackFeatureAction(DeleteLoggerInternalMeasurementDataConfirmed);
            Messagelogger.LogInfoMessage(DeleteLoggerInternalMeasurementDataConfirmed);

            var handler = MeasurementDataDeleted;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Virtual so a subclass can supply different captions.
        /// </summary>
        protected virtual string GetDeleteMeasurementDataConfirmationCaption()
        {
            return App.GetUIString("Delete", false);
        }

        protected virtual string GetDeleteMeasurementDataWarningCaption()
        {
            return App.GetUIString("UnretrievedPackages", false);
        }

        public event EventHandler MeasurementDataDeleted;

        /// <summary>
        /// Async void because it is an event handler. Exceptions from the status query are not
        /// caught here.
        /// </summary>
        private async void OnMeasurementDataDeletedAsync(object sender, EventArgs eventArgs)
        {
            await SymPROSite.ConnectedDevices.Logger.QueryLoggerPackageStatusAsync(Properties.Resources.RawFileSearch, SymPROSite);
            UpdateLoggerInfo();
        }

        #endregion

        #region Encryption and PIN

        public ICommand SetEncryptionCommand
        {
            get
            {
                if (this._SetEncryptionCommand != null)
                {
                    return this._SetEncryptionCommand;
                }

                this._SetEncryptionCommand = new RelayCommand(OnSetEncryptionCommand);

                return this._SetEncryptionCommand;
            }
        }

        public void OnSetEncryptionCommand()
        {
            // Hands the site to the application context, which shows the encryption window.
            SymProAppContext.Instance.ShowEncryptionWindow(SymPROSite);
        }

        public ICommand SetPINCommand
        {
            get
            {
                if (this._SetPINCommand != null)
                {
                    return this._SetPINCommand;
                }

                this._SetPINCommand = new RelayCommand(OnSetPINCommand);

                return this._SetPINCommand;
            }
        }

        public void OnSetPINCommand()
        {
            SymProAppContext.Instance.SetLoggerPin(SymPROSite);
        }

        public ICommand DisableEncryptionCommand
        {
            get
            {
                if (this._DisableEncryptionCommand != null)
                {
                    return this._DisableEncryptionCommand;
                }

                this._DisableEncryptionCommand = new RelayCommand(async () => await DisableEncryptionAsync());

                return this._DisableEncryptionCommand;
            }
        }

        public async Task DisableEncryptionAsync()
        {

            // Cancel stops before any waiting message is sent. OK proceeds.
            if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("DisableCryptoPWMessage", false), App.GetUIString("Warning", false), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;

            MessengerInstance.Send<String>(App.GetUIString("SavingToLogger", false), MessengerType.Waiting);

            try
            {

                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                await SymPROSite.ConnectedDevices.Logger.DisableEncryptionAsync();
                // Security flags are read again from the logger so IsEncryptionEnabled reflects
                // the change.
                await UpdateSecurityInfoAsync(SymPROSite);

                this.Messagelogger.LogActionMessage(App.GetUIString("LoggerEncryptionDisabled", true));
                SymPROSite.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("LoggerEncryptionDisabled", false));
            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorDisablingCrypto", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }

        public ICommand WritePinToLoggerCommand
        {
            get
            {
                if (this._WritePinToLoggerCommand != null)
                {
                    return this._WritePinToLoggerCommand;
                }

                this._WritePinToLoggerCommand = new RelayCommand<uint>(async (arg) => await OnWritePinToLoggerAsync(arg));

                return this._WritePinToLoggerCommand;
            }
        }

        public async Task OnWritePinToLoggerAsync(uint pin)
        {
            MessengerInstance.Send<String>(App.GetUIString("SavingToLogger", false), MessengerType.Waiting);
            try
            {
                // There is no catch here: an exception leaves the method after the finally ends
                // the waiting state.
                await SymProAppContext.Instance.WritePinToLoggerAsync(SymPROSite, pin);
            }
            finally
            {
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }

        public ICommand DisablePinCommand
        {
            get
            {
                if (this._DisablePinCommand != null)
                {
                    return this._DisablePinCommand;
                }

                this._DisablePinCommand = new RelayCommand(async () => await DisablePinAsync());

                return this._DisablePinCommand;
            }
        }

        public async Task DisablePinAsync()
        {

            if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("DisablePINMessage", false), App.GetUIString("Warning", false), MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;

            MessengerInstance.Send<String>(App.GetUIString("SavingToLogger", false), MessengerType.Waiting);

            try
            {
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();
                // Same shape as disabling encryption: delay, write, re-read the flags, then log.
                await SymPROSite.ConnectedDevices.Logger.DisablePINAsync();

                await UpdateSecurityInfoAsync(SymPROSite);

                this.Messagelogger.LogActionMessage(App.GetUIString("LoggerPINDisabled", true));
                SymPROSite.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("LoggerPINDisabled", false));
            }
            catch (GppiException gpe)
            {
                SymProAppContext.Instance.ShowCommError(gpe);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, String.Format(App.GetUIString("ErrorDisablingPIN", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                MessengerInstance.Send<Boolean>(true, MessengerType.Loading);
            }
        }

        #endregion encryption and PIN


        #endregion Site Associations


        #region Logging and Messages

        /// <summary>
        /// Builds descriptors from every CurrentValue, including the units setting, so all pending
        /// edits are included. Numbers that fail to parse become 0.
        /// </summary>
        public SiteDescriptors GetUpdatedSiteDescriptors()
        {

            uint siteNumber = 0;
            UInt32.TryParse(SiteNumberInstrumentSetting.CurrentValue.ToString(), out siteNumber);

            double latitude = 0;
            Double.TryParse(SiteDegLatInstrumentSetting.CurrentValue.ToString(), out latitude);

            double longitude = 0;
            Double.TryParse(SiteDegLonInstrumentSetting.CurrentValue.ToString(), out longitude);

            double elevation = 0;
            Double.TryParse(SiteAltInMetersInstrumentSetting.CurrentValue.ToString(), out elevation);

            return new SiteDescriptors(siteNumber,
                (string)SiteDescriptionInstrumentSetting.CurrentValue,
                (string)SiteLocationInstrumentSetting.CurrentValue,
                (string)SiteProjectInstrumentSetting.CurrentValue,
                    latitude, longitude, elevation,
                (decimal)SiteTimeZoneInstrumentSetting.CurrentValue,
                (SvUnits)SiteSvUnitsInstrumentSetting.CurrentValue,
                (bool)SiteLockLocationInfo.CurrentValue);
        }

        private void UpdateTimeZoneOffset()
        {
            // Splits a decimal hour offset into hours and minutes. Convert.ToInt32 rounds to
            // nearest with ties to even, so minutes can be negative. For example, 5.5 gives 6
            // hours and -30 minutes, which is 5:30. 4.5 gives 4 and 30, and -3.5 gives -4 and 30,
            // which is -3:30.
            int hours = Convert.ToInt32(SiteTimeZoneInstrumentSetting.CurrentValue);
            int minute = Convert.ToInt32((((decimal)SiteTimeZoneInstrumentSetting.CurrentValue - Convert.ToInt32(SiteTimeZoneInstrumentSetting.CurrentValue)) * 60));
            LoggerTimeZoneOffset = new TimeSpan(hours, minute, 0);
        }


        /// <summary>
        /// Measures drift as PC UTC minus logger UTC and stores it in LoggerDriftOffset, which
        /// re-raises LoggerLocalTime.
        /// </summary>
        public async Task UpdateLoggerDriftAsync()
        {
            // PC time is truncated to whole seconds before the logger is queried. For example,
            // 10:00:05.7 becomes 10:00:05, and a logger reading 10:00:02 then gives a 3 s drift.
            var pcTime = DateTime.UtcNow.TruncateToSeconds();
           
            DateTime loggerUtcTime = await SymPROSite.ConnectedDevices.Logger.QueryTimeAsync();
            // The logger value is re-tagged as UTC kind with the same ticks, so the subtraction is
            // plain tick arithmetic.
            LoggerDriftOffset = pcTime - new DateTime(loggerUtcTime.Ticks, DateTimeKind.Utc);
        }

        /// <summary>
        /// This will refresh all the data bindings that are tied to the logger time.
        /// It states local because it affects the ticks in the actual DateTime Objects, but not the timezone.
        /// </summary>
        private void RefreshLoggerPseudoTime(object state)
        {
            // Runs on the timer's thread. Only change notifications are raised here; the values
            // are computed when the bindings read them.
            RaisePropertyChanged("LoggerLocalTime");
            RaisePropertyChanged("PcTimeLoggerLocal");
        }

        #endregion logging

        /// <summary>
        /// This is a routeing method that ties FirmwareUpgradeWindow to this view model
        /// </summary>
        private void FwUpgrade(bool iPack)
        {

            SiteViewModel site = SymProAppContext.Instance.GetSiteViewModel();

            // Unsaved site, location, sensor or comm setting edits need a Yes before continuing.
            // Without edits, no prompt appears.
            if ((this.SiteIsDirty || this.LocationIsDirty || site.SiteSensorsChanged || site.CommSettingsChanged) &&
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("FWUnsavedChanges", false), App.GetUIString("WarningUnsavedChanges", false), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }


            // The iPack status window is closed before the firmware window opens.
            SymProAppContext.Instance.CloseIPackStatus();

            SymProAppContext.Instance.ShowFirmwareWindow(iPack);

        }

        public void ValidateSiteLocation()
        {

            // Checks the SiteDescriptors property, not the settings. With no descriptors set,
            // nothing is checked.
            if (SiteDescriptors == null)
            {
                return;
            }

            List<string> validationErrors = new List<string>();

            var results = SiteDescriptorsValidator.Validator.ValidateLatitude(SiteDescriptors.DegLat);
            if (results.Count > 0)
            {
                // Each failing value is reset to zero in its setting and its messages are
                // collected. If both latitude and time zone fail, both are reset and one box lists
                // both messages.
                SiteDegLatInstrumentSetting.CurrentValue = 0.00;
                validationErrors.AddRange(results);
            }

            results = SiteDescriptorsValidator.Validator.ValidateLongitude(SiteDescriptors.DegLon);
            if (results.Count > 0)
            {
                SiteDegLonInstrumentSetting.CurrentValue = 0.00;
                validationErrors.AddRange(results);
            }

            results = SiteDescriptorsValidator.Validator.ValidateElevation(SiteDescriptors.AltInMeters);
            if (results.Count > 0)
            {
                SiteAltInMetersInstrumentSetting.CurrentValue = 0.00;
                validationErrors.AddRange(results);
            }

            results = SiteDescriptorsValidator.Validator.ValidateTimeZoneOffset(SiteDescriptors.TimeZoneOffset, false);
            if (results.Count > 0)
            {
                SiteTimeZoneInstrumentSetting.CurrentValue = 0.0M; //just reset this to zero local time
                validationErrors.AddRange(results);
            }

            if (validationErrors.Count > 0)
            {
                String errors = string.Join("\n", validationErrors);
                SymProAppContext.Instance.ShowMessageBox(errors, App.GetUIString("InvalidSiteFileVal", false), MessageBoxButton.OK);
            }
        }

        public async Task UpdateSecurityInfoAsync(ISymPROSite site)
        {
            // Replaces the view model's site with the one given before anything is read.
            SymPROSite = site;

            if (site.HasLogger())
            {
                await site.ConnectedDevices.Logger.UpdateLoggerSecurityInfoAsync();
                // Security info is read first and the site info second, before the flags are
                // copied.
                await site.UpdateInfoAsync(false);
            }

            // Flags are copied only when a logger object exists. Otherwise they keep their
            // previous values.
            if (SymPROSite.ConnectedDevices != null && SymPROSite.ConnectedDevices.Logger != null)
            {
                IsPINEnabled = SymPROSite.ConnectedDevices.Logger.Descriptor.IsPINEnabled;
                IsEncryptionEnabled = SymPROSite.ConnectedDevices.Logger.Descriptor.IsEncryptionEnabled;
            }

            RaisePropertyChanged("SymPROSite");
            RaisePropertyChanged("Logger");
        }

        public void ReloadSiteInfoDescriptors(DeviceInfoDTO deviceInfo)
        {
            // Each setting gets the logger's value in both value positions plus its name, and the
            // setting handlers are attached again afterwards.
            SiteNumberInstrumentSetting.SetInstrumentSetting(deviceInfo.SiteNumber, deviceInfo.SiteNumber, true, "SiteNumber");
            SiteDescriptionInstrumentSetting.SetInstrumentSetting(deviceInfo.SiteDescription, deviceInfo.SiteDescription, true, "SiteDescription");
            SiteProjectInstrumentSetting.SetInstrumentSetting(deviceInfo.Project, deviceInfo.Project, true, "SiteProject");
            SiteSvUnitsInstrumentSetting.SetInstrumentSetting(deviceInfo.Units, deviceInfo.Units, true, "SiteSvUnits");
            SetupInstrumentSettingPropertyChangedHandlers();
        }

        public async Task ReloadSiteLocationDescriptorsAsync(DeviceLocationDTO deviceLocation)
        {
            // The latitude and longitude display properties are raised right after their settings
            // change.
            SiteLocationInstrumentSetting.SetInstrumentSetting(deviceLocation.Location, deviceLocation.Location, true, "SiteLocation");
            SiteDegLatInstrumentSetting.SetInstrumentSetting(deviceLocation.DegLat, deviceLocation.DegLat, true, "SiteDegLat");
            RaisePropertyChanged("SiteLatitudeDisplay");
            SiteDegLonInstrumentSetting.SetInstrumentSetting(deviceLocation.DegLon, deviceLocation.DegLon, true, "SiteDegLon");
            RaisePropertyChanged("SiteLongitudeDisplay");
            SiteAltInMetersInstrumentSetting.SetInstrumentSetting(deviceLocation.AltInMeters, deviceLocation.AltInMeters, true, "SiteAltInMeters");
            SiteTimeZoneInstrumentSetting.SetInstrumentSetting(deviceLocation.TimeZoneOffset, deviceLocation.TimeZoneOffset, true, "SiteTimeZone");
            SiteLockLocationInfo.SetInstrumentSetting(deviceLocation.IsLocationLocked, deviceLocation.IsLocationLocked, true, "SiteLockLocationInfo");
            SetupInstrumentSettingPropertyChangedHandlers();

            // The map is updated only when both coordinates are present.
            if (deviceLocation.DegLat != null && deviceLocation.DegLon != null)
            {
                await UpdateMapFromCurrentValuesAsync();
            }
        }

    }
}
