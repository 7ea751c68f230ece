/*
 * Drives a dialog that turns raw sample logger files of the current site into one text export.
 * Choosing source files and a destination enables CanConvert, and ProcessCommand then runs
 * ConvertAsync. ConvertAsync reads each file on a background thread, checks its site number, and
 * decrypts encrypted files with known keys or a passphrase prompt. It also checks spec version,
 * corruption and sensor configurations, and only files that pass go to a SampleExporter. The
 * exporter's progress callback maps its stages onto a 0–100 bar and hands back the Cancel flag.
 * The Write* helpers append to both the message logger and the bound ConvertLog text, and the
 * _Errors gathered during a run decide the closing summary.
 */
using GalaSoft.MvvmLight.Command;
using log4net;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using WPFLocalizeExtension.Engine;
using Application = System.Windows.Application;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class SampleConvertViewModel : BaseViewModel
    {
        #region Fields, Constants & Enums

        /// <summary>
        /// Progress bar budget, summing to 100: the first 20 points cover reading files, the next
        /// 40 cover the exporter's conversion stage and the last 40 cover writing the output.
        /// </summary>
        private const double LOAD_FILE_PERCENT = 20;
        private const double CONVERT_PERCENT = 40;
        private const double OUTPUT_PERCENT = 40;

        private readonly IMessageLogger _MessageLogger;
        private readonly ISymPROSite _SymPROSite;
        private readonly SiteIdentification _Identification;

        /// <summary>
        /// Errors reported together at the end of a run; recreated at the start of each
        /// ConvertAsync call, so nothing carries over between runs.
        /// </summary>
        private List<string> _Errors;

        /// <summary>
        /// Last exporter stage seen by exporter_Progress; starts null so the first callback of
        /// either stage writes its log line.
        /// </summary>
        private int? _DumpStage;

        /// <summary>
        /// Modal passphrase dialog built in PromptForEncryptionKey; the ignore, decrypt and
        /// cancel-pin commands close it, which returns control from its ShowDialog call.
        /// </summary>
        private EncryptionKeyPrompt _EncryptionKeyPrompt;
        /// <summary>
        /// Decryption keys known for this run: seeded with the site's stored key and extended with
        /// every passphrase key that opened a file, so later encrypted files try them first.
        /// </summary>
        private List<uint[]> _KeysTried;
        /// <summary>
        /// Set by the ignore command so the encryption loop in ConvertAsync skips the current file
        /// instead of cancelling.
        /// </summary>
        private bool _IgnoreFile;

        private bool _AdvancedMode;
        private bool _Cancel;

        private bool _CanConvert;
        private string _DestinationFile;
        private string _Files;
        private string _Passphrase;
        private bool _ConvertStarted;
        private bool _ConvertComplete;
        private bool _ConvertCompleteSuccess;
        private int _ConvertPercentageValue;
        private string _ConvertPercentageText;
        private string _ConvertLog;

        /// <summary>
        /// Latest read result, shared by ConvertAsync and PromptForEncryptionKey; the prompt
        /// overwrites it with the passphrase read, and the loop then tests its CorrectKey.
        /// </summary>
        private IFileReadResult _Result;

        #endregion

        #region Constructors

        /// <summary>
        /// Captures the current site once, so every check and default name in this dialog uses the
        /// site active when it was opened.
        /// </summary>
        public SampleConvertViewModel(ICommand closeCommand)
        {
            _SymPROSite = SymProAppContext.Instance.SymPROSiteManager.CurrentSite;
            _Identification = _SymPROSite.CommonDescriptor.Identification;
            AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code.Equals(BELMETOAdvancedMode.nrgkey));

            SampleFiles = new string[] { };
            Files = string.Empty;
            // Default export path built from the export folder, the zero-padded site number, the
            // project description with spaces turned to underscores, and the samples export
            // description. For example, site 42 with project "North Hill" gives
            // "000042_North_Hill_...". The extension comes from the text extension resource with
            // its first character dropped.
            DestinationFile = $"{UserSettings.ExportFilePath.Value}\\{_Identification.SiteNumber:000000}_{_Identification.ProjectDescription.Replace(' ', '_')}_{Belmeto.SymProCommon.EnumExtensions.Description(DataExportClass.Samples)}{Resources.TextExtension.Substring(1)}";

            CloseCommand = closeCommand;
            CanConvert = false;
            ModalControl = "SampleConvert";
            Title = App.GetUIString("ProcessSampleLoggerDataFiles");

            _MessageLogger = new MessageLogger();

            // Points LogFile at the first log4net file appender on the root logger; with no such
            // appender it stays an empty string.
            var appender = ((Hierarchy)LogManager.GetRepository()).Root.Appenders.OfType<FileAppender>().FirstOrDefault();
            LogFile = appender?.File ?? string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Supplied by the dialog's owner and run by the cancel command to close the dialog.
        /// </summary>
        public ICommand CloseCommand { get; private set; }

        public string ModalControl { get; private set; }

        public string Title { get; private set; }

        public bool AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                _AdvancedMode = value;
                RaisePropertyChanged(nameof(AdvancedMode));
            }
        }

        public bool Cancel
        {
            get { return _Cancel; }
            set
            {
                _Cancel = value;
                RaisePropertyChanged(nameof(Cancel));
            }
        }

        public string[] SampleFiles { get; private set; }

        public bool CanConvert
        {
            get { return _CanConvert; }
            set
            {
                _CanConvert = value;
                RaisePropertyChanged(nameof(CanConvert));
            }
        }

        public string DestinationFile
        {
            get { return _DestinationFile; }
            set
            {
                _DestinationFile = value;
                // Conversion is allowed only when both the destination and the file list are
                // non-empty; Files runs the same check, so either setter can toggle CanConvert.
                if (string.IsNullOrEmpty(DestinationFile) || string.IsNullOrEmpty(Files))
                    CanConvert = false;
                else
                    CanConvert = true;

                RaisePropertyChanged(nameof(DestinationFile));
            }
        }

        /// <summary>
        /// File name part alone, used in log messages after export.
        /// </summary>
        public string DestinationFileName => System.IO.Path.GetFileName(DestinationFile);

        public string Files
        {
            get { return _Files; }
            set
            {
                _Files = value;
                if (string.IsNullOrEmpty(DestinationFile) || string.IsNullOrEmpty(Files))
                    CanConvert = false;
                else
                    CanConvert = true;

                RaisePropertyChanged(nameof(Files));
            }
        }

        /// <summary>
        /// Both header properties read from _Result, so they are only valid once a file has been
        /// read.
        /// </summary>
        public DateTime TimeStamp => _Result.Header.TimeStamp;

        public uint SiteNumber => _Result.Header.SiteNumber;

        /// <summary>
        /// Constant true; nothing in this class changes it.
        /// </summary>
        public bool EncryptionIgnorable => true;

        public string Passphrase
        {
            get { return _Passphrase; }
            set
            {
                _Passphrase = value;
                RaisePropertyChanged(nameof(Passphrase));
            }
        }

        public bool ConvertStarted
        {
            get { return _ConvertStarted; }
            set
            {
                _ConvertStarted = value;
                RaisePropertyChanged(nameof(ConvertStarted));
            }
        }

        public bool ConvertComplete
        {
            get { return _ConvertComplete; }
            set
            {
                _ConvertComplete = value;
                RaisePropertyChanged(nameof(ConvertComplete));
            }
        }

        public bool ConvertCompleteSuccess
        {
            get { return _ConvertCompleteSuccess; }
            set
            {
                _ConvertCompleteSuccess = value;
                RaisePropertyChanged(nameof(ConvertCompleteSuccess));
            }
        }

        public int ConvertPercentageValue
        {
            get { return _ConvertPercentageValue; }
            set
            {
                _ConvertPercentageValue = value;
                RaisePropertyChanged(nameof(ConvertPercentageValue));
            }
        }

        public string ConvertPercentageText
        {
            get { return _ConvertPercentageText; }
            set
            {
                _ConvertPercentageText = value;
                RaisePropertyChanged(nameof(ConvertPercentageText));
            }
        }

        public string ConvertLog
        {
            get { return _ConvertLog; }
            set
            {
                _ConvertLog = value;
                RaisePropertyChanged(nameof(ConvertLog));
            }
        }

        public string LogFile { get; private set; }

        public IFileReadResult Result
        {
            get { return _Result; }
            set
            {
                _Result = value;
                RaisePropertyChanged(nameof(Result));
            }
        }

        /// <summary>
        /// Set by the decrypt command and cleared before each prompt; a false value after the
        /// prompt closes tells both PromptForEncryptionKey and ConvertAsync that the user
        /// cancelled.
        /// </summary>
        public bool TryDecrypt { get; set; }

        #endregion

        #region Commands

        private RelayCommand _BrowseForDestinationCommand;
        public ICommand BrowseForDestinationCommand
        {
            get
            {
                // Each command is created on first access and cached, so bindings always get the
                // same instance.
                return _BrowseForDestinationCommand ?? (_BrowseForDestinationCommand = new RelayCommand(OnBrowseForDestinationCommand));
            }
        }

        private void OnBrowseForDestinationCommand()
        {
            var dialog = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = UserSettings.ExportFilePath.Value,
                DefaultExt = Resources.TextExtension,
                FileName = $"{_Identification.SiteNumber:000000} {_Identification.ProjectDescription} Sample Data",
                Filter = $"{App.GetUIString("TXTFiles")}|{Resources.TextExtension}",
                Title = $"{App.GetUIString("Select")} {App.GetUIString("Destination").Replace(':', ' ')}"
            };

            // Any result other than Cancel replaces the destination, which also re-evaluates
            // CanConvert.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                DestinationFile = dialog.FileName;
        }

        private RelayCommand _BrowseForFilesCommand;
        public ICommand BrowseForFilesCommand
        {
            get
            {
                return _BrowseForFilesCommand ?? (_BrowseForFilesCommand = new RelayCommand(OnBrowseForFilesCommand));
            }
        }

        private void OnBrowseForFilesCommand()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = true,
                FileName = Files,
                InitialDirectory = UserSettings.RawDataPath.Value,

                Filter = $"{App.GetUIString("RLDFiles")}|{_Identification.SiteNumber:000000}{Resources.RawFileSearch}|{App.GetUIString("RLDFiles")}|{Resources.RawFileSearch}|{Resources.AllFiles}|{Resources.AllFilesExtension}",
                Title = $"{App.GetUIString("Select")} {App.GetUIString("RawSampleFiles").Replace(':', ' ')}"
            };

            // The dialog result isn't checked; SampleFiles and Files take whatever FileNames holds
            // afterwards.
            dialog.ShowDialog();

            SampleFiles = dialog.FileNames;
            // Files is stored as a comma-joined string, and ConvertAsync splits it on commas
            // again.
            Files = string.Join(",", dialog.FileNames);
        }

        private RelayCommand _EncryptionIgnoreCommand;
        public ICommand EncryptionIgnoreCommand
        {
            get
            {
                return _EncryptionIgnoreCommand ?? (_EncryptionIgnoreCommand = new RelayCommand(OnEncryptionIgnoreCommand));
            }
        }

        private void OnEncryptionIgnoreCommand()
        {
            // Marks the file as skipped before closing the prompt, so the loop in ConvertAsync
            // breaks and moves on to the next file.
            _IgnoreFile = true;
            _EncryptionKeyPrompt.Close();
        }

        private RelayCommand _DecryptCommand;
        public ICommand DecryptCommand
        {
            get { return _DecryptCommand ?? (_DecryptCommand = new RelayCommand(OnDecrypt)); }
        }

        private void OnDecrypt()
        {
            // Closing with TryDecrypt set makes PromptForEncryptionKey read the file with the
            // passphrase key.
            TryDecrypt = true;
            _EncryptionKeyPrompt.Close();
        }

        private RelayCommand _OpenDestinationCommand;
        public ICommand OpenDestinationCommand
        {
            get
            {
                return _OpenDestinationCommand ?? (_OpenDestinationCommand = new RelayCommand(OnOpenDestinationCommand));
            }
        }

        private void OnOpenDestinationCommand()
        {
            // Opens the export with its associated program through a file URI and shell execute;
            // shows a not-found message when the file doesn't exist yet.
            if (System.IO.File.Exists(DestinationFile))
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo($"file://{DestinationFile}") { UseShellExecute = true });
            else
                SymProAppContext.Instance.ShowMessageBox(string.Format(App.GetUIString("FileNotFound"), DestinationFile));
        }

        private RelayCommand _OpenFolderCommand;
        public ICommand OpenFolderCommand
        {
            get{return _OpenFolderCommand ?? (_OpenFolderCommand = new RelayCommand(OnOpenFolderCommand));}
        }

        private void OnOpenFolderCommand()
        {
            // The /select switch opens the containing folder with the export highlighted.
            System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{DestinationFile}\"");
        }

        private RelayCommand _ProcessCommand;
        public ICommand ProcessCommand
        {
            get
            {
                // The async lambda lets the UI thread stay responsive while ConvertAsync awaits
                // background reads and the export.
                return _ProcessCommand ?? (_ProcessCommand = new RelayCommand(async () =>
               {
                   await ConvertAsync();
               }));
            }
        }

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new RelayCommand(OnCancelCommand)); }
        }

        private void OnCancelCommand()
        {
            // The flag is polled before each file in ConvertAsync and handed to the exporter
            // through exporter_Progress.
            Cancel = true;
            CloseCommand.Execute(null);
        }

        private RelayCommand _CancelPinCommand;
        public ICommand CancelPinCommand
        {
            get
            {
                return _CancelPinCommand ?? (_CancelPinCommand = new RelayCommand(OnCancelPinCommand));
            }
        }

        private void OnCancelPinCommand()
        {
            // Closes without setting TryDecrypt or _IgnoreFile, so the prompt's caller treats this
            // as a cancel and ends the conversion.
            _EncryptionKeyPrompt.Close();
        }

        /// <summary>
        /// Reads, checks and, where needed, decrypts each chosen file, then exports the accepted
        /// ones in one DumpSamples call. The inner finally sets ConvertComplete on every path,
        /// early returns included. The outer finally always sends the progress bar message, but an
        /// early return skips the summary logging and the timing stop call at the end.
        /// </summary>
        async Task ConvertAsync()
        {
            MessengerInstance.Send(App.GetUIString("ConvertingSample"), SymProCommon.MessengerType.StatusBar);
            _Errors = new List<string>();

            try
            {
                try
                {
                    // Keys restart each run; the site's stored key, when the data store has one,
                    // is tried first for every encrypted file.
                    _KeysTried = new List<uint[]>();

                    if (_SymPROSite.HasDataStore())
                    {
                        // Reads the stored key off the UI thread; a null key just leaves the list
                        // empty.
                        var key = await Task.Run(() => _SymPROSite.DataStore.GetSiteProperty().EncryptionKey);

                        if (key != null)
                        {
                            // The stored binary key becomes bytes and then the word array form the
                            // reader and exporter take.
                            var keyBytes = Belmeto.LoggerApp.SymPro.App.BinaryToBytes(key);
                            _KeysTried.Add(Conversion.KeyBytesToKeyWords(keyBytes));
                        }
                    }

                    // Re-splits the comma list and drops empty entries, so "a.rld,,b.rld" gives
                    // two files.
                    SampleFiles = Files.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
                    var files = new List<string>();

                    ConvertStarted = true;

                    // count advances only for accepted files and feeds the "file N of total"
                    // progress. total counts every chosen file, so skipped files keep the load
                    // phase below its full 20 points.
                    var count = 1;
                    var total = SampleFiles.Count();

                    // Files are processed in sorted path order, whatever order the dialog
                    // returned.
                    Array.Sort(SampleFiles);

                    WriteAttemptToConvertMessage(total);

                    App.AnalyticsMonitor.TrackFeatureStart("Site.ProcessRawSampleData.Timing");
                    App.AnalyticsMonitor.TrackFeatureValue("Site.ProcessRawSampleData.FileCount", total);

                    // A single key for the whole export: each file opened with a key sets it, so
                    // DumpSamples gets the key set most recently.
                    uint[] fileEncryptionKey = null;

                    /*Read the files*/
                    foreach (var filename in SampleFiles)
                    {
                        // Cancel is checked between files only; returning here skips the export,
                        // and no output file is written.
                        if (Cancel)
                        {
                            WriteCancelLogging();
                            return;
                        }

                        var filetitle = System.IO.Path.GetFileName(filename);

                        if (!System.IO.File.Exists(filename))
                        {
                            _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Unable to find file: {filetitle}"}");
                            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("UnableToFindFile"), filetitle)}\r\n";
                            continue;
                        }

                        // First read passes no key; an encrypted file comes back with a header but
                        // no root package, which sends it to the decryption branch below.
                        _Result = await Task.Run(() => ReadFileForExport(filename, null));

                        if(_Result.RawBytes != null)
                            App.AnalyticsMonitor.TrackFeatureValue("Site.ProcessRawSampleData.FileSize", _Result.RawBytes.Count());

                        if(_Result.Header == null)
                        {
                            WriteParsingError(filetitle);
                            continue;
                        }

                        // A file from another site asks the user: No aborts the whole run and logs
                        // the error, while Yes skips only this file.
                        if (_Result.Header.SiteNumber != _SymPROSite.CommonDescriptor.Identification.SiteNumber)
                        {
                            if (SymProAppContext.Instance.ShowMessageBox(string.Format(App.GetUIString("FileAbortConvertConfirm"), filetitle), App.GetUIString("FileAbortConvertCaption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                            {
                                _Errors.Add("Conversion aborted because of wrong site on file: " + filetitle);
                                WriteErrorLogging(_Errors);
                                return;
                            }

                            _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Ignoring file not from site {_SymPROSite.CommonDescriptor.Identification.SiteNumber:000000}: {filetitle}"}");
                            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("IgnoringFileNotFromSite"), _SymPROSite.CommonDescriptor.Identification.SiteNumber.ToString("000000"), filetitle)}\r\n";
                            continue;
                        }

                        // A null root package is treated as a decryption problem, and only the
                        // ENCRYPTED_CUSTOM format is retried; any other format is logged and
                        // skipped.
                        if (_Result.RootPackage == null)
                        {
                            //Try decrypt, or prompt
                            if (_Result.Header.Format == FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM)
                            {
                                _IgnoreFile = false;

                                // Each known key is tried in turn; a read that throws is logged
                                // and the next key is tried, and the first correct key stops the
                                // search.
                                foreach (var key in _KeysTried)
                                {
                                    try
                                    {
                                        _Result = await Task.Run(() => ReadFileForExport(filename, key));

                                        if (_Result.CorrectKey)
                                        {
                                            fileEncryptionKey = key;
                                            break;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: Decrypt failed for file {filename}");
                                        ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("DecryptFileFailed"), filename)}\r\n";
                                    }
                                }

                                if (!_Result.CorrectKey)
                                {
                                    _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"No encryption keys match for file: {filetitle}"}");
                                    ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("NoEncryptKeyMatchForFile"), filetitle)}\r\n";
                                }

                                // Prompts until a key works. Ignore breaks out and skips the file,
                                // and a closed prompt without decrypt ends the whole conversion. A
                                // wrong passphrase keeps TryDecrypt true, so the loop asks again.
                                while (!_Result.CorrectKey)
                                {
                                    PromptForEncryptionKey(filename);

                                    // PromptForEncryptionKey appends a key only when it was
                                    // correct, so the last entry is the key that just worked.
                                    if (_Result.CorrectKey)
                                        fileEncryptionKey = _KeysTried.Last();

                                    if (_IgnoreFile)
                                        break;

                                    if (!TryDecrypt)
                                        return;
                                }

                                if (_IgnoreFile)
                                {
                                    _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Encrypted file ignored: {filetitle}"}");
                                    ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("EncryptFileIgnored"), filetitle)}\r\n";
                                    continue;
                                }

                                _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Correct key found for file: {filetitle}"}");
                                ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("CorrectFileKeyFound"), filetitle)}\r\n";
                            }
                            else
                            {
                                _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Unable to decrypt file: {filetitle}"}");
                                ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("UnableToDecryptFile"), filetitle)}\r\n";
                                continue;
                            }
                        }

                        // Accepted files must have a root package spec of 5 or less. A newer spec
                        // adds an error shown in the final summary, and a corrupted package is
                        // logged; neither file is exported.
                        if (_Result.RootPackageSpec > 5)
                            WriteSpecVersionError(filetitle, (byte)_Result.RootPackageSpec);
                        else if (_Result.RootPackage.ContainsErrors)
                        {
                            _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Corrupted data file: {filetitle}"}");
                            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("CorruptDataFile"), filetitle)}\r\n";
                        }
                        else
                        {
                            // Sensor configurations are loaded again for every file from the
                            // user's configured folder.
                            var sensorConfigurationFactory = new SensorConfigurationFactory();
                            sensorConfigurationFactory.LoadConfigurations(String.Empty, UserSettings.SensorConfigurationsPath.Value);
                            var missingSensorConfig = sensorConfigurationFactory.CheckForSensorConfigurations(_Result, true);

                            // A non-empty result names the device that has no configuration; that
                            // file is left out of the export.
                            if (!string.IsNullOrEmpty(missingSensorConfig))
                            {
                                _MessageLogger.LogError(App.GetUIString("MissingSerialConfiguration", true) + " :  " + App.GetUIString("Device", true) + " = " + missingSensorConfig);
                                ConvertLog = ConvertLog + App.GetUIString("MissingSerialConfiguration") + " :  " + App.GetUIString("Device") + " = " + missingSensorConfig + "\r\n";
                                continue;
                            }

                            // Load-phase progress is written before count advances, so the first
                            // accepted file shows as 1 of total.
                            WriteConvertedFileMessage(total, count, filetitle);
                            files.Add(filename);
                            count++;
                        }
                    }

                    // The exporter runs only when at least one file passed every check; otherwise
                    // the run ends with the summary below.
                    if (files.Count != 0)
                    {
                        var exporter = new SampleExporter(_SymPROSite);
                        exporter.Progress += exporter_Progress;

                        try
                        {
                            // The export runs on a background thread and reports progress through
                            // exporter_Progress. A false result is handled as no samples, with
                            // cancel logging, and returns early.
                            var dumped = await Task.Run(() => exporter.DumpSamples(DestinationFile, files, fileEncryptionKey));
                            if (dumped == false)
                            {
                                if (Cancel) exporter.Cancel = true;

                                WriteNoSampleMessage();
                                WriteCancelLogging();
                                return;
                            }

                            _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Created file: {DestinationFileName}"}");
                            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("SampleConvertCreated"), DestinationFileName)}\r\n";
                            ConvertCompleteSuccess = true;
                        }
                        catch
                        {
                            _Errors.Add("Couldn't write to file - check permissions: " + DestinationFile);
                        }

                        exporter.Progress -= exporter_Progress;
                    }
                }
                catch (OperationCanceledException)
                {
                    WriteCancelLogging();
                }
                catch (Exception e)
                {
                    _MessageLogger.LogException(e);
                    _Errors.Add("Unknown error converting files. Conversion has been stopped unexpectedly");
                }
                finally
                {
                    ConvertComplete = true;
                }

                //All other cases

                if (_Errors.Any())
                    WriteErrorLogging(_Errors);
                else if(!Cancel)
                    WriteSuccessLogging();
            }
            finally
            {
                // Sent on every exit from the try, including early returns.
                MessengerInstance.Send(true, SymProCommon.MessengerType.ProgressBar);
            }

            App.AnalyticsMonitor.TrackFeatureStop("Site.ProcessRawSampleData.Timing");
        }

        /// <summary>
        /// Exporter callback: stage 0 is conversion and any other stage is writing. It maps percent
        /// into the bar after the 20-point load phase. For example, stage 0 at 50% gives 20 + 0.5 ×
        /// 40 = 40, and stage 1 at 50% gives 20 + 40 + 0.5 × 40 = 80. It returns the Cancel flag to
        /// the exporter.
        /// </summary>
        private bool exporter_Progress(byte percent, byte stage)
        {
            //update the progress on the textblock
            if (stage == 0) //exporting
            {
                // A log line is written only when the stage changes, not on every callback.
                if (_DumpStage != 0)
                {
                    _DumpStage = 0;
                    _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {@"Converting data"}");
                    ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("CovertingData")}\r\n";
                }

                ConvertPercentageText = "Converting data";
                ConvertPercentageValue = (int)(LOAD_FILE_PERCENT + (percent/100.0) * CONVERT_PERCENT);
            }
            else
            {
                if (_DumpStage != 1)
                {
                    _DumpStage = 1;
                    _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {$"Writing data to {System.IO.Path.GetFileName(DestinationFile)}"}");
                    ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("WritingDataToFile"), System.IO.Path.GetFileName(DestinationFile))}\r\n";
                }

                ConvertPercentageText = "Writing TXT";
                ConvertPercentageValue = (int)(LOAD_FILE_PERCENT + CONVERT_PERCENT + (percent/100.0) * OUTPUT_PERCENT);
            }

            return Cancel;
        }

        /// <summary>
        /// Runs synchronously on the UI thread through the dispatcher, so the conversion loop waits
        /// until the prompt closes. The dialog's DataContext is this view model, so its passphrase
        /// and commands bind here. Flags are reset before showing. Ignore returns at once, and
        /// closing without decrypt logs a cancel. Otherwise the passphrase becomes a key and the
        /// file is read again, and a correct key is kept in _KeysTried while a wrong one shows an
        /// invalid-passphrase message.
        /// </summary>
        private void PromptForEncryptionKey(string filename)
        {
            string @file = filename;
            Application.Current.Dispatcher.Invoke(() =>
            {
                _EncryptionKeyPrompt = new EncryptionKeyPrompt { Owner = Application.Current.MainWindow, DataContext = this };
                _IgnoreFile = false;
                TryDecrypt = false;
                _EncryptionKeyPrompt.ShowDialog();

                if (_IgnoreFile)
                    return;

                if (!TryDecrypt)
                {
                    WriteCancelLogging();
                    return;
                }

                var key = Conversion.KeyBytesToKeyWords(Conversion.PassphraseToKeyBytes(Passphrase));
                _Result = ReadFileForExport(file, key);

                if (_Result.CorrectKey)
                {
                    _KeysTried.Add(key);
                }
                else
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("InvalidPass"));
                }
            });
        }

        /// <summary>
        /// Uses a new reader for each call; a null key is the plain first read, and any other key
        /// is a decryption attempt whose outcome shows in CorrectKey.
        /// </summary>
        private static IFileReadResult ReadFileForExport(string filename, uint[] key)
        {
            return new RawFileReader().ReadFile(filename, false, true, key);
        }

        /// <summary>
        /// Goes to _Errors, not straight to the log, so it appears in the final error summary.
        /// </summary>
        private void WriteSpecVersionError(string filename, byte version)
        {
            _Errors.Add(string.Format("Unable to parse file " + filename + ". RLD version " + version + " is incompatible with this software. Please update software to latest version and try again"));
        }

        /// <summary>
        /// Writes the same message twice: a localized variant flagged true for the message logger
        /// and the normal UI string for the on-screen log.
        /// </summary>
        private void WriteAttemptToConvertMessage(int total)
        {
            //Write to Log window
            _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("AttemptRawLoggerDataConvert", true), total)}");
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("AttemptRawLoggerDataConvert"), total)}\r\n";
        }

        private void WriteNoSampleMessage()
        {
            _MessageLogger.LogWarningMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("NoRawSampleFound", true)}");
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("NoRawSampleFound")}\r\n";
            ConvertPercentageText = "Conversion complete: no samples";
            // Fills the bar, since the export finished without output.
            ConvertPercentageValue = 100;
        }

        private void WriteConvertedFileMessage(int total, int count, string filename)
        {
            //Write to Log window
            _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("ConvertedFile", true), filename)}");
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("ConvertedFile"), filename)}\r\n";
            ConvertPercentageText = $@"Converting file {count} of {total}";
            // Load-phase share of the bar: 3 of 5 files gives (3 / 5) × 20 = 12.
            ConvertPercentageValue = (int)((count / (float)total) * LOAD_FILE_PERCENT);
        }

        private void WriteParsingError(string filename)
        {
            _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("UnableToParseFile", true), filename)}");
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {string.Format(App.GetUIString("UnableToParseFile"), filename)}\r\n";
        }

        /// <summary>
        /// Writes a separator, a heading, and then each error to both the message logger and the
        /// on-screen log.
        /// </summary>
        private void WriteErrorLogging(IEnumerable<string> errors)
        {
            ConvertLog += "-----------------------------------\r\n";
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {"Conversion completed with errors:"}\r\n";
            foreach (var error in errors)
            {
                _MessageLogger.LogError($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {error}");
                ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {error}\r\n";
            }

            ConvertPercentageText = "Conversion complete with errors";
        }

        /// <summary>
        /// Used on every cancel path: between files, a closed passphrase prompt, an export that
        /// wrote nothing, and a cancellation exception.
        /// </summary>
        private void WriteCancelLogging()
        {
            ConvertLog += "-----------------------------------\r\n";
            _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("ConversionCancelled", true)}");
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("ConversionCancelled")}\r\n";
            ConvertPercentageText = "Conversion cancelled";
        }

        /// <summary>
        /// Reached only when a run ends with no errors and without Cancel set.
        /// </summary>
        private void WriteSuccessLogging()
        {
            ConvertLog += "-----------------------------------\r\n";
            _MessageLogger.LogActionMessage($"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("ConversionSuccessful", true)}");
            ConvertLog += $"{Belmeto.SymProCommon.Utilities.GetFormattedDateString()}: {App.GetUIString("ConversionSuccessful")}\r\n";
            ConvertPercentageText = "Conversion complete";
        }

        #endregion
    }
}
