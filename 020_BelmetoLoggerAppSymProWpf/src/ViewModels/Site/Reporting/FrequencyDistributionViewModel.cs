/*
 * Offers the site's anemometer channels as a checkable list for a frequency distribution report
 * and turns the checked channel into a ReportDescriptor. The list is built from each channel's
 * most recent sensor history and sorted by channel. Selection changes are copied onto the shared
 * ReportsViewModel list so that only the chosen channel stays checked there, and CanLoadReport
 * follows the selection. Saved descriptors are applied by clearing all checks and re-checking
 * matching channels, and a double-click raises RefreshReportEvent for the host to reload.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    public class FrequencyDistributionViewModel : BaseViewModel, IBaseReportViewModel
    {
        private ObservableCollection<CartesianChartDataPoint> _frequencyDistributionSeries;
        private ISymPROSite _site;
        private ReportsViewModel _reportsViewModel;
        private RelayCommand _selectionChangedCommand;
        private RelayCommand _doubleClickSensorCommand;
        private bool _isDataSet;
        private List<CheckedListItem<DataSeriesDescriptor>> _sensorList;
        private bool _fixedXAxisScaling = true;
        private bool _autoXAxisScaling;

        /// <summary>
        /// Design-time constructor: three sample anemometers on channels 1 to 3 at heights 20, 30
        /// and 40 m with boom angles 180, 270 and 360, the first checked; site and reports view
        /// model stay null.
        /// </summary>
        [PreferredConstructor]
        public FrequencyDistributionViewModel()
        {
            if (IsInDesignMode)
            {
                var list = new List<CheckedListItem<DataSeriesDescriptor>>();

                for (byte b = 0; b < 3; b++)
                {
                    var h = new SensorHistory
                    {
                        Channel = (byte) (b + 1),
                        DataType = (short) SVDataType.Anem,
                        Description = App.GetUIString("EnumSVDataTypeAnem", false) ?? "",
                        Units = "m/s",
                        Height = 20 + b * 10,
                        BoomAngle = 180 + b*90,
                    };
                    var s = new CheckedListItem<DataSeriesDescriptor>(DataSeriesDescriptorFromHistory(h));
                    if (b == 0)
                    {
                        s.IsChecked = true;
                    }
                    list.Add(s);
                }
                SensorList = list;
                IsDataSet = true;
            }
        }

        /// <summary>
        /// Runtime constructor; site must be non-null because BuildSensorList queries its data
        /// store straight away.
        /// </summary>
        public FrequencyDistributionViewModel(ISymPROSite site, ReportsViewModel reportsViewModel)
        {
            _site = site;
            _reportsViewModel = reportsViewModel;
            FixedXAxisScaling = true;

            BuildSensorList();
        }

        public event EventHandler RefreshReportEvent;

        private void OnRefreshReportEvent()
        {
            RefreshReportEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Created on first read and cached, so bindings always get the same instance; its action
        /// passes this view model's own SensorList.
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (_selectionChangedCommand != null)
                    return _selectionChangedCommand;

                _selectionChangedCommand = new RelayCommand(() =>
                {
                    OnSelectionChangedCommand(SensorList);
                });

                return _selectionChangedCommand;
            }
        }

        /// <summary>
        /// Cached the same way; executing it only raises RefreshReportEvent and leaves reloading to
        /// the subscriber.
        /// </summary>
        public ICommand DoubleClickSensorCommand
        {
            get
            {
                if (_doubleClickSensorCommand != null)
                    return _doubleClickSensorCommand;

                _doubleClickSensorCommand = new RelayCommand(OnRefreshReportEvent);

                return _doubleClickSensorCommand;
            }
        }

        /// <summary>
        /// Mirrors the selection onto the reports view model's list by channel: entries not
        /// matching the first checked sensor are unchecked, and the matching entry takes its
        /// checked state. With channel 5 checked here, entry 5 there becomes checked and all others
        /// are cleared; with nothing checked, all are cleared.
        /// </summary>
        internal void OnSelectionChangedCommand(List<CheckedListItem<DataSeriesDescriptor>> sensors)
        {
            var selectedSensor = sensors.FirstOrDefault(s => s.IsChecked);

            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var sensor in _reportsViewModel.SensorList)
            {
                if (selectedSensor == null || selectedSensor.Item.Channel != sensor.Item.Channel)
                {
                    sensor.IsChecked = false;
                }

                if(selectedSensor != null && selectedSensor.Item.Channel == sensor.Item.Channel)
                {
                    sensor.IsChecked = selectedSensor.IsChecked;
                }
            }

            // CanLoadReport must be set by a ChangedSelection command because test force the 
            // FrequencyDistributionViewModel checked property to be false and both work on the
            // CheckListItem<DataSeriesDescriptor>
            _reportsViewModel.CanLoadReport = SelectedSensor != null;
        }

        internal void BuildSensorList()
        {
            var list = new List<CheckedListItem<DataSeriesDescriptor>>();
            // Scans channels 0 through 25 using the history in effect now; a channel is kept only
            // if it is an anemometer and received a display name, which needs a history with a
            // height.
            for (byte ch = 0; ch < 26; ch++)
            {
                // only list anemometers
                var history = _site.DataStore.GetMostRecentSensorHistory(ch, DateTime.Now);
                var dataSeriesDescriptorFromHistory = DataSeriesDescriptorFromHistory(history);
                if (dataSeriesDescriptorFromHistory.SensorType == SVDataType.Anem &&
                    !string.IsNullOrWhiteSpace(dataSeriesDescriptorFromHistory.DisplayName))
                {
                    list.Add(new CheckedListItem<DataSeriesDescriptor>(dataSeriesDescriptorFromHistory));
                }
            }
            SensorList = list;
        }

        /// <summary>
        /// Maps a history to an average-value series descriptor. A null history or one without a
        /// height leaves DisplayName unset, which BuildSensorList uses to skip the channel. For
        /// channel 3, description "Wind", height 12.5 and boom angle 270 the name is "Ch 3 Wind;
        /// 12.5m; 270" followed by a degree sign.
        /// </summary>
        private DataSeriesDescriptor DataSeriesDescriptorFromHistory(SensorHistory sensorHistory)
        {
            var descriptor = new DataSeriesDescriptor();
            if (sensorHistory != null)
            {
                descriptor.Channel = sensorHistory.Channel;
                // The short data type is narrowed to its low byte before the enum cast.
                descriptor.SensorType = (SVDataType) (byte) sensorHistory.DataType;
                descriptor.DataType = ChannelDataType.Average;
                descriptor.Units = sensorHistory.UnitsString;
                if (sensorHistory.Height.HasValue)
                {
                    descriptor.DisplayName =
                        $"Ch {sensorHistory.Channel} {sensorHistory.Description}; {sensorHistory.Height.Value:##.#}m; {sensorHistory.BoomAngle}{(char) 176}";
                    descriptor.Height = sensorHistory.Height;
                }
            }

            return descriptor;
        }

        /// <summary>
        /// Assigning null marks the chart as having no data; any collection sets IsDataSet to true.
        /// </summary>
        public ObservableCollection<CartesianChartDataPoint> Data
        {
            get { return _frequencyDistributionSeries; }
            set
            {
                _frequencyDistributionSeries = value;
                IsDataSet = _frequencyDistributionSeries != null;
                RaisePropertyChanged(nameof(Data));
            }
        }

        public bool IsDataSet
        {
            get { return _isDataSet; }
            set
            {
                _isDataSet = value;
                RaisePropertyChanged(nameof(IsDataSet));
            }
        }


        /// <summary>
        /// The setter copies the items into a new list sorted by channel, so the first checked
        /// entry is always the lowest checked channel; a null value makes OrderBy throw.
        /// </summary>
        public List<CheckedListItem<DataSeriesDescriptor>> SensorList
        {
            get { return _sensorList; }
            set
            {
                _sensorList = new List<CheckedListItem<DataSeriesDescriptor>>(value.OrderBy(s => s.Item.Channel));
                RaisePropertyChanged(nameof(SensorList));
            }
        }

        /// <summary>
        /// Computed on each read as the item of the first checked entry, or null when the list is
        /// missing or nothing is checked; it raises no change notification of its own.
        /// </summary>
        public DataSeriesDescriptor SelectedSensor
        {
            get
            {
                DataSeriesDescriptor result = null;

                if (SensorList != null)
                {
                    var selectedSensor = SensorList.FirstOrDefault(s => s.IsChecked);
                    result = selectedSensor?.Item;
                }
                return result;
            }
        }

        public string VerticalAxisTitle => $"{App.GetUIString("Frequency", false)} %";

        /// <summary>
        /// Reads through the reports view model, so it needs an instance made by the two-argument
        /// constructor.
        /// </summary>
        public ReportHeaderViewModel Header => _reportsViewModel.ReportHeader;

        /// <summary>
        /// The two scaling flags are separate fields and neither setter clears the other.
        /// </summary>
        public bool FixedXAxisScaling
        {
            get { return _fixedXAxisScaling; }
            set
            {
                _fixedXAxisScaling = value;
                RaisePropertyChanged(nameof(FixedXAxisScaling));
            }
        }

        public bool AutoXAxisScaling
        {
            get { return _autoXAxisScaling; }
            set
            {
                _autoXAxisScaling = value;
                RaisePropertyChanged(nameof(AutoXAxisScaling));
            }
        }

        #region IBaseReportViewModel Members

        /// <summary>
        /// Channels named in the descriptor but absent from the list are ignored.
        /// </summary>
        public void LoadFromReportDescriptor(ReportDescriptor descriptor)
        {
            ClearAll();
            SetCheckedSeries(descriptor.DataSeries);
        }

        public void ClearAll()
        {
            if (SensorList == null)
            {
                return;
            }

            foreach (var series in SensorList)
            {
                series.IsChecked = false;
            }
        }

        public void SetDefaults()
        {
            ClearAll();
        }
        /// <summary>
        /// Several channels can end up checked if several series are given, but SelectedSensor and
        /// GetReportDescriptor use only the lowest checked one.
        /// </summary>
        internal void SetCheckedSeries(IEnumerable<DataSeriesDescriptor> seriesDefinitions)
        {
            foreach (var series in seriesDefinitions)
            {
                var channel = SensorList.Find(s => s.Item.Channel == series.Channel);
                if (channel != null)
                {
                    channel.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Valid only when at least one data series is present; DataSeries must not be null.
        /// </summary>
        public bool IsValidDescriptor(ReportDescriptor descriptor)
        {
            if (!descriptor.DataSeries.Any())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds at most one series, the first checked sensor; with none checked the list is empty,
        /// which IsValidDescriptor rejects.
        /// </summary>
        public ReportDescriptor GetReportDescriptor()
        {
            var descriptor = new ReportDescriptor
            {
                Type = ReportType.FrequencyDistribution
            };
            var list = new List<DataSeriesDescriptor>();
            var i = SensorList.FirstOrDefault(s => s.IsChecked);
            if (i != null)
            {
                list.Add(i.Item);
            }

            descriptor.DataSeries = list;
            return descriptor;
        }

        #endregion
    }
}
