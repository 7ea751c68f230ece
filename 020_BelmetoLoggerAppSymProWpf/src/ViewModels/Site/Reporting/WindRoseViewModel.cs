/*
 * Drives the wind rose report panel. It builds an anemometer list and a vane list from the site's
 * most recent sensor histories, lets the user tick one of each, and turns that pair into a
 * WindRose report descriptor. Ticks go through OnSelectionChangedCommand, which mirrors the choice
 * into the parent ReportsViewModel's sensor list and enables its load button only when both an
 * anemometer and a vane are selected. Saved descriptors are applied by clearing all ticks and
 * re-ticking by channel, so both lists must already exist.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Ioc;
    using Belmeto.LoggerApp.Reporting.SymPro;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
    using Belmeto.Logger.Repository.SymphoniePro.Types;
    using static Belmeto.SymProCommon.Enums;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// A WindRose display ViewModel
    /// </summary>
    public class WindRoseViewModel : BaseViewModel, IBaseReportViewModel
    {
        /// <summary>
        /// Site whose data store supplies the sensor histories read by BuildSensorList.
        /// </summary>
        ISymPROSite _site;
        /// <summary>
        /// Parent report view model; each selection change rewrites its SensorList ticks and its
        /// CanLoadReport flag.
        /// </summary>
        ReportsViewModel _reportsViewModel;
        private RelayCommand _doubleClickSensorCommand = null;
        private IEnumerable<WindRoseDatapoint> _windRoseData;
        /// <summary>
        /// Starts true, so a new view model is in 16-sector mode while the 32-sector flag starts
        /// false.
        /// </summary>
        private bool _windRose16Sectors = true;
        private bool _windRose32Sectors;
        private RelayCommand _anemSelectionChangedCommand;
        private RelayCommand _vaneSelectionChangedCommand;
        /// <summary>
        /// Both sensor lists are stored as channel-sorted copies made by their property setters.
        /// </summary>
        private List<CheckedListItem<DataSeriesDescriptor>> _anemonmeterSensorList;
        private List<CheckedListItem<DataSeriesDescriptor>> _vaneSensorList;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindRoseViewModel"/> class.
        /// </summary>
        /// <param name="site">The site.</param>
        public WindRoseViewModel(ISymPROSite site, ReportsViewModel reportsViewModel)
        {
            // Initialize collections
            _site = site;
            _reportsViewModel = reportsViewModel;
            // Must follow the _site assignment, because BuildSensorList reads _site.DataStore.
            BuildSensorList();
        }

        /// <summary>
        /// Marked as the constructor for the MVVM Light IoC container to use; outside design mode
        /// it leaves both sensor lists null.
        /// </summary>
        [PreferredConstructor]
        public WindRoseViewModel() 
        {
            // Build design time list
            if(IsInDesignMode)
            {
                List<CheckedListItem<DataSeriesDescriptor>> anemometer = new List<CheckedListItem<DataSeriesDescriptor>>();
                List<CheckedListItem<DataSeriesDescriptor>> vane = new List<CheckedListItem<DataSeriesDescriptor>>();

                // Builds three sample entries per list: anemometers on channels 1–3 and vanes on
                // 13–15. For i = 2 that gives an anemometer on channel 3 at height 40 with boom
                // angle 360, and a vane on channel 15 at height 40 with boom angle 270.
                for(byte i = 0; i < 3; ++i)
                {
                    SensorHistory sh = new SensorHistory()
                    {
                        Channel = (byte)(i + 1),
                        DataType = (short)SVDataType.Anem,
                        Description = string.Format("{0} {1}", App.GetUIString("EnumSVDataTypeAnem"), i),
                        Units = "m/s",
                        Height = 20 + (i * 10),
                        BoomAngle = 180 + (i * 90),
                    };
                    anemometer.Add(new CheckedListItem<DataSeriesDescriptor>(DataSeriesDescriptorFromHistory(sh)));

                    sh = new SensorHistory()
                    {
                        Channel = (byte)(i + 13),
                        DataType = (short)SVDataType.Anem,
                        Description = string.Format("{0} {1}", App.GetUIString("EnumSVDataTypeVane"), i),
                        Units = App.GetUIString("DegreesAbbrev"),
                        Height = 30 + (i * 5),
                        BoomAngle = 90 + (i * 90)
                    };
                    vane.Add(new CheckedListItem<DataSeriesDescriptor>(DataSeriesDescriptorFromHistory(sh)));
                }

                // Assigning through the setters sorts the lists by channel and notifies the
                // designer's bindings.
                AnemonmeterSensorList = anemometer;
                VaneSensorList = vane;
            }
        }
        /// <summary>
        /// Gets the double click sensor command.
        /// </summary>
        /// <value>
        /// The double click sensor command.
        /// </value>
        public ICommand DoubleClickSensorCommand
        {
            get
            {
                if (_doubleClickSensorCommand != null)
                {
                    return _doubleClickSensorCommand;
                }

                // A double-click reuses the refresh handler, so it fires only under the same
                // both-selected rule.
                _doubleClickSensorCommand = new RelayCommand(OnRefreshReportEvent);
                return _doubleClickSensorCommand;
            }
        }

        /// <summary>
        /// Occurs when [refresh report event].
        /// </summary>
        public event EventHandler RefreshReportEvent;

        /// <summary>
        /// Called when [refresh report event].
        /// </summary>
        private void OnRefreshReportEvent()
        {
            // Both a vane and an anemometer must be ticked; otherwise the double-click does
            // nothing.
            if (SelectedVaneSensor != null && SelectedAnemometerSensor != null)
            {
                RefreshReportEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the wind rose data.
        /// </summary>
        /// <value>
        /// The wind rose data.
        /// </value>
        public IEnumerable<WindRoseDatapoint> WindRoseData
        {
            get
            {
                return _windRoseData;
            }
            set
            {
                _windRoseData = value;
                RaisePropertyChanged("WindRoseData");
            }
        }

        /// <summary>
        /// True to use 16 sectors
        /// </summary>
        public bool WindRose16Sectors
        {
            get
            {
                return _windRose16Sectors;
            }
            set
            {
                _windRose16Sectors = value;
                RaisePropertyChanged("WindRose16Sectors");
            }
        }

        /// <summary>
        /// True to use 32 sectors
        /// </summary>
        public bool WindRose32Sectors
        {
            get
            {
                return _windRose32Sectors;
            }
            set
            {
                _windRose32Sectors = value;
                RaisePropertyChanged("WindRose32Sectors");
            }
        }

        /// <summary>
        /// Anemonmeter selection changed command.
        /// </summary>
        public ICommand AnemSelectionChangedCommand
        {
            get
            {
                if (_anemSelectionChangedCommand != null)
                {
                    return _anemSelectionChangedCommand;
                }

                // The lambda reads AnemonmeterSensorList when it runs, not when it is created, so
                // it sees the current list even after the property is reassigned.
                _anemSelectionChangedCommand = new RelayCommand(() => OnSelectionChangedCommand(AnemonmeterSensorList));
                return _anemSelectionChangedCommand;
            }
        }

        /// <summary>
        /// Vane selection changed command.
        /// </summary>
        public ICommand VaneSelectionChangedCommand
        {
            get
            {
                if (_vaneSelectionChangedCommand != null)
                {
                    return _vaneSelectionChangedCommand;
                }

                _vaneSelectionChangedCommand = new RelayCommand(() => OnSelectionChangedCommand(VaneSensorList));
                return _vaneSelectionChangedCommand;
            }
        }

        /// <summary>
        /// Called when a sensor selection changes.
        /// </summary>
        internal void OnSelectionChangedCommand(List<CheckedListItem<DataSeriesDescriptor>> sensors)
        {
            // Find the selected sensor
            CheckedListItem<DataSeriesDescriptor> selected = sensors.FirstOrDefault(s => s.IsChecked);

            // Clear the other selected sensors
            foreach(CheckedListItem<DataSeriesDescriptor> cli in _reportsViewModel.SensorList)
            {
                // Only the first ticked item of the given list counts. If nothing is ticked, every
                // parent entry is unticked; otherwise, entries on other channels are unticked and
                // the entry on the matching channel copies the tick. For example, with anemometer
                // channel 2 ticked, parent channel 2 becomes checked and every other parent entry
                // is cleared.
                if (selected == null || selected.Item.Channel != cli.Item.Channel)
                {
                    cli.IsChecked = false;
                }
                if(selected != null && selected.Item.Channel == cli.Item.Channel)
                {
                    cli.IsChecked = selected.IsChecked;
                }
            }

            // Update load report button
            _reportsViewModel.CanLoadReport = SelectedAnemometerSensor != null && SelectedVaneSensor != null;
        }

        /// <summary>
        /// Recomputed on each read, with no change notification; null when the list is null or
        /// nothing is ticked.
        /// </summary>
        public DataSeriesDescriptor SelectedAnemometerSensor
        {
            get
            { 
                return FindSelectedSensor(AnemonmeterSensorList);
            }
        }

        public DataSeriesDescriptor SelectedVaneSensor
        {
            get
            {
                return FindSelectedSensor(VaneSensorList);
            }
        }

        private DataSeriesDescriptor FindSelectedSensor(List<CheckedListItem<DataSeriesDescriptor>> sourceList)
        {
            DataSeriesDescriptor sensor = null;
            if (sourceList != null)
            {
                sensor = sourceList.FirstOrDefault(s => s.IsChecked)?.Item;
            }
            return sensor;
        }

        /// <summary>
        /// Builds the sensor lists.
        /// </summary>
        internal void BuildSensorList()
        {
            List<CheckedListItem<DataSeriesDescriptor>> anemometer = new List<CheckedListItem<DataSeriesDescriptor>>();
            List<CheckedListItem<DataSeriesDescriptor>> vane = new List<CheckedListItem<DataSeriesDescriptor>>();
            // Scans channels 0 through 25, taking each channel's most recent history as of the
            // current time.
            for (byte i = 0; i < 26; ++i)
            {
                var history = _site.DataStore.GetMostRecentSensorHistory(i, DateTime.Now);
                DataSeriesDescriptor sdd = DataSeriesDescriptorFromHistory(history);
                // A null history leaves DisplayName unassigned, so this check keeps channels
                // without history out of the anemometer list. Otherwise the name always holds at
                // least the channel number.
                if(sdd.SensorType == SVDataType.Anem && !string.IsNullOrWhiteSpace(sdd.DisplayName))
                {
                    anemometer.Add(new CheckedListItem<DataSeriesDescriptor>(sdd));
                }
                // Vanes are accepted on sensor type alone, with no display-name check.
                if (sdd.SensorType.IsAnyVane())
                {
                    vane.Add(new CheckedListItem<DataSeriesDescriptor>(sdd));
                }
            }

            AnemonmeterSensorList = anemometer;
            VaneSensorList = vane;

        }

        /// <summary>
        /// Returns an empty descriptor rather than null for a missing history, so callers can read
        /// its properties directly.
        /// </summary>
        private DataSeriesDescriptor DataSeriesDescriptorFromHistory(SensorHistory sensorHistory)
        {
            // Create sensor DataSeriesDescriptors
            DataSeriesDescriptor descriptor = new DataSeriesDescriptor();
            if (sensorHistory != null)
            {
                // A missing height prints as "0.00m" in the display name, while the Height
                // property itself stays null.
                string heightString = sensorHistory.Height.HasValue ? sensorHistory.HeightString : "0.00m";
                descriptor.Channel = sensorHistory.Channel;
                // DataType is a short, so it is narrowed through byte before the enum cast.
                descriptor.SensorType = (SVDataType)(byte)sensorHistory.DataType;
                // Anemometers always show the localized m/s abbreviation, whatever unit string is
                // stored.
                descriptor.Units = descriptor.SensorType == SVDataType.Anem ? App.GetUIString("MetersPerSecAbbrev") : sensorHistory.Units;
                // For example, channel 3 with description "Anem 2", a HeightString of "40m" and
                // boom angle 360 gives "3 Anem 2; 40m; 360°".
                descriptor.DisplayName = $"{sensorHistory.Channel} {sensorHistory.Description}; {heightString}; {sensorHistory.BoomAngle}{'\u00B0'}";
                descriptor.Height = sensorHistory.Height;
            }
            return descriptor;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get
            {
                return Belmeto.LoggerApp.SymPro.App.GetUIString("WindRose");
            }
        }

        #region Anemometer Sensor List Property

        public List<CheckedListItem<DataSeriesDescriptor>> AnemonmeterSensorList
        {
            get
            {
                return _anemonmeterSensorList;
            }
            set
            {
                // Stores a new channel-sorted copy rather than the caller's list; a null value
                // throws ArgumentNullException from the LINQ ordering.
                _anemonmeterSensorList = new List<CheckedListItem<DataSeriesDescriptor>>(from s in value orderby s.Item.Channel select s);
                RaisePropertyChanged("AnemonmeterSensorList");
            }
        }
        #endregion

        #region Vane Sensor List Property

        public List<CheckedListItem<DataSeriesDescriptor>> VaneSensorList
        {
            get
            {
                return _vaneSensorList;
            }
            set
            {
                // Same channel-sorted copy as the anemometer list.
                _vaneSensorList = new List<CheckedListItem<DataSeriesDescriptor>>(from s in value orderby s.Item.Channel select s);
                RaisePropertyChanged("VaneSensorList");
            }
        }
        #endregion

        #region IBaseReportViewModel implementation

        /// <summary>
        /// Loads the type descriptor.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        public void LoadFromReportDescriptor(ReportDescriptor descriptor)
        {
            // Clearing first makes a loaded descriptor replace the current ticks instead of adding
            // to them.
            ClearAll();
            SetCheckedSeries(descriptor.DataSeries);
        }

        /// <summary>
        /// Clears the report type properties and sets up args for reset
        /// </summary>
        public void ClearAll()
        {
            // Vane channels
            if(VaneSensorList != null)
            {
                foreach (var sensor in VaneSensorList)
                {
                    sensor.IsChecked = false;
                }
            }
            // Anemonmeter channels
            if (AnemonmeterSensorList != null)
            {
                foreach (var sensor in AnemonmeterSensorList)
                {
                    sensor.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Sets the checked series.
        /// </summary>
        /// <param name="seriesDefinitions">The series definitions.</param>
        internal void SetCheckedSeries(IEnumerable<DataSeriesDescriptor> seriesDefinitions)
        {
            foreach (DataSeriesDescriptor series in seriesDefinitions)
            {
                // Matches on channel only and ticks the first entry with that channel in each
                // list. These ticks do not update the parent's SensorList or CanLoadReport.
                CheckedListItem<DataSeriesDescriptor> temp = AnemonmeterSensorList.Find(s => s.Item.Channel == series.Channel);
                if(temp != null)
                {
                    temp.IsChecked = true;
                }
                temp = VaneSensorList.Find(s => s.Item.Channel == series.Channel);
                if (temp != null)
                {
                    temp.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Sets the default values.
        /// </summary>
        public void SetDefaults()
        {
            // The defaults are simply no sensor ticked in either list.
            ClearAll();
        }

        /// <summary>
        /// Indicates if the input descriptor is valid.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <returns></returns>
        public bool IsValidDescriptor(ReportDescriptor descriptor)
        {
            // Valid needs at least one Anem series and at least one vane-type series; extra series
            // do not fail the check.
            bool hasAnemonmeter = descriptor.DataSeries.Any(s => s.SensorType == SVDataType.Anem);
            bool hasVane = descriptor.DataSeries.Any(s => s.SensorType.IsAnyVane());

            return hasAnemonmeter && hasVane;
        }

        /// <summary>
        /// Gets the report descriptor.
        /// </summary>
        /// <returns></returns>
        public ReportDescriptor GetReportDescriptor()
        {
            // The series list holds zero, one or two entries, in anemometer-then-vane order,
            // depending on which are ticked.
            var descriptor = new ReportDescriptor() { Type = ReportType.WindRose };
            var series = new List<DataSeriesDescriptor>();

            var anemometer = SelectedAnemometerSensor;
            var vane = SelectedVaneSensor;

            if (anemometer != null)
                series.Add(anemometer);
            if(vane != null)
                series.Add(vane);

            descriptor.DataSeries = series;

            return descriptor;
        }

        #endregion
    }
}
