/*
 * Drives the import dialog for a logger site. It downloads numbered data packages from a connected
 * logger, removes packages already in the site's data store, and then imports local raw files one
 * at a time through ImportManager, keeping a running text log and progress figures for the bound
 * view. The package path (StartImportAsync with two package lists) passes the remaining files to
 * the file path (StartImportAsync with a file array), which runs the per-file loop on a worker
 * task. ImportManager events are answered by modal dialogs whose DataContext is this view model:
 * commands bound in those dialogs set flags such as TryDecrypt, IgnoreCurrentFile or
 * ChangeSensorHistory and close the window, and the handler reads the flags after ShowDialog
 * returns. Cancel is shared by every stage and is read between files, after downloads and when an
 * encryption prompt closes.
 */
using GalaSoft.MvvmLight.Command;
using log4net;
using log4net.Appender;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.SymProCommon;
using Utilities = Belmeto.SymProCommon.Utilities;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public class ImportDataViewModel : BaseViewModel, IImportFileTracking
    {
        #region fields
        /// <summary>
        /// Site numbers touched by the file import, kept without repeats. AddToSitesAffected adds
        /// the manager's site number after every file, including files that were invalid or
        /// skipped.
        /// </summary>
        private readonly List<uint> _SitesAffected = new List<uint>();

        private readonly IMessageLogger _MessageLogger;
        private readonly ISymPROSite _symProSite;
        private readonly ISymPROSiteManager _SymPROSiteManager;

        /// <summary>
        /// Dialogs are kept in fields so the commands bound inside them can close them. Each one is
        /// replaced whenever its ImportManager prompt fires.
        /// </summary>
        private SensorHistoryChange _HistoryPrompt;
        private EncryptionKeyPrompt _EncryptionKeyPrompt;
        private bool _AdvancedMode;
        private bool _TryDecrypt;
        private bool _IgnoreCurrentFile;
        private bool _EncryptionKeyChanged;
        /// <summary>
        /// Written directly by the decrypt commands, which bypasses the EncryptionMethod setter and
        /// its change notification. The encryption prompt handler reads it to choose which token to
        /// send back.
        /// </summary>
        private ImportManager.EncryptionMethod _EncryptionMethod;
        private bool _Cancel;
        private bool _Canceling;
        private string _Filename;
        private string _FileDownloadProgressMessage;
        private string _Bps;
        private int _FileDownloadProgressValue;
        private string _FullPath;
        private uint _SiteNumber;
        private string _Passphrase;
        private string _EncryptionKey;
        private SensorHistory _SensorHistoryCurrent;
        private SensorHistory _SensorHistoryNew;
        private bool _ChangeSensorHistory;
        private string _ModalControl = "ImportData";
        private string _Title = App.GetUIString("ImportDataTitle");
        private string _ChangeSensorFile;
        private string _ChangeSensorTime;
        private string _CancelButtonContent = App.GetUIString("Cancel");
        private bool _NewSites;
        private bool _ImportComplete;
        private int _ImportPercentageValue;
        private string _ImportPercentageText;
        private DateTime _TimeStamp = DateTime.MinValue;
        private string _ImportLog = string.Empty;
        private FileReadResult _Result;
        #endregion

        #region constructor
        /// <summary>
        /// Used when the caller supplies the dialog's OK command. A null site is passed, so the
        /// site resolves to the application manager's current site, and the download-folder link
        /// stays hidden.
        /// </summary>
        public ImportDataViewModel(ICommand okCommand)
            : this(
                symProSiteManager: SymProAppContext.Instance.SymPROSiteManager,
                symProSite: null,
                initialLogText: string.Empty,
                messageLogger: new MessageLogger(),
                showDownloadFolderLink: false)
        {
            OKCommand = okCommand;
        }

        /// <summary>
        /// Site-specific constructor. It shows the download-folder link and logs initialLogText
        /// when that text is not empty.
        /// </summary>
        public ImportDataViewModel(
            ISymPROSiteManager symProSiteManager,
            ISymPROSite symProSite,
            string initialLogText)
            : this(
                symProSiteManager,
                symProSite,
                initialLogText,
                messageLogger: new MessageLogger(),
                showDownloadFolderLink: true)
        { }

        internal ImportDataViewModel(
            ISymPROSiteManager symProSiteManager,
            ISymPROSite symProSite,
            string initialLogText,
            IMessageLogger messageLogger,
            bool showDownloadFolderLink)
        {
            _MessageLogger = messageLogger;
            // A null site falls back to the current site of the application-wide manager, not of
            // the symProSiteManager argument.
            _symProSite = symProSite ?? SymProAppContext.Instance.SymPROSiteManager.CurrentSite;
            _SymPROSiteManager = symProSiteManager;


            // Advanced mode is on when any entry in the application's advanced-mode collection
            // carries the matching code.
            AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == AppCode.BELMETOAdvancedMode.nrgkey);

            ShowDownloadFolderLink = showDownloadFolderLink;

            if (!string.IsNullOrEmpty(initialLogText))
            {
                _MessageLogger.LogActionMessage(initialLogText);
                AppendToImportLog(Utilities.GetFormattedDateString() + ": " + initialLogText);
            }
        }

        /// <summary>
        /// Sets only the logger. The site, the site manager, advanced mode and the link flag keep
        /// their defaults, so members that read _symProSite or _SymPROSiteManager get null on an
        /// instance built this way.
        /// </summary>
        internal ImportDataViewModel(IMessageLogger logger)
        {
            _MessageLogger = logger;
        }
        #endregion

        #region properties

        /// <summary>
        /// Counters for one file-import run, reset by StartImportAsync(string[]). Imported starts
        /// at 1, so it always equals the number of successful files plus one, and the summary
        /// subtracts one.
        /// </summary>
        private long Total { get; set; }

        private long Imported { get; set; }

        private long Invalid { get; set; }

        /// <summary>
        /// Skipped is also raised during the download phase: once for each failed package and once
        /// for each package already in the data store. The download method does not reset it.
        /// </summary>
        internal long Skipped { get; set; }

        public List<uint> SitesAffected => this._SitesAffected;

        /// <summary>
        /// A linear Contains check keeps the list free of duplicates while preserving first-seen
        /// order.
        /// </summary>
        private void AddToSitesAffected(uint siteNumber)
        {
            if (!this._SitesAffected.Contains(siteNumber))
            {
                this._SitesAffected.Add(siteNumber);
            }
        }

        public bool AdvancedMode
        {
            get
            {
                return this._AdvancedMode;
            }
            set
            {
                this._AdvancedMode = value;
                this.RaisePropertyChanged(() => this.AdvancedMode);
            }
        }

        public string BearingFormat => "0.00";

        public string HeightFormat => "0.00";

        /// <summary>
        /// Prefers the file of the first FileAppender on the log4net root logger. When none is
        /// configured, it returns the newest file by creation time in the configured log folder
        /// whose name carries the current year, or an empty string when no file matches.
        /// </summary>
        public string LogFile
        {
            get
            {
                string logFilePath;
                var fileAppender = ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository())
                    .Root
                    .Appenders
                    .OfType<FileAppender>()
                    .FirstOrDefault();
                // check what log file is being used right now
                // if there is an explicitly defined logfile search in that directory
                // if there is no explicitly defined logfile, search in UserSettings.LogFilePath
                if (fileAppender != null)
                {
                    logFilePath = fileAppender.File;
                    return logFilePath;
                }
                var logFileDirectory = new DirectoryInfo(UserSettings.LogFilePath.Value);
                var currentLogFile = logFileDirectory
                    .GetFileSystemInfos("SymPRO_Desktop_" + DateTime.Now.Year + "*.log")
                    .OrderByDescending(f => f.CreationTime)
                    .FirstOrDefault();
                if (currentLogFile != null)
                    logFilePath = currentLogFile.FullName;
                else
                    logFilePath = string.Empty;

                return logFilePath;
            }
        }

        public bool TryDecrypt
        {
            get { return _TryDecrypt; }
            set
            {
                _TryDecrypt = value;
                this.RaisePropertyChanged("TryDecrypt");
            }
        }

        public bool IgnoreCurrentFile
        {
            get { return _IgnoreCurrentFile; }
            set
            {
                _IgnoreCurrentFile = value;
                this.RaisePropertyChanged("IgnoreCurrentFile");
            }
        }

        public bool EncryptionKeyChanged
        {
            get
            {
                return this._EncryptionKeyChanged;
            }
            private set
            {
                if (this._EncryptionKeyChanged != value)
                {
                    this._EncryptionKeyChanged = value;
                    this.RaisePropertyChanged(() => this.EncryptionKeyChanged);
                }
            }
        }

        public ImportManager.EncryptionMethod EncryptionMethod
        {
            get
            {
                return this._EncryptionMethod;
            }
            private set
            {
                if (this._EncryptionMethod != value)
                {
                    this._EncryptionMethod = value;
                    this.RaisePropertyChanged(() => this.EncryptionMethod);
                }
            }
        }

        public string ModalControl
        {
            get { return _ModalControl; }
            private set
            {
                _ModalControl = value;
                this.RaisePropertyChanged(() => this.ModalControl);
            }
        }

        public string Title
        {
            get { return _Title; }
            private set
            {
                _Title = value;
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        public bool Cancel
        {
            get { return _Cancel; }
            set
            {
                _Cancel = value;
                this.RaisePropertyChanged(() => this.Cancel);
            }
        }

        public bool Canceling
        {
            get { return _Canceling; }
            set
            {
                _Canceling = value;
                this.RaisePropertyChanged(() => this.Canceling);
            }
        }

        public string CancelButtonContent
        {
            get { return _CancelButtonContent; }
            set
            {
                _CancelButtonContent = value;
                this.RaisePropertyChanged(() => this.CancelButtonContent);
            }
        }

        public string File
        {
            get { return _Filename; }
            set
            {
                _Filename = value;
                this.RaisePropertyChanged(() => this.File);
            }
        }

        public string FileDownloadProgressMessage
        {
            get { return _FileDownloadProgressMessage; }
            set
            {
                _FileDownloadProgressMessage = value;
                this.RaisePropertyChanged(() => this.FileDownloadProgressMessage);
            }
        }

        public string Bps
        {
            get { return _Bps; }
            set
            {
                _Bps = value; this.RaisePropertyChanged(() => this.Bps);
            }
        }

        public int FileDownloadProgressValue
        {
            get { return _FileDownloadProgressValue; }
            set
            {
                _FileDownloadProgressValue = value;
                this.RaisePropertyChanged(() => this.FileDownloadProgressValue);
            }
        }

        public string FullPath
        {
            get { return _FullPath; }
            set
            {
                _FullPath = value;
                this.RaisePropertyChanged(() => this.FullPath);
            }
        }

        public DateTime TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                if (_TimeStamp != value)
                {
                    _TimeStamp = value;
                    this.RaisePropertyChanged(() => this.TimeStamp);
                }
            }
        }

        public uint SiteNumber
        {
            get { return _SiteNumber; }
            set
            {
                if (_SiteNumber != value)
                {
                    _SiteNumber = value;
                    this.RaisePropertyChanged(() => this.SiteNumber);
                }
            }
        }

        public string Passphrase
        {
            get { return _Passphrase; }
            set
            {
                _Passphrase = value;
                this.RaisePropertyChanged(() => this.Passphrase);
            }
        }

        public string EncryptionKey
        {
            get { return _EncryptionKey; }
            set
            {
                _EncryptionKey = value;
                this.RaisePropertyChanged(() => this.EncryptionKey);
            }
        }

        /// <summary>
        /// Copied from the prompt event before the encryption dialog is created. It raises no
        /// change notification, so bindings see the value that is present when the dialog opens.
        /// </summary>
        public bool IncorrectKey { get; private set; }

        public SensorHistory SensorHistoryCurrent
        {
            get { return _SensorHistoryCurrent; }
            set
            {
                _SensorHistoryCurrent = value;
                this.RaisePropertyChanged(() => SensorHistoryCurrent);
            }
        }

        public SensorHistory SensorHistoryNew
        {
            get { return _SensorHistoryNew; }
            set
            {
                _SensorHistoryNew = value;
                this.RaisePropertyChanged(() => this.SensorHistoryNew);
            }
        }

        public bool ChangeSensorHistory
        {
            get { return _ChangeSensorHistory; }
            set
            {
                _ChangeSensorHistory = value;
                this.RaisePropertyChanged(() => ChangeSensorHistory);
            }
        }

        public string ChangeSensorFile
        {
            get { return _ChangeSensorFile; }
            set
            {
                _ChangeSensorFile = value;
                this.RaisePropertyChanged(() => ChangeSensorFile);
            }
        }
        public string ChangeSensorTime
        {
            get { return _ChangeSensorTime; }
            set
            {
                _ChangeSensorTime = value;
                this.RaisePropertyChanged(() => ChangeSensorTime);
            }
        }

        public bool NewSites
        {
            get { return _NewSites; }
            set
            {
                _NewSites = value;
                this.RaisePropertyChanged(() => NewSites);
            }
        }

        public bool ImportComplete
        {
            get { return _ImportComplete; }
            set
            {
                _ImportComplete = value;
                this.RaisePropertyChanged(() => ImportComplete);
            }
        }

        public int ImportPercentageValue
        {
            get { return _ImportPercentageValue; }
            set
            {
                _ImportPercentageValue = value;
                this.RaisePropertyChanged(() => ImportPercentageValue);
            }
        }

        public string ImportPercentageText
        {
            get { return _ImportPercentageText; }
            set
            {
                _ImportPercentageText = value;
                this.RaisePropertyChanged(() => ImportPercentageText);
            }
        }

        public string ImportLog
        {
            get { return _ImportLog; }
            set
            {
                _ImportLog = value;
                this.RaisePropertyChanged(() => ImportLog);
            }
        }

        public FileReadResult Result
        {
            get { return _Result; }
            set
            {
                _Result = value;
                this.RaisePropertyChanged(() => Result);
            }
        }

        /// <summary>
        /// Set only by the constructor that takes okCommand; the other constructors leave it null.
        /// </summary>
        public ICommand OKCommand { get; private set; }

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Sets the shared cancel flags and closes any open encryption prompt. Because
                // Cancel is already true when that dialog returns, the prompt handler answers
                // Cancel unless IgnoreCurrentFile was also set. A running package download is told
                // to cancel, and the file import stops before its next file.
                return _CancelCommand ?? (_CancelCommand = new RelayCommand(
                    () =>
                    {
                        Cancel = true;
                        Canceling = true;
                        CancelButtonContent = App.GetUIString("Canceling");
                        _EncryptionKeyPrompt?.Close();
                        PackageDownloader?.Cancel();
                    }));
            }
        }

        #region linkLabels properties
        public bool ShowDownloadFolderLink { get; set; }

        private RelayCommand _DownloadFolderLinkCommand;
        public ICommand DownloadFolderLinkCommand
        {
            get
            {
                return _DownloadFolderLinkCommand ?? (_DownloadFolderLinkCommand = new RelayCommand(OnDownloadFolderLink));
            }
        }

        private RelayCommand _LogFolderLinkCommand;
        public ICommand LogFolderLinkCommand
        {
            get
            {
                return _LogFolderLinkCommand ?? (_LogFolderLinkCommand = new RelayCommand(OnLogFolderLink));
            }
        }

        private void OnLogFolderLink()
        {
            OnFolderPathOpenCommand(UserSettings.LogFilePath.Value);
        }

        private void OnDownloadFolderLink()
        {
            OnFolderPathOpenCommand(UserSettings.RawDataPath.Value);
        }

        /// <summary>
        /// Opens the folder in Explorer. Any failure to start the process is reported with a
        /// message box instead of being thrown.
        /// </summary>
        private void OnFolderPathOpenCommand(string folderToOpen)
        {
            try
            {
                Process.Start("explorer.exe", folderToOpen);
            }
            catch (Exception)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("UnableToOpenFolder"));
            }
        }

        private RelayCommand _LogFileLinkCommand;
        public ICommand LogFileLinkCommand
        {
            get { return _LogFileLinkCommand ?? (_LogFileLinkCommand = new RelayCommand(OnLogFileLinkCommand)); }
        }

        private void OnLogFileLinkCommand()
        {
            try
            {
                // LogFile is evaluated when the link is clicked. The path is passed to the shell
                // as a file URI, so the program registered for that file opens it.
                Process.Start(new ProcessStartInfo($"file://{LogFile}") { UseShellExecute = true });
            }
            catch (Exception)
            {
                SymProAppContext.Instance.ShowMessageBox("unable to open log file folder.");
            }
        }
        #endregion

        private RelayCommand<bool> _ChangeHistoryCommand;
        public ICommand ChangeHistoryCommand
        {
            get
            {
                // The bool command parameter is the user's answer. It is stored before the dialog
                // closes so the sensor-change handler can read it after ShowDialog returns.
                return _ChangeHistoryCommand ?? (_ChangeHistoryCommand = new RelayCommand<bool>(
                    value =>
                    {
                        ChangeSensorHistory = value;
                        _HistoryPrompt.Close();
                    }));
            }
        }

        private RelayCommand _DecryptCommand;
        public ICommand DecryptCommand
        {
            get
            {
                return _DecryptCommand ?? (_DecryptCommand = new RelayCommand(
                    () =>
                    {
                        // An empty passphrase keeps the dialog open and shows a message, so
                        // TryDecrypt is never set together with an empty passphrase.
                        if (string.IsNullOrEmpty(Passphrase))
                        {
                            SymProAppContext.Instance.ShowMessageBox(App.GetUIString("PleaseEnterPassword"));
                            return;
                        }
                        // The flags are set before Close because closing lets ShowDialog return in
                        // the encryption handler, which then reads them.
                        TryDecrypt = true;
                        this._EncryptionMethod = ImportManager.EncryptionMethod.Passphrase;
                        _EncryptionKeyPrompt.Close();
                    }));
            }
        }

        private RelayCommand _DecryptWithKeyCommand;
        public ICommand DecryptWithKeyCommand
        {
            get
            {
                return _DecryptWithKeyCommand ?? (_DecryptWithKeyCommand = new RelayCommand(
                    () =>
                    {
                        // Same check as the passphrase command, applied to the key field.
                        if (string.IsNullOrEmpty(EncryptionKey))
                        {
                            SymProAppContext.Instance.ShowMessageBox(App.GetUIString("PleaseEnterKey"));
                            return;
                        }
                        TryDecrypt = true;
                        this._EncryptionMethod = ImportManager.EncryptionMethod.Key;
                        _EncryptionKeyPrompt.Close();
                    }));
            }
        }

        private RelayCommand _EncryptionIgnoreCommand;
        public ICommand EncryptionIgnoreCommand
        {
            get
            {
                return _EncryptionIgnoreCommand ?? (_EncryptionIgnoreCommand = new RelayCommand(
                    () =>
                    {
                        // The encryption handler checks this skip flag before every other flag, so
                        // it wins even when Cancel is also set.
                        IgnoreCurrentFile = true;
                        _EncryptionKeyPrompt.Close();
                    }));
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Handler for the logger's download progress event. It updates the raw progress message
        /// and percentage, then rewrites the import-log line that StartingPackageDownload wrote for
        /// this package. It finds that line by its formatted text and cuts it at the next CR LF,
        /// which is what AppendToImportLog's Environment.NewLine produces on Windows. If the line
        /// is not in the log yet, the method returns after updating the progress fields.
        /// </summary>
        public void FileDownloadProgress(int fileNumber, int fileSize, int bytesDownloaded,
            double millisecondsSpentDownloading)
        {
            FileDownloadProgressMessage = fileNumber + " \t " +
                                          fileSize + " \t " + bytesDownloaded + " \t " +
                                          millisecondsSpentDownloading;
            // Example: 5000 of 10000 bytes gives (5000 / 10000) * 100 = 50.
            FileDownloadProgressValue = (int)(((double)bytesDownloaded / (double)fileSize) * 100);


            string logentry = string.Format(App.GetUIString("DownloadPackageLogger"), fileNumber);

            int indexOfPackageInfo =
                ImportLog.IndexOf(logentry, StringComparison.Ordinal);

            if (indexOfPackageInfo <= -1)
                return;

            int indexOfEndingCR =
               ImportLog.Substring(indexOfPackageInfo)
                        .IndexOf("\r\n", StringComparison.Ordinal);

            // a full file is ~10k. this avoids the noisey, initial startup of the stream.
            if (bytesDownloaded > 3000)
            {
                // Example: 5000 bytes after 2000 ms gives 5000 / 2 = 2500 Bps. At 3000 bytes or
                // fewer, the previous Bps text is reused.
                var bps = (int)(bytesDownloaded / (millisecondsSpentDownloading / 1000));
                Bps = bps.ToString("#,###") + " Bps";
            }
            if (fileSize == bytesDownloaded)
            {
                // A finished file shows its size in whole KB by integer division, so 10500 bytes
                // shows 10KB, and the speed text is cleared.
                ImportLog = ImportLog.Replace(
                   ImportLog.Substring(indexOfPackageInfo, indexOfEndingCR),
                     logentry + " " + (fileSize / 1000) + "KB");
                Bps = string.Empty;
            }
            else
            {
                // While a download is running, the line shows the percentage, the total size in KB
                // and the latest speed text.
                ImportLog = ImportLog.Replace(
                   ImportLog.Substring(indexOfPackageInfo, indexOfEndingCR),
                   logentry + " " + FileDownloadProgressValue + "% of " + (fileSize / 1000) + "KB   " + Bps);
            }
        }

        /// <summary>
        /// Assigned by DownloadPackages. CancelCommand reaches the running downloader through it
        /// and handles a null value.
        /// </summary>
        internal IPackageDownloader PackageDownloader
        {
            get; set;
        }

        /// <summary>
        /// Download-then-import path. The first list holds packages to fetch from the logger, and
        /// the second holds packages to import from the raw-data folder afterwards. The second list
        /// is changed in place when previously imported packages are removed from it.
        /// </summary>
        internal async System.Threading.Tasks.Task StartImportAsync(
            List<int> packageNumbersToDownload,
            List<int> packageNumbersToImport
            )
        {
            MessengerInstance.Send(App.GetUIString("DownloadingFiles"), (int)MessengerType.StatusBarCommand);

            // Subscribed before downloading so FileDownloadProgress can rewrite log lines. It is
            // removed below only when a logger is still connected.
            _symProSite.ConnectedDevices.Logger.FileDownloadProgress += FileDownloadProgress;

            App.AnalyticsMonitor.TrackFeatureStart("Logger.Download.Timing");

            int downloadCount = 0;

            if (packageNumbersToDownload.Any())
            {
                // Shows the first package, for example 1 of 4 and (1 / 4) * 100 = 25, until the
                // downloader's ProgressChanged event takes over.
                ImportPercentageText = string.Format(App.GetUIString("DownloadPackageCount"), downloadCount + 1, packageNumbersToDownload.Count);
                ImportPercentageValue = (int)(((float)(downloadCount + 1) / (float)packageNumbersToDownload.Count) * 100);

                downloadCount = await DownloadPackages(packageNumbersToDownload);
            }

            ImportPercentageValue = 100;
            if (this._symProSite.ConnectedDevices != null && this._symProSite.ConnectedDevices.HasLogger())
            {
                _symProSite.ConnectedDevices.Logger.FileDownloadProgress -= FileDownloadProgress;
            }

            // Cancel may have been set by CancelCommand or by the downloader's DownloadCanceled
            // event.
            if (Cancel)
            {
                AppendToImportLog("-----------------------------------");
                _MessageLogger.LogActionMessage("Download cancelled");
                AppendToImportLog(Utilities.GetFormattedDateString() + ": " + App.GetUIString("DownloadCancelled"));
            }

            AppendToImportLog("-----------------------------------");

            ImportPercentageText = App.GetUIString("DownloadComplete");
            ImportPercentageValue = 100;

            // downloadCount counts packages the downloader reported as finished. Skipped includes
            // one for each failed package.
            _MessageLogger.LogActionMessage($"Download Complete: {downloadCount} file(s) downloaded. {Skipped} file(s) skipped");
            AppendToImportLog(Utilities.GetFormattedDateString() + ": " + string.Format(App.GetUIString("DownloadCompleteInfo"), downloadCount, Skipped));
            AppendToImportLog("-----------------------------------");

            if (Invalid > 0 && !Cancel)
                AppendToImportLog(Utilities.GetFormattedDateString() + ": " + App.GetUIString("FileImportErrorSeeLog"));

            // The import is marked complete once downloads finish, before any file import starts.
            ImportComplete = true;

            App.AnalyticsMonitor.TrackFeatureStop("Logger.Download.Timing");
            App.AnalyticsMonitor.TrackFeatureValue("Logger.Download.FileCount", downloadCount);


            if (packageNumbersToImport.Count > 0)
            {
                List<string> importingFiles = new List<string>();

                // Only sites with a data store are checked for earlier imports; otherwise every
                // requested package stays in the list.
                if (this._symProSite.HasDataStore())
                {
                    ExcludePreviouslyImportedPackagesFromList(packageNumbersToImport, _symProSite);
                }

                // rebuilding the list based on what's left
                if (packageNumbersToImport.Count > 0)
                {
                    // Maps the remaining package numbers to local raw files for this site number
                    // in the raw-data folder.
                    importingFiles = await AppCode.Utilities.LocalFilesAsync(UserSettings.RawDataPath.Value,
                        _symProSite.CommonDescriptor.Identification.SiteNumber, packageNumbersToImport);
                }

                if (importingFiles.Count > 0)
                    StartImportAsync(importingFiles.ToArray(), false);
                else
                {
                    // When nothing is left to import, a zero summary is written so the log still
                    // ends with an import line. Skipped then includes the packages removed as
                    // already imported.
                    AppendToImportLog("-----------------------------------");
                    _MessageLogger.LogActionMessage(
                        $"Import complete. 0 file(s) imported successfully. 0 file(s) not imported. {Skipped} file(s) skipped.");
                    AppendToImportLog(Utilities.GetFormattedDateString() + ": " +
                            string.Format(App.GetUIString("ImportCompleteInfo"), 0, 0, Skipped));

                    ImportPercentageText = App.GetUIString("ImportComplete");
                    ImportPercentageValue = 100;
                }
            }

            MessengerInstance.Send(true, (int)MessengerType.CloseStatusBarCommand);
            await SymProAppContext.Instance.RefreshSiteAsync(_symProSite);
        }

        /// <summary>
        /// Returns how many packages the downloader reported as finished. A null or empty list
        /// returns 0 without creating a downloader. A supplied downloader replaces the default one.
        /// In either case it is stored in PackageDownloader so CancelCommand can reach it, and all
        /// handlers are attached before RetrieveAsync starts.
        /// </summary>
        internal async System.Threading.Tasks.Task<int> DownloadPackages(List<int> packageNumbersToDownload, IPackageDownloader packageDownloader = null)
        {
            int downloadCount = 0;

            if (packageNumbersToDownload == null || packageNumbersToDownload.Count <= 0)
                return downloadCount;

            this.PackageDownloader = packageDownloader ?? new PackageDownloader(_symProSite, _MessageLogger, Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources.RawFileSearch);

            // The downloader's own count and percentage replace the initial estimate set by the
            // caller.
            this.PackageDownloader.ProgressChanged += (object sender, ProgressChangedEventArgs args) =>
            {
                ImportPercentageText = string.Format(App.GetUIString("DownloadPackageCount"), args.ProgressCount, packageNumbersToDownload.Count);
                ImportPercentageValue = (int)args.ProgressPercentage;
            };

            this.PackageDownloader.StartingPackageDownload += (object sender, PackageDownloadEventArgs args) =>
            {
                // This is the line that FileDownloadProgress later finds and rewrites, so its text
                // must keep the same DownloadPackageLogger format.
                AppendToImportLog(Utilities.GetFormattedDateString() + ": " + string.Format(App.GetUIString("DownloadPackageLogger"), args.PackageNumber));
            };

            this.PackageDownloader.FinishedPackageDownload += (object sender, PackageDownloadEventArgs args) =>
            {
                _MessageLogger.LogActionMessage(Utilities.GetFormattedDateString() + " Downloaded file: " + Path.GetFileName(args.FilePath));
                AppendToImportLog(args.FilePath);
                // The lambda increments the local counter, which is returned after RetrieveAsync
                // completes.
                downloadCount++;
            };

            this.PackageDownloader.PackageDownloadFailed += (object sender, PackageDownloadFailedEventArgs args) =>
            {
                // Every failure counts as skipped. When there is no exception, FilePath is logged
                // as it was given.
                Skipped++;
                if (args.Exception == null)
                {
                    _MessageLogger.LogActionMessage(args.FilePath);
                    AppendToImportLog(args.FilePath);
                }
                else
                {
                    _MessageLogger.LogActionMessage($"{App.GetUIString("ErrorDownloadingFile", true)} {args.PackageNumber} {Environment.NewLine} {args.Message}");
                    AppendToImportLog($"Error downloading file {args.PackageNumber} : {args.Message}");
                }
            };

            this.PackageDownloader.DownloadCanceled += (object sender, PackageDownloadEventArgs args) =>
            {
                string message = "Import Canceled";
                _MessageLogger.LogActionMessage(message);
                AppendToImportLog(message);
                // Setting Cancel here lets StartImportAsync log the cancellation after
                // RetrieveAsync returns.
                Cancel = true;
            };

            await this.PackageDownloader.RetrieveAsync(packageNumbersToDownload);

            return downloadCount;
        }

        /// <summary>
        /// Every entry ends with Environment.NewLine. Each call reassigns ImportLog, which raises a
        /// change notification for the whole text.
        /// </summary>
        internal void AppendToImportLog(string message)
        {
            ImportLog += message + Environment.NewLine;
        }

        /// <summary>
        /// Removes from the caller's list each package the data store reports as already imported,
        /// logging one line and adding one to Skipped for each. Example: a request for 4, 5 and 6,
        /// where 5 is already imported, leaves 4 and 6 and raises Skipped by one.
        /// </summary>
        internal void ExcludePreviouslyImportedPackagesFromList(List<int> packageNumbersToImport, ISymPROSite symPROSite)
        {
            var importedPackageNumbers = symPROSite.DataStore.IdentifyPreviouslyImportedPackageNumbers(packageNumbersToImport);

            foreach (var importedPackageNumber in importedPackageNumbers)
            {
                _MessageLogger.LogActionMessage($"{Utilities.GetFormattedDateString()} File {importedPackageNumber} has already been imported");
                ImportLog += $"{Utilities.GetFormattedDateString()} File {importedPackageNumber} has already been imported.\r\n";
                packageNumbersToImport.Remove(importedPackageNumber);
                Skipped++;
            }
        }

        /// <summary>
        /// File import entry point. It waits for the application's advanced-mode delay check, sorts
        /// the given array in place so files are processed in sorted path order, resets the run
        /// counters, and runs ProcessImportAsync on a thread-pool task. ImportStarted and
        /// ImportStopped are raised from that task; ImportStopped is raised even when processing
        /// throws, and the status bar is closed in either case.
        /// </summary>
        public async System.Threading.Tasks.Task StartImportAsync(string[] importFiles, bool skipPromptForDatabaseCreation = false)
        {
            try
            {
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                Array.Sort(importFiles);

                MessengerInstance.Send(App.GetUIString("Importing"), (int)MessengerType.StatusBarCommand);

                this.Total = importFiles.Length;
                // Starts at 1 so the progress text reads 1 of N for the first file.
                this.Imported = 1;
                this.Invalid = 0;
                this.Skipped = 0;

                await System.Threading.Tasks.Task.Run(async () =>
                {
                    OnImportStarted();

                    try
                    {
                        await this.ProcessImportAsync(importFiles, skipPromptForDatabaseCreation);
                    }
                    finally
                    {
                        OnImportStopped();
                    }
                });
            }
            finally
            {
                MessengerInstance.Send(true, (int)MessengerType.CloseStatusBarCommand);
            }

            // Not reached if an exception escapes the worker task; by then the finally block above
            // has already closed the status bar.
            ImportComplete = true;

            MessengerInstance.Send(true, (int)MessengerType.RefreshSiteCommand);
            MessengerInstance.Send(true, (int)MessengerType.CloseStatusBarCommand);

            App.AnalyticsMonitor.TrackFeatureStop("Home.Import.Timing");
        }

        /// <summary>
        /// Creates one ImportManager for the whole batch, wires its events to this view model, and
        /// then imports each file in order. An exception from any file ends the loop, but the
        /// summary below is still written. After the loop it reloads sites if any file created one,
        /// logs any cancellation, and writes the final counts.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessImportAsync(string[] importFiles, bool skipPromptForDatabaseCreation)
        {
            try
            {
                App.AnalyticsMonitor.TrackFeatureStart("Home.Import.Timing");
                App.AnalyticsMonitor.TrackFeatureValue("Home.Import.FileCount", this.Total);

                ImportManager controller = new ImportManager(this._SymPROSiteManager, this._MessageLogger);

                // Directory monitoring is paused while a new site is created and resumed whether
                // creation succeeds or fails.
                controller.CreatingNewSite += (object sender, EventArgs args) =>
                {
                    SymProAppContext.Instance.DisableDirectoryMonitor();
                };

                controller.NewSiteCreationSucceeded += (object sender, EventArgs args) =>
                {
                    SymProAppContext.Instance.EnableDirectoryMonitor();
                };

                controller.NewSiteCreationFailed += (object sender, EventArgs args) =>
                {
                    SymProAppContext.Instance.EnableDirectoryMonitor();
                };

                controller.EncryptionTokenPrompt += this.OnImportControllerEncryptionTokenPrompt;
                controller.SensorChangePrompt += this.OnImportControllerSensorChangePrompt;
                controller.MessagePrompt += this.OnImportControllerMessagePrompt;
                controller.AmbiguousSitePrompt += this.OnImportControllerAmbiguousSitePrompt;
                controller.LogAction += this.OnImportControllerLogAction;
                controller.LogError += this.OnImportControllerLogError;
                controller.Analytics += this.OnImportControllerAnalytics;

                foreach (var s in importFiles)
                {
                    // Cancel is checked before each file, so a file already being imported
                    // finishes and the files after it are left out.
                    if (Cancel)
                        break;

                    ImportPercentageText = string.Format(App.GetUIString("ImportPercentageText"), this.Imported, this.Total);
                    ImportPercentageValue = (int)(((float)this.Imported / (float)this.Total) * 100);

                    bool resultNewSites;
                    // Import is called synchronously on the worker task. The prompts it raises are
                    // answered by the handlers below, which wait on dialogs through the UI
                    // dispatcher.
                    ImportManager.ImportResult result = controller.Import(
                            s,
                            false,
                            Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources.DatabaseSearch,
                            Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources.DatabaseExtension,
                            out resultNewSites,
                            skipPromptForDatabaseCreation);

                    // Recorded for every file, whatever the result.
                    this.AddToSitesAffected(controller.SiteNumber);

                    switch (result)
                    {
                        case ImportManager.ImportResult.Success:
                            this.Imported++;

                            if (resultNewSites)
                                NewSites = true;
                            break;
                        case ImportManager.ImportResult.Invalid:
                            this.Invalid++;
                            break;
                        case ImportManager.ImportResult.Skipped:
                            this.Skipped++;
                            break;
                        // A cancelled prompt stops the batch at the next loop check.
                        case ImportManager.ImportResult.Cancelled:
                            Cancel = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                this._MessageLogger.LogError(
                    "Unknown error importing files. Import has been stopped unexpectedly.");

                this.ImportLog +=
                    Utilities.GetFormattedDateString() +
                    ": " +
                    App.GetUIString("UnknownImportError") +
                    "\r\n";
            }


            // Sites are reloaded once per batch, not once per created site.
            if (NewSites)
            {
                await SymProAppContext.Instance.LoadSitesAsync();
                NewSites = false;
            }

            if (Cancel)
            {
                AppendToImportLog("-----------------------------------");
                this._MessageLogger.LogActionMessage("Import cancelled");
                this.ImportLog +=
                    Utilities.GetFormattedDateString() +
                    ": " +
                    App.GetUIString("ImportCancelled") +
                    "\r\n";
            }

            AppendToImportLog(string.Empty);
            AppendToImportLog("-----------------------------------");
            // Example: 5 files with 3 successes, 1 invalid and 1 skipped end with Imported at 4,
            // so the summary reads 3 imported, 1 not imported and 1 skipped.
            this._MessageLogger.LogActionMessage($"Import complete. {this.Imported - 1} file(s) imported successfully. {(this.Invalid > 0 ? this.Invalid : 0)} file(s) not imported. {this.Skipped} file(s) skipped.");
            this.AppendToImportLog(Utilities.GetFormattedDateString() + ": " +
                    string.Format(App.GetUIString("ImportCompleteInfo"), this.Imported - 1, (this.Invalid > 0 ? this.Invalid : 0), this.Skipped));

            if (this.Invalid > 0 && !Cancel)
                AppendToImportLog(Utilities.GetFormattedDateString() + ": " + App.GetUIString("FileImportErrorSeeLog"));

            ImportPercentageText = App.GetUIString("ImportComplete");
            ImportPercentageValue = 100;
        }

        /// <summary>
        /// Bound by the ambiguous-site dialog and rebuilt on every prompt.
        /// </summary>
        public List<CheckedListItem<string>> MatchingSites { get; set; }

        public string MatchingSitesError { get; set; }

        /// <summary>
        /// Lists each candidate site in e.Sites order, then a final create-new entry that is
        /// checked by default, so list index i matches e.Sites[i]. On OK, the last checked
        /// candidate, if any, becomes e.SelectedSite; if only the create-new entry is checked,
        /// SelectedSite keeps the value the event arrived with. Any other dialog result marks the
        /// event cancelled.
        /// </summary>
        private void OnImportControllerAmbiguousSitePrompt(object sender, ImportManager.AmbiguousSitePromptEventArgs e)
        {
            MatchingSites = new List<CheckedListItem<string>>();

            foreach (var site in e.Sites)
            {
                // ReSharper disable once UnusedVariable
                var serialNumberHistory = site.DataStore.GetSerialNumberHistories().FirstOrDefault();
                var sitelistItem = new CheckedListItem<string>
                {
                    Item =
                        App.GetUIString("Site") +
                        ": " +
                        (site.DataStore.Descriptor).Identification.PrintableSiteDescription
                };

                MatchingSites.Add(sitelistItem);
            }

            MatchingSites.Add(new CheckedListItem<string>
            {
                Item = App.GetUIString("CreateNewSiteFile"),
                IsChecked = true
            });

            MatchingSitesError = e.ErrorMessage;

            // The prompt is raised on the worker task, so the dialog is shown through the UI
            // dispatcher. Invoke waits until the dialog closes, so the event args hold the choice
            // when the handler returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AmbiguousSitePrompt ambiguousSitePrompt = new AmbiguousSitePrompt
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                bool? result = ambiguousSitePrompt.ShowDialog();

                if (result != null && (bool)result)
                {
                    for (int i = 0; i < e.Sites.Count; i++)
                    {
                        if (MatchingSites[i].IsChecked)
                        {
                            e.SelectedSite = e.Sites[i];
                        }
                    }

                    e.Cancelled = false;
                }
                else
                {
                    e.Cancelled = true;
                }
            }
            );
        }

        private void OnImportControllerAnalytics(object s, ImportManager.AnalyticsEventArgs e)
        {
            if (e.Data != null)
            {
                // When Data is present, it is tracked as a numeric value under the text; otherwise
                // only the feature name is tracked.
                App.AnalyticsMonitor.TrackFeatureValue(e.Text, (long)e.Data);
            }
            else
            {
                App.AnalyticsMonitor.TrackFeature(e.Text);
            }
        }

        /// <summary>
        /// Exceptions go to analytics and the message logger; only the text goes into the import
        /// log.
        /// </summary>
        private void OnImportControllerLogError(object s, Belmeto.SymProCommon.Structures.ErrorEventArgs e)
        {
            string message = e.Text;
            if (e.Exception != null)
            {
                this.LogException(e.Exception);
            }

            this.ImportLog += Utilities.GetFormattedDateString() + ": " + message + "\r\n";
        }

        private void OnImportControllerLogAction(object s, Belmeto.SymProCommon.Structures.TextEventArgs e)
        {
            this.ImportLog += Utilities.GetFormattedDateString() + ": " + e.Text + "\r\n";
        }

        private void OnImportControllerMessagePrompt(object s, ImportManager.MessagePromptEventArgs e)
        {
            // The message box result goes back through the event args. Passphrase and
            // EncryptionKey are then cleared, so any later encryption prompt opens with empty
            // fields.
            e.Result = SymProAppContext.Instance.ShowMessageBox(e.Message, e.Caption, e.Buttons);

            Passphrase = string.Empty;
            EncryptionKey = string.Empty;
        }

        /// <summary>
        /// Copies the current and proposed sensor history, the file name and the time into bound
        /// properties before the dialog opens.
        /// </summary>
        private void OnImportControllerSensorChangePrompt(object s, ImportManager.SensorChangePromptEventArgs e)
        {
            SensorHistoryNew = e.NewEntry;
            SensorHistoryCurrent = e.CurrentEntry;
            ChangeSensorFile = Path.GetFileName(e.File);
            ChangeSensorTime = e.Time;

            Application.Current.Dispatcher.Invoke(() =>
            {
                this._HistoryPrompt = new SensorHistoryChange
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                ChangeSensorHistory = false;
                this._HistoryPrompt.ShowDialog();

                // ChangeSensorHistory is set by ChangeHistoryCommand when the dialog closes. If
                // the dialog is dismissed any other way, the change is not accepted.
                e.IsAccepted = ChangeSensorHistory;
            }
            );
        }

        /// <summary>
        /// Fills the bound file name, site number, timestamp and wrong-key flag, then opens the
        /// encryption prompt modally. When it closes, the flags left by its commands become the
        /// result: skip when ignored, cancel when CancelCommand ran, continue with the chosen
        /// method and token after a decrypt command, and cancel when the window was closed any
        /// other way.
        /// </summary>
        private void OnImportControllerEncryptionTokenPrompt(object s, ImportManager.EncryptionTokenPromptEventArgs e)
        {
            App.AnalyticsMonitor.TrackFeature("Home.Import.EncryptionKeyPrompt");

            Application.Current.Dispatcher.Invoke(() =>
            {
                File = Path.GetFileName(e.File);
                SiteNumber = e.SiteNumber;
                TimeStamp = e.TimeStamp;
                IncorrectKey = e.IncorrectKey;

                _EncryptionKeyPrompt = new EncryptionKeyPrompt
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };

                // Reset before showing the dialog so a skip chosen for an earlier file does not
                // carry over.
                IgnoreCurrentFile = false;
                _EncryptionKeyPrompt.Topmost = true;
                _EncryptionKeyPrompt.ShowDialog();

                if (IgnoreCurrentFile)
                    e.Result = ImportManager.EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Skip;
                else if (Cancel)
                    e.Result = ImportManager.EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Cancel;
                else if (TryDecrypt)
                {
                    // Cleared so the next file's prompt cannot continue without a new decrypt
                    // choice.
                    TryDecrypt = false;

                    e.Method = _EncryptionMethod;
                    // The token sent is either the passphrase or the key, depending on which
                    // command set the method; the other field is ignored.
                    e.Token = _EncryptionMethod == ImportManager.EncryptionMethod.Passphrase ? Passphrase : EncryptionKey;
                    e.Result = ImportManager.EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Continue;
                }
                else
                {
                    e.Result = ImportManager.EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Cancel;
                }
            }
            );
        }

        /// <summary>
        /// Sends the exception to both analytics and the message logger.
        /// </summary>
        private void LogException(Exception ex)
        {
            App.AnalyticsMonitor.TrackException(ex);
            this._MessageLogger.LogException(ex);
        }
        #endregion

        #region events
        /// <summary>
        /// Raised around each file-import run from inside the worker task, so subscribers run on a
        /// thread-pool thread rather than the UI thread.
        /// </summary>
        public event EventHandler ImportStarted;
        public event EventHandler ImportStopped;

        public virtual void OnImportStarted()
        {
            ImportStarted?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnImportStopped()
        {
            ImportStopped?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
