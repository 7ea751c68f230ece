/*
 * Backs a time-series report page. It lists the site's sensor channels as checkable items, lists
 * the statistical types, and offers averaging intervals that depend on the report's date range.
 * Checking or unchecking channels tells the parent reports view model whether a report can be
 * loaded, and disables channels of incompatible sensor types. Saved descriptors are turned back
 * into check states by LoadFromReportDescriptor, and GetReportDescriptor builds a descriptor from
 * the current checks, statistical type and averaging interval. The site-based constructor fills
 * the sensor and statistical-type lists at once, while the parameterless one fills sample data
 * only in design mode and otherwise leaves both lists null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    /// <summary>
    /// Report sub-view model that the parent ReportsViewModel drives through IBaseReportViewModel.
    /// </summary>
    public class TimeSeriesViewModel : BaseViewModel, IBaseReportViewModel
    {


        #region fields

        /// <summary>
        /// Its DataStore supplies sensor histories for the channel list and the daily channel
        /// records that fix the native data point period.
        /// </summary>
        ISymPROSite _site;

        /// <summary>
        /// Read for report start, stop, selectable date bounds and report period, and written
        /// through CanLoadReport.
        /// </summary>
        ReportsViewModel _reportsViewModel; // parent view model

        /// <summary>
        /// Created lazily on first access to SelectionChangedCommand and reused after that.
        /// </summary>
        RelayCommand _selectionChangedCommand;

        #endregion


        #region constructors

        /// <summary>
        /// Both lists are built here, so the site and its DataStore must be usable at construction.
        /// The averaging interval list stays empty until SetAverageIntervalList is called.
        /// </summary>
        public TimeSeriesViewModel(ISymPROSite site, ReportsViewModel reportsViewModel)
        {
            _site = site;

            _reportsViewModel = reportsViewModel;

            // Sensor List
            BuildSensorList();

            BuildStatisticalTypesList();
        }

        [PreferredConstructor]
        public TimeSeriesViewModel()
        {
            // The design surface gets three fake anemometer channels, 1 to 3, at heights 20, 30
            // and 40 with boom angles 180, 270 and 360.
            if (IsInDesignMode)
            {
                SensorList = new ObservableCollection<CheckedListItem<DataSeriesDescriptor>>();

                for (byte i = 0; i < 3; i++)
                {
                    var sensorHistory = new SensorHistory() { Channel = (byte)(i + 1), DataType = (short)SVDataType.Anem, Units = "m/s", Height = 20 + (decimal)i * 10, BoomAngle = 180 + (i * 90) };

                    var dataSeriesDescriptor = new DataSeriesDescriptor()
                    {
                        Channel = sensorHistory.Channel,
                        SensorType = (SVDataType)sensorHistory.DataType
                    };

                    dataSeriesDescriptor.Units = dataSeriesDescriptor.SensorType == SVDataType.Anem ?
                        App.GetUIString("MetersPerSecAbbrev", false) : sensorHistory.Units;

                    var height = sensorHistory.Height.HasValue ? sensorHistory.HeightString : "0.00m";

                    dataSeriesDescriptor.DisplayName = string.Format("{0} {1}; {2}; {3}{4}", sensorHistory.Channel, sensorHistory.Description,
                        height, sensorHistory.BoomAngle, '°');

                    SensorList.Add(new CheckedListItem<DataSeriesDescriptor>(dataSeriesDescriptor));
                }

                BuildStatisticalTypesList();
            }
        }

        #endregion

        #region Public Properties


        public ICommand SelectionChangedCommand
        {
            get
            {
                if (_selectionChangedCommand != null)
                    return _selectionChangedCommand;

                _selectionChangedCommand = new RelayCommand(OnSelectionChanged);
                return _selectionChangedCommand;
            }
        }



        /// <summary>
        /// Anchors compatibility on the first checked item in list order, not on the item clicked
        /// last. Items of the same sensor type stay enabled, and analog wind direction and analog
        /// current engineering are treated as compatible with each other. If the first checked item
        /// is wind direction, for example, only wind-direction and current-engineering items stay
        /// enabled. IsEnabled is changed without touching IsChecked.
        /// </summary>
        private void OnSelectionChanged()
        {
            // goes in main view model
            _reportsViewModel.CanLoadReport = SensorList.Any(s => s.IsChecked);

            // disable opposite series type
            if (SensorList.Any(s => s.IsChecked))
            {
                var firstSelected = SensorList.First(s => s.IsChecked);
                foreach (var ser in SensorList)
                    ser.IsEnabled = ser.Item.SensorType == firstSelected.Item.SensorType ||
                        (ser.Item.SensorType == SVDataType.AnalogCurrentEngineering && firstSelected.Item.SensorType == SVDataType.AnalogWindDirection) ||
                        (ser.Item.SensorType == SVDataType.AnalogWindDirection && firstSelected.Item.SensorType == SVDataType.AnalogCurrentEngineering);
            }
            else
                foreach (var ser in SensorList)
                    ser.IsEnabled = true;
        }

        /// <summary>
        /// Keyed by the localized display text, so each interval appears once per label.
        /// </summary>
        private ObservableDictionary<string, AveragingInterval> _averageIntervalList = new ObservableDictionary<string, AveragingInterval>();
        public ObservableDictionary<string, AveragingInterval> AverageIntervalList
        {
            get => _averageIntervalList;
            set
            {
                // Assigning the same instance again raises no change notification.
                if (value == _averageIntervalList)
                    return;

                _averageIntervalList = value;
                RaisePropertyChanged(nameof(AverageIntervalList));

            }
        }

        private KeyValuePair<string, AveragingInterval> _selectedAveragingInterval;
        public KeyValuePair<string, AveragingInterval> SelectedAveragingInterval
        {
            get => _selectedAveragingInterval;
            set
            {
                // Notifies on every assignment, even when the pair is unchanged.
                _selectedAveragingInterval = value;
                RaisePropertyChanged(nameof(SelectedAveragingInterval));
            }
        }

        /// <summary>
        /// Rebuilds the interval choices from the report range and the native data point period,
        /// then keeps or replaces the current selection. It must run before ClearAll or
        /// SetDefaults, because both of those read the last entry.
        /// </summary>
        public void SetAverageIntervalList()
        {
            // Data Point Period
            SVReportingPeriod? dataPointPeriod;
            // Moves the stop date one day forward and then back one second, so a stop at midnight
            // of a day becomes 23:59:59 of that same day and the whole day is included.
            DateTime? endDate = _reportsViewModel.ReportStop.HasValue ? _reportsViewModel.ReportStop.GetValueOrDefault() + TimeSpan.FromDays(1) : (DateTime?)null;
            endDate = endDate.HasValue ? endDate.GetValueOrDefault() + TimeSpan.FromSeconds(-1) : (DateTime?)null;

            var aChannels = _site.DataStore.GetDailyAnalogChannels(_reportsViewModel.ReportStart, endDate).ToList();
            if (aChannels.Count > 0)
            {
                // The period in seconds from the first daily analog record is cast straight to
                // SVReportingPeriod. Digital records are used only when no analog records exist,
                // and Priority is used when neither exists.
                var dataPointPeriodSec = aChannels[0].DataPointPeriodSec;
                dataPointPeriod = (SVReportingPeriod)dataPointPeriodSec;
            }
            else
            {
                var dChannels = _site.DataStore.GetDailyDigitalChannels(_reportsViewModel.ReportStart, endDate).ToList();
                if (dChannels.Count > 0)
                {
                    var dataPointPeriodSec = dChannels[0].DataPointPeriodSec;
                    dataPointPeriod = (SVReportingPeriod)dataPointPeriodSec;
                }
                else
                {
                    // default for export only backcall
                    dataPointPeriod = SVReportingPeriod.Priority;
                }
            }

            // Range between dates
            var ap = endDate.HasValue ? endDate.GetValueOrDefault() : _reportsViewModel.SelectableDateEnd;
            // Missing report bounds fall back to the parent's selectable start and end dates.
            var range = ap - (_reportsViewModel.ReportStart.HasValue ? _reportsViewModel.ReportStart.GetValueOrDefault() : _reportsViewModel.SelectableDateStart);

            AverageIntervalList.Clear();

            // For seven days or less, the native period is offered as well as sixty minutes, but
            // only when its value, compared as an integer against the AveragingInterval value, is
            // below SixtyMinutes.
            if (range <= TimeSpan.FromDays(7))
            {
                if ((int)dataPointPeriod.Value < (int)AveragingInterval.SixtyMinutes)
                    AverageIntervalList.Add(App.GetUIString(((AveragingInterval)dataPointPeriod.Value).GetResourceKeyID(), false), (AveragingInterval)dataPointPeriod);

                AverageIntervalList.Add(App.GetUIString(AveragingInterval.SixtyMinutes.GetResourceKeyID(), false), AveragingInterval.SixtyMinutes);
            }
            else if (range <= TimeSpan.FromDays(30) || _reportsViewModel.ReportPeriod == ReportPeriod.Period6S)
            {
                // Ranges over seven days up to thirty, or any range with report period Period6S,
                // get sixty-minute and daily choices.
                AverageIntervalList.Add(App.GetUIString(AveragingInterval.SixtyMinutes.GetResourceKeyID(), false), AveragingInterval.SixtyMinutes);
                AverageIntervalList.Add(App.GetUIString(AveragingInterval.Daily.GetResourceKeyID(), false), AveragingInterval.Daily);
            }
            else
            {
                // Longer ranges get only daily and monthly choices.
                AverageIntervalList.Add(App.GetUIString(AveragingInterval.Daily.GetResourceKeyID(), false),
                        AveragingInterval.Daily);

                AverageIntervalList.Add(App.GetUIString(AveragingInterval.Monthly.GetResourceKeyID(), false),
                        AveragingInterval.Monthly);
            }

            // Averaging Interval
            // select largest available averaging interval if either old selection doesn't exist
            if (SelectedAveragingInterval.Key == null || !AverageIntervalList.Contains(SelectedAveragingInterval))
                SelectedAveragingInterval = AverageIntervalList.First();
            else
            {
                // make sure old selection has same pair address (eg. works with ReportPeriod consistency checking).
                foreach (var aInterval in AverageIntervalList)
                {
                    // Reached only when the old pair is still in the list. Otherwise the first
                    // entry, the shortest interval offered, was selected above. The setter is
                    // called again with the list's own entry, which raises a change notification.
                    if (SelectedAveragingInterval.Key == aInterval.Key)
                        SelectedAveragingInterval = aInterval;
                }
            }
        }

        /// <summary>
        /// Replaced wholesale by BuildSensorList, and the auto-setter raises no notification, so
        /// the builder raises one itself.
        /// </summary>
        public ObservableCollection<CheckedListItem<DataSeriesDescriptor>> SensorList { get; set; }
        /// <summary>
        /// Queries the most recent sensor history as of now for analog channels 1 to 50 and then
        /// digital channels 100 to 109. Channels with no history are skipped, so the list holds
        /// only configured channels, in channel order.
        /// </summary>
        internal void BuildSensorList()
        {
            SensorList = new ObservableCollection<CheckedListItem<DataSeriesDescriptor>>();

            for (byte i = 1; i <= 50; i++)
            {
                var sensorHistory = _site.DataStore.GetMostRecentSensorHistory(i, DateTime.Now);
                if (sensorHistory != null)
                {
                    var dataSeriesDescriptor = new DataSeriesDescriptor()
                    {
                        Channel = sensorHistory.Channel,
                        SensorType = (SVDataType)sensorHistory.DataType
                    };

                    // Anemometers show the localized metres-per-second label instead of the stored
                    // units.
                    dataSeriesDescriptor.Units = dataSeriesDescriptor.SensorType == SVDataType.Anem ?
                        App.GetUIString("MetersPerSecAbbrev", false) : sensorHistory.Units;

                    // A missing height is displayed as "0.00m".
                    var height = sensorHistory.Height.HasValue ? sensorHistory.HeightString : "0.00m";

                    // For channel 3 at boom angle 270 this gives "3 <description>; <height>;
                    // 270°".
                    dataSeriesDescriptor.DisplayName = string.Format("{0} {1}; {2}; {3}{4}", sensorHistory.Channel, sensorHistory.Description,
                        height, sensorHistory.BoomAngle, '°');

                    SensorList.Add(new CheckedListItem<DataSeriesDescriptor>(dataSeriesDescriptor));
                }
            }

            // digital channels
            for (byte i = 100; i < 110; i++)
            {
                var sensorHistory = _site.DataStore.GetMostRecentSensorHistory(i, DateTime.Now);
                if (sensorHistory != null)
                {
                    // Digital channels show only channel number and description, with the stored
                    // units as they are.
                    var dataSeriesDescriptor = new DataSeriesDescriptor()
                    {
                        Channel = sensorHistory.Channel,
                        SensorType = (SVDataType)sensorHistory.DataType,
                        Units = sensorHistory.Units,
                        DisplayName = string.Format("{0} {1}", sensorHistory.Channel, sensorHistory.Description)
                    };

                    SensorList.Add(new CheckedListItem<DataSeriesDescriptor>(dataSeriesDescriptor));
                }
            }

            RaisePropertyChanged(nameof(SensorList));
        }

        public ObservableCollection<CheckedListItem<KeyValuePair<string, ChannelDataType>>> StatisticalTypesList { get; set; }

        /// <summary>
        /// Adds one item per ChannelDataType value in enum order, labelled by looking up the
        /// value's name as a UI string key, and checks Entire by default.
        /// </summary>
        internal void BuildStatisticalTypesList()
        {
            StatisticalTypesList = new ObservableCollection<CheckedListItem<KeyValuePair<string, ChannelDataType>>>();

            var dataTypes = Enum.GetValues(typeof(ChannelDataType)).Cast<ChannelDataType>();
            foreach (var type in dataTypes)
            {
                var pair = new KeyValuePair<string, ChannelDataType>(App.GetUIString(type.ToString(), false), type);

                StatisticalTypesList.Add(new CheckedListItem<KeyValuePair<string, ChannelDataType>>(pair));
            }

            StatisticalTypesList.First(i => i.Item.Value == ChannelDataType.Entire).IsChecked = true;
        }

        #endregion



        /// <summary>
        /// Clearing first also resets the averaging interval to the last entry, and the
        /// descriptor's own interval is not restored here. With no series, the method returns after
        /// clearing and leaves the statistical type checks as they were. Otherwise the statistical
        /// type comes from the first series only.
        /// </summary>
        public void LoadFromReportDescriptor(ReportDescriptor descriptor)
        {
            ClearAll();

            SetCheckedSeries(descriptor.DataSeries);

            if (!descriptor.DataSeries.Any())
                return;

            // data type
            var dataType = descriptor.DataSeries.ToList()[0].DataType;
            foreach (var typeItem in StatisticalTypesList)
                typeItem.IsChecked = typeItem.Item.Value == dataType;
        }

        /// <summary>
        /// Returns early when the lists were never built (parameterless constructor outside design
        /// mode). AverageIntervalList must not be empty, because Last throws on an empty sequence.
        /// </summary>
        public void ClearAll()
        {
            if (SensorList == null)
                return;

            foreach (var ser in SensorList)
            {
                ser.IsChecked = false;
                ser.IsEnabled = true;
            }

            // Picks the last entry, which is the longest interval offered for the current range.
            SelectedAveragingInterval = AverageIntervalList.Last();
        }

        /// <summary>
        /// Matches series only by channel number, and channels not in the list are ignored. The
        /// call to OnSelectionChanged then updates CanLoadReport and the enabled states for the new
        /// checks.
        /// </summary>
        internal void SetCheckedSeries(IEnumerable<DataSeriesDescriptor> seriesDefinitions)
        {
            foreach (var series in seriesDefinitions)
            {
                var classSeries = SensorList.FirstOrDefault(s => s.Item.Channel == series.Channel);
                if (classSeries != null)
                {
                    classSeries.IsChecked = true;
                }
            }

            OnSelectionChanged();
        }

        /// <summary>
        /// Same as ClearAll, but also restores Entire as the only checked statistical type.
        /// </summary>
        public void SetDefaults()
        {
            ClearAll();

            foreach (var typeItem in StatisticalTypesList)
                typeItem.IsChecked = typeItem.Item.Value == ChannelDataType.Entire;

            SelectedAveragingInterval = AverageIntervalList.Last();
        }

        /// <summary>
        /// Only a non-empty series list is required, and channels, types and interval are not
        /// checked.
        /// </summary>
        public bool IsValidDescriptor(ReportDescriptor descriptor)
        {
            if (!descriptor.DataSeries.Any())
                return false;

            return true;
        }

        /// <summary>
        /// Needs at least one checked statistical type, because First throws when none is checked.
        /// With no checked channels the descriptor gets an empty series list.
        /// </summary>
        public ReportDescriptor GetReportDescriptor()
        {
            var descriptor = new ReportDescriptor
            {
                Type = ReportType.TimeSeries
            };

            // series
            var plotSeries = new List<DataSeriesDescriptor>();

            var selectedSeries = SensorList.Where(s => s.IsChecked);

            var selectedDataType = StatisticalTypesList.First(s => s.IsChecked).Item.Value;

            foreach (var series in selectedSeries)
            {
                // Writes the data type onto the list's own DataSeriesDescriptor objects, so the
                // returned descriptor shares those instances with SensorList.
                series.Item.DataType = selectedDataType;
                plotSeries.Add(series.Item);
            }

            descriptor.DataSeries = plotSeries;

            // Takes the interval from the selected pair's value, and a pair that was never set
            // yields the enum's default value.
            descriptor.AveragingInterval = SelectedAveragingInterval.Value;
            return descriptor;
        }
    }
}
