/*
 * View model for the export-report dialog, which writes a site's report to PDF or TIFF either as
 * one file per calendar month or as a single file over a chosen date range. The constructor seeds
 * the selectable range from the site's data store and the start and end values from the site's
 * reports view, falling back to the data-store range. SaveCommand runs OnSaveCommand, which checks
 * the dates, builds file names and awaits ReportManager.ExportReport for each output file.
 * IsExporting is set for the length of an export, and the modal dialog is closed when an export
 * attempt ends or when CancelCommand runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.Fleet.Repository.SymPro;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Utilities = Belmeto.LoggerApp.SymPro.Wpf.AppCode.Utilities;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using AppContext = Belmeto.LoggerApp.SymPro.Wpf.Models.SymProAppContext;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class ExportReportViewModel : BaseViewModel
    {
        ReportDescriptor reportDescriptor;
        /// <summary>
        /// Timestamps of the first and last stored packages; they also supply the default file name
        /// dates when a date-range bound is null.
        /// </summary>
        DateTime? firstPackage;
        DateTime? lastPackage;
        private ISymPROSite _SymPROSite;

        public string ModalControl { get; private set; }
        public string Title { get; private set; }

        /// <summary>
        /// Sets only the dialog name and title and leaves the site and report descriptor unset, so
        /// OnSaveCommand needs the other constructor.
        /// </summary>
        public ExportReportViewModel()
        {
            ModalControl = "ExportReport";
            Title = App.GetUIString("ExportReport");
        }

        public ExportReportViewModel(ISymPROSite site, ReportDescriptor descriptor)
        {
            SymPROSite = site;
            reportDescriptor = descriptor;
            ModalControl = "ExportReport";
            Title = App.GetUIString("ExportReport");
            AvailableReportData = App.GetUIString("NoDataAvailable");

            // Without a data store, or without both timestamps, the selectable range keeps its
            // default DateTime value and the "no data" text stays in place.
            if (SymPROSite.HasDataStore())
            {
                this.firstPackage = SymPROSite.DataStore.FirstPackageTimestamp;
                this.lastPackage = SymPROSite.DataStore.LastPackageTimestamp;
                if (firstPackage != null && lastPackage != null)
                {
                    this.AvailableReportData = string.Format(App.GetUIString("DataAvailableFrom"), firstPackage.Value.ToString("yyyy-MM-dd"), lastPackage.Value.ToString("yyyy-MM-dd"));
                    SelectableDateStart = firstPackage.Value;
                    SelectableDateEnd = lastPackage.Value;
                }
            }

            // Dates already chosen in the site's reports view take priority, and the data-store
            // range is used only when they are null.
            var reps = AppContext.Instance.GetSiteViewModel().ReportsViewModel;

            StartDate = reps.ReportStart == null ? SelectableDateStart : reps.ReportStart;
            EndDate = reps.ReportStop == null ? SelectableDateEnd : reps.ReportStop;
            // Months are normalised to the 1st at midnight. A stored start of the 17th of a month
            // becomes the 1st of that month, and without a stored start and without a data store
            // this gives the 1st of January of year 1.
            FirstMonth = reps.ReportStart == null ? new DateTime(SelectableDateStart.Year, SelectableDateStart.Month, 1) : (DateTime?)new DateTime(reps.ReportStart.Value.Year, reps.ReportStart.Value.Month, 1);
            LastMonth = reps.ReportStop == null ? new DateTime(SelectableDateEnd.Year, SelectableDateEnd.Month, 1) : (DateTime?)new DateTime(reps.ReportStop.Value.Year, reps.ReportStop.Value.Month, 1);
            MonthlyReport = true;
            FileType = ExportFileTypes.Pdf;
        }

        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                _SymPROSite = value;
                RaisePropertyChanged("SymPROSite");
            }
        }

        private bool _MonthlyReport = false;
        public bool MonthlyReport
        {
            get { return _MonthlyReport; }
            set
            {
                _MonthlyReport = value;
                RaisePropertyChanged("MonthlyReport");
            }
        }

        /// <summary>
        /// Also raises OkToSave, because switching to a date range makes saving allowed regardless
        /// of the month fields.
        /// </summary>
        private bool _DateRangeReport = false;
        public bool DateRangeReport
        {
            get { return _DateRangeReport; }
            set
            {
                _DateRangeReport = value;
                RaisePropertyChanged("DateRangeReport");
                RaisePropertyChanged("OkToSave");
            }
        }

        private DateTime? _FirstMonth;
        public DateTime? FirstMonth
        {
            get { return _FirstMonth; }
            set
            {
                // Comparing nullable values avoids repeat notifications when the same month is
                // assigned again.
                if (value == _FirstMonth)
                    return;

                _FirstMonth = value;
                RaisePropertyChanged("FirstMonth");
                RaisePropertyChanged("OkToSave");
            }
        }

        private DateTime? _LastMonth;
        public DateTime? LastMonth
        {
            get { return _LastMonth; }
            set
            {
                if (value == _LastMonth)
                    return;

                _LastMonth = value;
                RaisePropertyChanged("LastMonth");
                RaisePropertyChanged("OkToSave");
            }
        }

        private DateTime? _StartDate;
        public DateTime? StartDate
        {
            get { return _StartDate; }
            set
            {
                if (value == _StartDate)
                    return;

                _StartDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        private DateTime? _EndDate;
        public DateTime? EndDate
        {
            get { return _EndDate; }
            set
            {
                if (value == _EndDate)
                    return;

                _EndDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        private string _AvailableReportData;
        public string AvailableReportData
        {
            get { return _AvailableReportData; }
            set
            {
                if (value == _AvailableReportData)
                    return;

                _AvailableReportData = value;
                RaisePropertyChanged("AvailableReportData");
            }
        }

        private ExportFileTypes _FileType;
        public ExportFileTypes FileType
        {
            get { return _FileType; }
            set
            {
                if (value == _FileType)
                    return;
                _FileType = value;
                RaisePropertyChanged("FileType");
            }
        }

        /// <summary>
        /// A date-range report can always be saved; a monthly report needs both months set. The
        /// order of the months is checked only when saving.
        /// </summary>
        public bool OkToSave
        {
            get { return DateRangeReport ? true : FirstMonth != null && LastMonth != null; }
        }

        /// <summary>
        /// True only while ExportReport is being awaited, and reset in every finally block so a
        /// failed export does not leave it set.
        /// </summary>
        private bool _IsExporting = false;
        public bool IsExporting
        {
            get { return _IsExporting; }
            set { _IsExporting = value; RaisePropertyChanged("IsExporting"); }
        }

        private DateTime _SelectableDateStart;
        public DateTime SelectableDateStart
        {
            get { return _SelectableDateStart; }
            set
            {
                if (value == _SelectableDateStart)
                    return;

                _SelectableDateStart = value;
                RaisePropertyChanged("SelectableDateStart");
            }
        }

        private DateTime _SelectableDateEnd;
        public DateTime SelectableDateEnd
        {
            get { return _SelectableDateEnd; }
            set
            {
                if (value == _SelectableDateEnd)
                    return;

                _SelectableDateEnd = value;
                RaisePropertyChanged("SelectableDateEnd");
            }
        }

        private IList<string> _DownloadedFileNames;
        public IList<string> DownloadedFileNames
        {
            get { return _DownloadedFileNames; }
            set
            {
                if (value == _DownloadedFileNames)
                    return;

                _DownloadedFileNames = value;
                RaisePropertyChanged("DownloadedFileNames");
            }
        }

        /// <summary>
        /// Created on first access and cached, so bindings always receive the same command
        /// instance.
        /// </summary>
        RelayCommand _SaveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (_SaveCommand != null)
                    return _SaveCommand;

                _SaveCommand = new RelayCommand(OnSaveCommand);
                return _SaveCommand;
            }
        }
        /// <summary>
        /// Async void, so exceptions are handled inside it. The monthly branch writes to the
        /// configured report folder without asking, and the date-range branch lets the user pick a
        /// target file.
        /// </summary>
        internal async void OnSaveCommand()
        {
            var reportPathDir = UserSettings.ReportFilePath.Value;
            DownloadedFileNames = new List<string>();

            string fileExtension;
            string fileFilter;
            // Unknown file types fall back to PDF settings, while FileType itself is still passed
            // on unchanged to ExportReport.
            switch (FileType)
            {
                case ExportFileTypes.Pdf:
                    fileExtension = Resources.PdfExtension;
                    fileFilter = Resources.PdfFiles;
                    break;
                case ExportFileTypes.Tiff:
                    fileExtension = Resources.TifExtension;
                    fileFilter = Resources.TifFiles;
                    break;
                default:
                    fileExtension = Resources.PdfExtension;
                    fileFilter = Resources.PdfFiles;
                    break;
            }

            var rm = new ReportManager();

            // MonthlyReport decides the branch alone; any other value, including DateRangeReport
            // being true, leads to the date-range branch.
            if (MonthlyReport)
            {
                // A lifted comparison, false when either month is null, so a missing month passes
                // this check and is caught by the next condition.
                if (FirstMonth > LastMonth)
                {
                    AppContext.Instance.ShowMessageBox(App.GetUIString("ExportValidateDate"), App.GetUIString("ExportValidateDateCaption"));
                    return;
                }
                // When a month is null nothing is exported and the dialog stays open.
                if ((FirstMonth != null) && (LastMonth != null) && (FirstMonth.Value <= LastMonth.Value))
                {
                    IsExporting = true;
                    bool success = true;

                    // One month is added to the last month so that it is included. With a
                    // January-to-March selection the upper bound is the 1st of April, which yields
                    // three monthly chunks.
                    var reportDates = SplitDateRange(FirstMonth.Value, LastMonth.Value.AddMonths(1));
                    var filename = string.Empty;
                    // An iterator is never an array, so ToArray always runs here, fixing the chunk
                    // list once for both the loop and the count in the success message.
                    var reportDatesArray = reportDates as Tuple<DateTime, DateTime>[] ?? reportDates.ToArray();
                    try
                    {
                        foreach (var item in reportDatesArray)
                        {
                            var strStart = item.Item1.ToString("yyyy.MM.dd");
                            var strEnd = item.Item2.ToString("yyyy.MM.dd");
                            // Name pattern: folder, site number padded to six digits (site 42
                            // gives 000042), report type description, then the chunk start and end
                            // dates and the extension.
                            filename = string.Format("{0}\\{1}_{2}_{3}-{4}{5}", reportPathDir, SymPROSite.CommonDescriptor.Identification.SiteNumber.ToString("000000"), reportDescriptor.Type.Description(), strStart, strEnd, fileExtension);

                            // Months are exported one after another; an exception stops the loop,
                            // but files already written stay listed in DownloadedFileNames.
                            await rm.ExportReport(SymPROSite, reportDescriptor, item.Item1, item.Item2, filename, FileType);

                            DownloadedFileNames.Add(filename);
                        }
                    }
                    catch (IOException ex)
                    {
                        success = false;
                        // Matches the message text of a file held open elsewhere; in that case the
                        // file name shown is that of the month being written when the error
                        // occurred.
                        if (ex.Message.Contains("another process"))
                        {
                            AppContext.Instance.ShowMessageBox(string.Format("{0} \r\n\r\n{1}", Path.GetFileName(filename), App.GetUIString("FileInUse")));
                        }
                        else
                            AppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ReportError"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }
                    catch (Exception ex)
                    {
                        success = false;
                        AppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ReportError"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }
                    finally
                    {
                        // Runs on success and failure alike, so the dialog closes and usage is
                        // tracked even after an error.
                        IsExporting = false;
                        AppContext.Instance.CloseModalDialog();
                        if (success)
                        {
                            // An "s" is passed as the plural suffix when more than one monthly
                            // file was written.
                            AppContext.Instance.ShowMessageBox(
                                App.GetUIStringFormatted("ReportSuccess", false, reportDatesArray.Count() > 1 ? "s" : string.Empty, "{1}", "{2}", "{3}", "{4}"),
                                App.GetUIString("ExportReport"));
                        }

                        App.AnalyticsMonitor.TrackFeature("Reports.Export.Monthly");

                        // Compares the lower-cased enum name, so only the Pdf and Tiff members are
                        // tracked by format.
                        if (FileType.ToString().ToLower() == "pdf")
                            App.AnalyticsMonitor.TrackFeature("Reports.Export.Monthly.PDF");
                        if (FileType.ToString().ToLower() == "tiff")
                            App.AnalyticsMonitor.TrackFeature("Reports.Export.Monthly.Tiff");
                    }
                }
            }
            else
            {
                // As in the monthly branch, a null bound makes this comparison false and the
                // export goes ahead with that bound null.
                if (StartDate > EndDate)
                {
                    AppContext.Instance.ShowMessageBox(App.GetUIString("ExportValidateDate"), App.GetUIString("ExportValidateDateCaption"));
                    return;
                }

                // A null bound is named after the matching package timestamp, or left blank if
                // there is none, although the null bound itself is what ExportReport receives.
                var strStart = StartDate == null ? (firstPackage.HasValue ? firstPackage.Value.ToString("yyyy.MM.dd") : string.Empty) : StartDate.Value.ToString("yyyy.MM.dd");
                var strEnd = EndDate == null ? (lastPackage.HasValue ? lastPackage.Value.ToString("yyyy.MM.dd") : string.Empty) : EndDate.Value.ToString("yyyy.MM.dd");

                // Only a suggested name; the folder comes from the dialog's initial directory when
                // a report path is configured.
                string fname = string.Format("{0}_{1}_{2}-{3}{4}", SymPROSite.CommonDescriptor.Identification.SiteNumber.ToString("000000"), reportDescriptor.Type.Description(), strStart, strEnd, fileExtension);

                string error;
                DialogResult result;
                SaveFileDialog dialog;

                // Repeats the save dialog until the user cancels, picks a new file, or picks an
                // existing file that can be opened. A locked existing file shows its error and
                // asks again.
                while (true)
                {
                    dialog = new SaveFileDialog
                    {
                        FileName = fname,
                        Title = App.GetUIString("SelectDestination"),
                        Filter = fileFilter + "|" + fileExtension + "|" + Resources.AllFiles + "|" + Resources.AllFilesExtension
                    };
                    if (reportPathDir != null)
                        dialog.InitialDirectory = reportPathDir;
                    result = dialog.ShowDialog();
                    if (result != DialogResult.OK || !File.Exists(dialog.FileName) || Utilities.IsFileAccessible(dialog.FileName, out error))
                        break;
                    AppContext.Instance.ShowMessageBox(string.Format("{0} \r\n\r\n{1}", Path.GetFileName(dialog.FileName), error));
                }
                // Cancelling the dialog ends the command without closing the modal dialog or
                // tracking anything.
                if (result == DialogResult.OK)
                {
                    IsExporting = true;
                    bool success = true;
                    try
                    {
                        // Nullable start and end dates are passed unchanged, so a missing bound is
                        // left for ReportManager to handle.
                        await rm.ExportReport(SymPROSite, reportDescriptor, StartDate, EndDate, dialog.FileName, FileType);
                        DownloadedFileNames.Add(dialog.FileName);
                    }
                    catch (IOException ex)
                    {
                        // Write failures report the chosen file path, while other exceptions
                        // report the exception message.
                        success = false;
                        AppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorWriting"), dialog.FileName), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }
                    catch (Exception ex)
                    {
                        success = false;
                        AppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ReportError"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                    }
                    finally
                    {
                        IsExporting = false;
                        AppContext.Instance.CloseModalDialog();
                        if (success)
                        {
                            AppContext.Instance.ShowMessageBox(
                                App.GetUIStringFormatted("ReportSuccess", false, string.Empty, "{1}", "{2}", "{3}", "{4}"),
                                App.GetUIString("ExportReport"));
                        }

                        App.AnalyticsMonitor.TrackFeature("Reports.Export.DateRange");

                        if (FileType.ToString().ToLower() == "pdf")
                            App.AnalyticsMonitor.TrackFeature("Reports.Export.DateRange.PDF");
                        if (FileType.ToString().ToLower() == "tiff")
                            App.AnalyticsMonitor.TrackFeature("Reports.Export.DateRange.Tiff");
                    }
                }
            }
        }

        RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand != null)
                    return _CancelCommand;

                _CancelCommand = new RelayCommand(OnCancelCommand);
                return _CancelCommand;
            }
        }

        /// <summary>
        /// Closes the dialog without exporting. An export already running is not stopped.
        /// </summary>
        public void OnCancelCommand()
        {
            AppContext.Instance.CloseModalDialog();
        }

        /// <summary>
        /// Yields consecutive one-month chunks from start up to end, each ending one second before
        /// the next chunk starts. With the 1st of January and the 1st of April it gives January 1st
        /// to January 31st 23:59:59, then February, then March ending on March 31st 23:59:59.
        /// </summary>
        IEnumerable<Tuple<DateTime, DateTime>> SplitDateRange(DateTime start, DateTime end)
        {
            // Keep going until start is not less then end 
            while (start < end)
            {
                // Assigned inside the yield expression so the next iteration starts exactly one
                // month later. The last chunk is cut to end minus one second when a full month
                // would pass the end.
                DateTime chunkEnd;
                // If the end of this month chunk is larger then the
                // actual desired range end
                yield return Tuple.Create(start, (chunkEnd = start.AddMonths(1)) < end ? chunkEnd.AddSeconds(-1) : end.AddSeconds(-1)); // return the current chunk
                // Proceed the range in 1 month
                start = chunkEnd;
            }
        }
    }
}
