using Belmeto.LoggerApp.SymPro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution;
using Belmeto.LoggerApp.Reporting.SymPro.SummaryReport;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    /// <summary>
    /// The reports page of a site: the saved reports, the report type with its own settings (wind
    /// rose, frequency distribution, time series; the summary needs none), the period and dates,
    /// and the report built from them by 011's ReportManager; it saves, exports and deletes reports.
    /// </summary>
    public class ReportsViewModel : BaseViewModel
    {
        private readonly ISymPROSite _site;
        private ReportType _selectedReportType = ReportType.Summary;
        private ReportPeriod _reportPeriod = ReportPeriod.Custom;
        private DateTime? _reportStart;
        private DateTime? _reportStop;
        private bool _canLoadReport = true;
        private Report _selectedReport;
        private object _reportSource;
        private string _savedFilePath = string.Empty;
        private string _secondFilePath = string.Empty;
        private RelayCommand _loadReportCommand;
        private RelayCommand _saveReportCommand;
        private RelayCommand _exportReportCommand;
        private RelayCommand _deleteReportCommand;

        public ReportsViewModel(ISymPROSite site)
        {
            _site = site;
            if (site.HasDataStore())
            {
                SelectableDateStart = site.DataStore.FirstPackageTimestamp ?? DateTime.Today;
                SelectableDateEnd = site.DataStore.LastPackageTimestamp ?? DateTime.Today;
                Reports = new ObservableCollection<Report>(site.DataStore.GetSavedReports());
            }
            else
            {
                SelectableDateStart = SelectableDateEnd = DateTime.Today;
                Reports = new ObservableCollection<Report>();
            }
            SensorList = BuildSensorList(site);
            ReportHeader = new ReportHeaderViewModel(site, ReportStart, ReportStop, string.Empty);
            WindRoseVm = new WindRoseViewModel(site, this);
            FrequencyDistributionVm = new FrequencyDistributionViewModel(site, this);
            TimeSeriesVm = new TimeSeriesViewModel(site, this);
            TimeSeriesVm.SetAverageIntervalList();
            // A double click on a sensor of the wind rose or frequency distribution loads the report.
            WindRoseVm.RefreshReportEvent += async (s, e) => await LoadReportAsync();
            FrequencyDistributionVm.RefreshReportEvent += async (s, e) => await LoadReportAsync();
        }

        public ObservableCollection<Report> Reports { get; }

        /// <summary>
        /// Every sensor of the site; the report pages keep their choice of sensors in it.
        /// </summary>
        public List<CheckedListItem<DataSeriesDescriptor>> SensorList { get; }

        public ReportHeaderViewModel ReportHeader { get; private set; }

        public WindRoseViewModel WindRoseVm { get; }

        public FrequencyDistributionViewModel FrequencyDistributionVm { get; }

        public TimeSeriesViewModel TimeSeriesVm { get; }

        /// <summary>
        /// The report types that 011's ReportManager and the pages of this view know.
        /// </summary>
        public IEnumerable<ReportType> ReportTypes => Enum.GetValues(typeof(ReportType)).Cast<ReportType>().Where(t => t <= ReportType.WindRose);

        public IEnumerable<ReportPeriod> ReportPeriods => Enum.GetValues(typeof(ReportPeriod)).Cast<ReportPeriod>().Where(p => p <= ReportPeriod.LastYear);

        public DateTime SelectableDateStart { get; }

        public DateTime SelectableDateEnd { get; }

        public ReportType SelectedReportType
        {
            get => _selectedReportType;
            set
            {
                _selectedReportType = value;
                CurrentReport?.SetDefaults();
                CanLoadReport = value == ReportType.Summary;
                RaisePropertyChanged(nameof(SelectedReportType));
            }
        }

        /// <summary>
        /// A period other than Custom sets the dates: the last day, 7 or 30 days, the month or
        /// the year before the last data.
        /// </summary>
        public ReportPeriod ReportPeriod
        {
            get => _reportPeriod;
            set
            {
                _reportPeriod = value;
                var end = SelectableDateEnd.Date;
                switch (value)
                {
                    case ReportPeriod.LastDay:
                        ReportStart = end;
                        break;
                    case ReportPeriod.LastSeven:
                        ReportStart = end.AddDays(-6);
                        break;
                    case ReportPeriod.LastThirty:
                        ReportStart = end.AddDays(-29);
                        break;
                    case ReportPeriod.Monthly:
                        ReportStart = new DateTime(end.Year, end.Month, 1);
                        break;
                    case ReportPeriod.LastYear:
                        ReportStart = end.AddYears(-1).AddDays(1);
                        break;
                }
                if (value != ReportPeriod.Custom)
                {
                    ReportStop = end;
                }
                RaisePropertyChanged(nameof(ReportPeriod));
            }
        }

        public DateTime? ReportStart
        {
            get => _reportStart;
            set
            {
                _reportStart = value;
                RaisePropertyChanged(nameof(ReportStart));
                TimeSeriesVm?.SetAverageIntervalList();
            }
        }

        public DateTime? ReportStop
        {
            get => _reportStop;
            set
            {
                _reportStop = value;
                RaisePropertyChanged(nameof(ReportStop));
                TimeSeriesVm?.SetAverageIntervalList();
            }
        }

        public bool CanLoadReport
        {
            get => _canLoadReport;
            set
            {
                _canLoadReport = value;
                RaisePropertyChanged(nameof(CanLoadReport));
            }
        }

        /// <summary>
        /// A saved report chosen from the list: its type and settings are shown.
        /// </summary>
        public Report SelectedReport
        {
            get => _selectedReport;
            set
            {
                _selectedReport = value;
                if (value != null)
                {
                    var descriptor = new ReportDescriptor(value);
                    SelectedReportType = (ReportType)value.ReportType;
                    CurrentReport?.LoadFromReportDescriptor(descriptor);
                    CanLoadReport = CurrentReport == null || CurrentReport.IsValidDescriptor(CurrentReport.GetReportDescriptor());
                }
                RaisePropertyChanged(nameof(SelectedReport));
            }
        }

        /// <summary>
        /// The report to show (a Telerik report source).
        /// </summary>
        public object ReportSource
        {
            get => _reportSource;
            private set
            {
                _reportSource = value;
                RaisePropertyChanged(nameof(ReportSource));
            }
        }

        public string SavedFilePath
        {
            get => _savedFilePath;
            set
            {
                _savedFilePath = value;
                RaisePropertyChanged(nameof(SavedFilePath));
            }
        }

        public string SecondFilePath
        {
            get => _secondFilePath;
            set
            {
                _secondFilePath = value;
                RaisePropertyChanged(nameof(SecondFilePath));
            }
        }

        public ICommand LoadReportCommand => _loadReportCommand ?? (_loadReportCommand = new RelayCommand(async () => await LoadReportAsync()));

        public ICommand SaveReportCommand => _saveReportCommand ?? (_saveReportCommand = new RelayCommand(OnSaveReport));

        public ICommand ExportReportCommand => _exportReportCommand ?? (_exportReportCommand = new RelayCommand(OnExportReport));

        public ICommand DeleteReportCommand => _deleteReportCommand ?? (_deleteReportCommand = new RelayCommand(OnDeleteReport));

        private IBaseReportViewModel CurrentReport
        {
            get
            {
                switch (SelectedReportType)
                {
                    case ReportType.WindRose:
                        return WindRoseVm;
                    case ReportType.FrequencyDistribution:
                        return FrequencyDistributionVm;
                    case ReportType.TimeSeries:
                        return TimeSeriesVm;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The descriptor of the report as now set; the summary has no series.
        /// </summary>
        public ReportDescriptor GetReportDescriptor()
        {
            return CurrentReport?.GetReportDescriptor() ?? new ReportDescriptor { Type = SelectedReportType, DataSeries = new List<DataSeriesDescriptor>() };
        }

        /// <summary>
        /// Builds the report for the dates (the stop day included).
        /// </summary>
        public async Task LoadReportAsync()
        {
            OnLoading(App.GetUIString("LoadingReport"));
            try
            {
                var descriptor = GetReportDescriptor();
                ReportHeader = new ReportHeaderViewModel(_site, ReportStart, ReportStop, App.GetUIString(descriptor.Type.GetResourceKeyID()));
                RaisePropertyChanged(nameof(ReportHeader));
                ReportSource = await new ReportManager().GenerateReportAsync(_site, descriptor, ReportStart, ReportStop?.AddDays(1), SummaryReportChannels.All);
                // The frequency distribution is drawn by its own chart, from the bins of its series.
                FrequencyDistributionVm.Data = (ReportSource as FrequencyDistributionReportSource)?.Series.FirstOrDefault();
                App.AnalyticsMonitor.TrackFeature("Reports.Load." + descriptor.Type);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorLoadingReport"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                OnLoadingComplete();
            }
        }

        private void OnSaveReport()
        {
            var vm = new SaveReportViewModel(_site, GetReportDescriptor());
            SymProAppContext.Instance.ShowModal(new Modal { SaveReport = { DataContext = vm }, Title = vm.Title });
            Reports.Clear();
            foreach (var report in _site.DataStore.GetSavedReports())
            {
                Reports.Add(report);
            }
        }

        private void OnExportReport()
        {
            var vm = new ExportReportViewModel(_site, GetReportDescriptor());
            SymProAppContext.Instance.ShowModal(new Modal { ExportReport = { DataContext = vm }, Title = vm.Title });
            if (vm.DownloadedFileNames != null && vm.DownloadedFileNames.Any())
            {
                SavedFilePath = vm.DownloadedFileNames.First();
                SecondFilePath = vm.DownloadedFileNames.Count > 1 ? vm.DownloadedFileNames.Last() : string.Empty;
            }
        }

        private void OnDeleteReport()
        {
            if (SelectedReport == null)
            {
                return;
            }
            _site.DataStore.DeleteReport(SelectedReport);
            Reports.Remove(SelectedReport);
            SelectedReport = null;
        }

        /// <summary>
        /// A series for each channel with a sensor history: channel, description, height and boom.
        /// </summary>
        private static List<CheckedListItem<DataSeriesDescriptor>> BuildSensorList(ISymPROSite site)
        {
            if (!site.HasDataStore())
            {
                return new List<CheckedListItem<DataSeriesDescriptor>>();
            }
            return site.DataStore.GetSensorHistory()
                .GroupBy(h => h.Channel)
                .Select(g => g.OrderBy(h => h.TimeStamp).Last())
                .OrderBy(h => h.Channel)
                .Select(h => new CheckedListItem<DataSeriesDescriptor>(new DataSeriesDescriptor
                {
                    Channel = h.Channel,
                    SensorType = (SVDataType)h.DataType,
                    Units = h.Units,
                    DisplayName = $"{h.Channel} {h.Description}; {(h.Height.HasValue ? h.HeightString : string.Empty)}; {h.BoomAngle}°"
                }))
                .ToList();
        }
    }
}
