/*
 * Runs one automation pass against a site's connected logger. The pass claims a stored start time
 * as a run lock, unlocks the logger with a saved PIN if needed and caches logger data. It then
 * downloads unsent files, may upload logger or iPack firmware, decides whether to disconnect, and
 * imports the downloaded files. StartAsync drives these steps in order, and each later step checks
 * the shared Cancelling flag, which an earlier step sets to stop the rest. Progress goes to the
 * site's LastConnection status and summary, to the accumulated AutomationSummaryText that is also
 * saved with the auto-action settings, and to a file-and-database message logger. A dispatcher
 * timer keeps renewing the stored start time while the pass runs.
 */
namespace Belmeto.LoggerApp.SymPro.Managers
{
    using Belmeto.LoggerApp.Diagnostics;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Models;
    using Belmeto.LoggerApp.SymPro.Models.Logger;
    using Belmeto.Logger.Communication;
    using Belmeto.Logger.Repository.SymphoniePro;
    using Belmeto.Logger.Repository.SymphoniePro.Types;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Interfaces;
    using Belmeto.SymProCommon.Objects;
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    public partial class AutomationManager : IDisposable, IImportFileTracking
    {
        /// <summary>
        /// Backing field for Running; the code here reads and writes it only through that property.
        /// </summary>
        private bool _busy;
        private ISymPROSite _site;
        private IMessageLogger _sitecommonlogger;
        /// <summary>
        /// Auto-action settings loaded from the data store at the start of StartAsync. Steps change
        /// its fields and SaveAutoSetting writes them all back. It must be loaded before
        /// LogMessageResult or SaveAutoSetting runs, because both read it.
        /// </summary>
        private AutoActionSetting _autosetting;
        /// <summary>
        /// Start time converted to the site's local time. It prefixes every summary written to
        /// LastConnection and to the saved settings.
        /// </summary>
        private string _automationStartText;
        /// <summary>
        /// Each StartTimer call creates a new timer, and StartAsync's finally block stops it.
        /// StopTimer therefore needs StartTimer to have run first.
        /// </summary>
        private DispatcherTimer DispatcherTimer_StartAutomation;

        public event DelegateAutomationCompleted AutomationCompleted;

        public event EventHandler ImportStarted;

        public event EventHandler ImportStopped;

        public bool Running
        {
            get
            {
                return _busy;
            }
            set
            {
                _busy = value;
                // Every assignment broadcasts AutomationStatusChanged through the MVVM Light
                // default messenger, even when the value is unchanged.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(SymProCommon.MessengerType.AutomationStatusChanged);
            }
        }

        /// <summary>
        /// Shared stop flag. The download, firmware and import steps read it or set it, and
        /// StartAsync's finally block uses it to pick the exit message and to set AutomationError.
        /// </summary>
        private bool Cancelling { get; set; }
        
        /// <summary>
        /// Grows by one line for each LogMessageResult call with non-empty text. Every interim and
        /// final summary appends it after the start stamp.
        /// </summary>
        public string AutomationSummaryText { get; private set; } = string.Empty;

        /// <summary>
        /// Selects which message-logger method LogMessage calls; Error and Exception both end up in
        /// LogError.
        /// </summary>
        public enum LogMessageType : int
        {
            Action = 0,
            Info = 1,
            Warning = 2,
            Error = 3,
            Exception = 4
        }

        public class ErrorEventArgs : EventArgs
        {
            public string Text;
            public System.Exception Exception;

            public ErrorEventArgs(string text)
            {
                this.Text = text;
            }

            public ErrorEventArgs(string text, System.Exception exception)
            {
                this.Text = text;
                this.Exception = exception;
            }
        }

        public delegate void DelegateAutomationCompleted();

        /// <summary>
        /// The message logger writes to both file and database. Every step goes through the site
        /// given here.
        /// </summary>
        public AutomationManager(Belmeto.LoggerApp.SymPro.Interfaces.ISymPROSite site)
        {
            this.Running = false;
            this._site = site;
            this._sitecommonlogger = new Belmeto.LoggerApp.Diagnostics.MessageLogger(MessageLogMode.File | MessageLogMode.Database);
            this.Cancelling = false;
        }

        public virtual void OnImportStarted()
        {
            // Copying the event to a local before the null check keeps a handler that is removed
            // between the check and the call from causing a null invocation.
            var handler = ImportStarted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public virtual void OnImportStopped()
        {
            var handler = ImportStopped;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Nothing happens when the site has no data store. A refused run returns before Running is
        /// set and before AutomationCompleted is raised. Once the try block is entered, the finally
        /// block always logs the outcome, stops the timer, finalises LastConnection, clears the
        /// stored start time and raises AutomationCompleted. This includes the early return after a
        /// failed PIN unlock.
        /// </summary>
        internal async System.Threading.Tasks.Task StartAsync(string databaseExtension, string rawFileSearch)
        {
            if (this._site.HasDataStore())
            {
                this._autosetting = this._site.DataStore.GetAutoActionSetting();
                LogMessage(LogMessageType.Action, "AutomationManagerStarted_Message_Text", true, false, true);

                // The stored start time acts as a lease. The timer renews it every four minutes,
                // so it stays within five minutes of now while a run is alive. Example: a run
                // starts at 10:00 UTC and renews at 10:04; a second call at 10:07 sees 10:07 <
                // 10:09 and is refused. A start time that is left uncleared stops blocking five
                // minutes after its last renewal.
                if (_autosetting.AutomationStarted.HasValue && DateTime.UtcNow < (_autosetting.AutomationStarted.Value + TimeSpan.FromMinutes(5)))
                {
                    LogMessage(LogMessageType.Action, "AutomationManagerBlocked_Message_Text", true, false, true);
                    return;
                }
                try
                {
                    Running = true;

                    // The start time is saved at once, so a second StartAsync that reads the data
                    // store during this pass sees the block.
                    _autosetting.AutomationStarted = DateTime.UtcNow;
                    SaveAutoSetting();

                    StartTimer();

                    // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                    // even number, so the minute part can be negative. An offset of 5.5 gives 6
                    // hours and (5.5 - 6) * 60 = -30 minutes, which TimeSpan combines to 5:30. An
                    // offset of -3.5 gives -4 hours and 30 minutes, which is -3:30. An offset of
                    // 5.75 gives 6 hours and -15 minutes, which is 5:45.
                    int localOffsetHours = System.Convert.ToInt32((_site.CommonDescriptor.Location.TimeZoneOffset));
                    int localOffsetMinutes = System.Convert.ToInt32((_site.CommonDescriptor.Location.TimeZoneOffset - localOffsetHours) * 60);

                    // The two values are passed to TimeSpan as hours and minutes. The start time
                    // is kept in UTC and shifted only for display; if the start time were null
                    // the text would fall back to the default DateTime.
                    _automationStartText = (_autosetting.AutomationStarted + new TimeSpan(localOffsetHours, localOffsetMinutes, 0)).GetValueOrDefault().ToString("MM/dd/yyyy hh:mm:ss tt");
                    
                    // A logger that is not yet authenticated is unlocked with the PIN stored in
                    // the site properties. With no stored PIN the unlock is skipped, and the check
                    // below ends the run.
                    if (!this._site.ConnectedDevices.Logger.Descriptor.Authenticated)
                    {
                        SiteProperty propertyTable = this._site.DataStore.GetSiteProperty();

                        if (propertyTable.Pin != null)
                        {
                            this._site.ConnectedDevices.Logger.Unlock((uint) propertyTable.Pin);
                        }
                    }

                    // Authentication is checked again after the unlock attempt. A logger that is
                    // still locked sets Cancelling, and the return goes straight to the finally
                    // block.
                    if (!this._site.ConnectedDevices.Logger.Descriptor.Authenticated)
                    {
                        LogMessage(LogMessageType.Error, "Logger_PINNotSaved_Message_Text_Automation", false, false, true);
                        Cancelling = true;
                        return;
                    }

                    _site.CommonDescriptor.LastConnection.AutomationRunning = true;
                    // Interim summary shown while logger data is read. Each later stage replaces
                    // it.
                    _site.CommonDescriptor.LastConnection.AutomationSummary = _automationStartText + Environment.NewLine + App.GetUIString("LoggerInformation_Label_Text", false) + Environment.NewLine + App.GetUIString("Setting_Retrieving_Text", false) + ":";
                    _site.RaiseCommonDescriptorUpdatedEvent();

                    // An empty message appends nothing to the summary, but it still saves the
                    // start stamp and the exit text as the stored summary.
                    this.LogMessageResult(string.Empty);

                    //  Cache commonly needed logger data
                    await this._site.ConnectedDevices.CachedData.LoadDataFromLoggerAsync(this._site.ConnectedDevices.Logger, string.Empty, CachedDeviceData.LoadType.All);

                    // A download error becomes the Cancelling flag, which the firmware and import
                    // steps then check.
                    DownloadUnsentResult downloadUnsentResult = await DownloadUnsentFilesIfEnabled(rawFileSearch);

                    Cancelling = downloadUnsentResult.Error;
                    // Comparing with false means a null setting logs nothing here; only an
                    // explicit false logs that downloading is off.
                    if (!Cancelling && this._autosetting.AutoActionRetriveUnsentFiles == false)
                    {
                        LogMessage(LogMessageType.Info, "AutomationManagerDownloadNotEnabled_Text", false, true, true);
                    }

                    this._site.CommonDescriptor.LastConnection.AutomationSummary = _automationStartText + Environment.NewLine + App.GetUIString("LoggerInformation_Label_Text", false) + Environment.NewLine + this.AutomationSummaryText + App.GetUIString("Setting_Updates_Text", false);
                    _site.RaiseCommonDescriptorUpdatedEvent();

                    // The logger firmware result is passed on so that the iPack upload is skipped
                    // whenever the logger firmware step ran in this pass.
                    bool loggerFirmwareUpgraded = await this.UploadLoggerFirmwareIfEnabled();
                    bool iPackFirmwareUpgraded = await this.UploadiPackFirmwareIfEnabled(loggerFirmwareUpgraded);

                    // The disconnect decision is made only when the iPack step did not run,
                    // nothing set Cancelling and a logger is still present.
                    if (!iPackFirmwareUpgraded && !Cancelling && this._site.HasLogger())
                    {
                        // Comparing with true treats a null setting as false, so only an explicit
                        // true disconnects at this point.
                        if (_site.DataStore.GetAutoActionSetting().DisconnectAfterAutomation == true)
                        {
                            LogMessage(LogMessageType.Info, "DisconnectingImmediately_MessageText", true, true, true);
                            await _site.ConnectedDevices.Logger.DisconnectAsync();
                        }
                        else
                        {
                            // The voltage is given in tenths, so 115 means 11.5 V. A reading of
                            // 114 disconnects; a reading of 115 or more leaves the logger
                            // connected.
                            if (this._site.ConnectedDevices.Logger.QueryEquipInfo().MainBatteryVoltageInTenths < 115)
                            {
                                LogMessage(LogMessageType.Info, "Automation_SPDisconnect_MessageText", false, true, true, "Battery below " + 11.5.ToString() + " V", null);
                                await _site.ConnectedDevices.Logger.DisconnectAsync();
                            }
                            else
                            {
                                LogMessage(LogMessageType.Info, "Automation_Leaving_Connected_Text", false, true, false);
                            }
                        }
                    }

                    // This summary ends with the import-failed text until the finally block writes
                    // the final one.
                    this._site.CommonDescriptor.LastConnection.AutomationSummary = _automationStartText + Environment.NewLine + App.GetUIString("LoggerInformation_Label_Text", false) + Environment.NewLine + this.AutomationSummaryText + App.GetUIString("AutomationManagerImportFailed_Message_Text", false);
                    _site.RaiseCommonDescriptorUpdatedEvent();

                    try
                    {
                        OnImportStarted();
                        // The database extension fills both database parameters of the import,
                        // and the raw file search ends the file filter.
                        await this.ImportDownloadedFiles(databaseExtension, databaseExtension, rawFileSearch);
                    }
                    finally
                    {
                        // ImportStopped is raised even when the import throws, so every
                        // ImportStarted is matched.
                        OnImportStopped();
                    }
                }
                finally
                {
                    // The message depends only on Cancelling. A run stopped by a skipped or
                    // invalid import file therefore reports exiting rather than completed.
                    if (Cancelling)
                    {
                        LogMessage(LogMessageType.Info, "ExitingMessage_Text", false, true, false);
                    }
                    else
                    {
                        LogMessage(LogMessageType.Info, "AutomationManagerCompleted_Message_Text", false, true, true);
                    }

                    StopTimer();

                    _site.CommonDescriptor.LastConnection.AutomationError = this.Cancelling;
                    _site.CommonDescriptor.LastConnection.AutomationRunning = false;
                    _site.CommonDescriptor.LastConnection.AutomationHasCompleted = true;
                    _site.CommonDescriptor.LastConnection.AutomationSummary = _automationStartText + Environment.NewLine + this.AutomationSummaryText;

                    // Trailing line breaks are trimmed from the saved summary. Clearing
                    // AutomationStarted and saving lifts the five-minute block at once for the
                    // next run.
                    _autosetting.LastAutoActionSummary = _automationStartText + Environment.NewLine + this.AutomationSummaryText.TrimEnd('\r', '\n');
                    _autosetting.AutomationStarted = null;
                    SaveAutoSetting();

                    _site.RaiseCommonDescriptorUpdatedEvent();

                    // The setting is read again from the data store. When it is true and a logger
                    // is still connected, the logger is disconnected here. This also covers runs
                    // that were cancelled before the earlier disconnect step.
                    var hasDisconnectionSetting = _site.DataStore.GetAutoActionSetting().DisconnectAfterAutomation;
                    if (hasDisconnectionSetting.HasValue && hasDisconnectionSetting.Value && this._site.ConnectedDevices.HasLogger())
                    {
                        LogMessage(LogMessageType.Info, "DisconnectingImmediately_MessageText", true, true, true);
                        _site.ConnectedDevices.Logger.DisconnectAsync();
                    }

                    // Raised last, after all state has been saved. Running turns false only after
                    // the handlers return.
                    OnAutomationCompleted();
                }
            }
        }

        /// <summary>
        /// Returns false when the run is already cancelling or the option is off or null. Otherwise
        /// it returns true, whatever the upload reports.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> UploadLoggerFirmwareIfEnabled()
        {
            bool upgraded = false;

            if (Cancelling)
            {
                return upgraded;
            }
            if (this._autosetting.AutoActionUpdateLoggerFW.GetValueOrDefault())
            {
                LogMessageResult(App.GetUIString("AutomationManagerCheckingLoggerFW_Progress_Text", false));
                upgraded = true;
                bool updated = await this.UploadLoggerFirmwareIfNeeded(this._autosetting.AutoActionLoggerFWLocation);
                // Cancelling takes the value UpdateFirmwareAsync returned. When that value is
                // false, the option and path are cleared and saved, and the logger is then waited
                // on or disconnected. When it is true, the settings stay as they are and the later
                // steps skip.
                Cancelling = updated;
                if (!Cancelling)
                {
                    this._autosetting.AutoActionUpdateLoggerFW = false;
                    this._autosetting.AutoActionLoggerFWLocation = null;
                    SaveAutoSetting();
                    _site.RaiseCommonDescriptorUpdatedEvent();

                    if (_site.ConnectedDevices.HasLogger())
                    {
                        // Over Bluetooth the method waits 12 seconds and keeps the link. Over any
                        // other connection it disconnects the logger.
                        if (_site.ConnectedDevices.PrimaryConnectionType == SymProCommon.Enums.ConnectionProtocol.Bluetooth)
                        {
                            // Give the logger time to reboot over Bluetooth
                            await Task.Delay(12000);
                        }
                        else
                        {
                            await _site.ConnectedDevices.Logger.DisconnectAsync();
                        }
                    }
                }
            }
            else
            {
                LogMessage(LogMessageType.Info, "AutomationManagerLoggerFWSkip_Progress_Text", false, true, false);
            }

            return upgraded;
        }

        /// <summary>
        /// Returns false without doing any work when the run is cancelling, or when the logger
        /// firmware step ran. In the second case it logs a skip, but only if the iPack option is
        /// also on. Otherwise it returns true whenever the iPack option is enabled.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> UploadiPackFirmwareIfEnabled(bool loggerFirmwareUpgraded)
        {
            bool upgraded = false;

            if (Cancelling)
            {
                return upgraded;
            }

            if (loggerFirmwareUpgraded)
            {
                if (this._autosetting.AutoActionUpdateiPackFW.GetValueOrDefault())
                {
                    LogMessage(LogMessageType.Info, "AutomationManageriPackFWSkip1_Progress_Text", false, true, false);
                }
                return upgraded;
            }

            if (this._autosetting.AutoActionUpdateiPackFW.GetValueOrDefault())
            {
                LogMessageResult(App.GetUIString("AutomationManagerCheckingiPackFW_Progress_Text", false));

                // Writes the updates-stage summary again so that it includes the line just
                // appended.
                this._site.CommonDescriptor.LastConnection.AutomationSummary = _automationStartText + Environment.NewLine + App.GetUIString("LoggerInformation_Label_Text", false) + Environment.NewLine + this.AutomationSummaryText + App.GetUIString("Setting_Updates_Text", false);
                _site.RaiseCommonDescriptorUpdatedEvent();

                upgraded = true;
                bool uploaded = await this.UploadiPackFirmwareIfNeeded(this._autosetting.AutoActioniPackFWLocation);
                // As with the logger firmware, Cancelling takes the returned value, and the option
                // and path are cleared only when that value is false.
                Cancelling = uploaded;
                if (!Cancelling)
                {
                    this._autosetting.AutoActionUpdateiPackFW = false;
                    this._autosetting.AutoActioniPackFWLocation = null;
                    SaveAutoSetting();
                    _site.RaiseCommonDescriptorUpdatedEvent();
                }
            }
            else
            {
                LogMessage(LogMessageType.Info, "AutomationManageriPackFWSkip2_Progress_Text", false, true, false);
            }

            return upgraded;
        }

        /// <summary>
        /// The parameter receives the raw file search from StartAsync and is passed on to the
        /// download.
        /// </summary>
        private async Task<DownloadUnsentResult> DownloadUnsentFilesIfEnabled(string rawFileSearch)
        {
            DownloadUnsentResult downloadResult = new DownloadUnsentResult();
            // When cancelling, or when the download option is off or null, the freshly created
            // result is returned untouched.
            if (Cancelling || !this._autosetting.AutoActionRetriveUnsentFiles.GetValueOrDefault())
            {
                return downloadResult;
            }

            LogMessageResult(App.GetUIString("AutomationName_Download_Text", false));

            // Progress events update the current status while the download runs. The handler is
            // detached again after a download that reports no error.
            this._site.ConnectedDevices.Logger.FileDownloadProgress += this.FileDownloadProgressHandler;

            // With importing enabled, files go to the automated import folder; otherwise they go
            // to the raw folder for automated actions.
            DownloadPackageFileMode fileMode = this._autosetting.AutoActionImportFiles.GetValueOrDefault() ? DownloadPackageFileMode.ToAutomatedImportFolder : DownloadPackageFileMode.ToRawFolderForAutomatedActions;

            downloadResult = await this._site.ConnectedDevices.Logger.DownloadUnsentPackagesAsync(this._sitecommonlogger, this._site, rawFileSearch, fileMode, this._autosetting.EarliestFileToRetrieveDate);

            if (!downloadResult.Error)
            {
                this._site.ConnectedDevices.Logger.FileDownloadProgress -= this.FileDownloadProgressHandler;
                if (downloadResult.UnsentFileCount == 0)
                {
                    LogMessage(LogMessageType.Info, "AutomationManagerNoUnsentFiles_Text", true, true, true);
                }
                else
                {
                    // The summary line uses the UI language, while the logger line forces English
                    // through the second argument.
                    LogMessageResult(App.GetUIStringFormatted("AutomationManagerFilesDownloaded_Text", false, downloadResult.DownloadedFiles.Count.ToString(), downloadResult.UnsentSubtractSkipped.ToString(), "Setting_Downloaded_Text", "OfText", "FileSizeFormat"));
                    this._sitecommonlogger.LogInfoMessage(this._site.CommonDescriptor.Identification.SiteNumber, App.GetUIStringFormatted("AutomationManagerFilesDownloaded_Text", true, downloadResult.DownloadedFiles.Count.ToString(), downloadResult.UnsentSubtractSkipped.ToString(), "Setting_Downloaded_Text", "OfText", "FileSizeFormat"));
                }
            }
            else
            {
                // On error the counts are still added to the summary. Then the exception is
                // logged, or the error message when there is no exception, and Cancelling stops
                // the firmware and import steps.
                LogMessageResult(App.GetUIStringFormatted("AutomationManagerFilesDownloaded_Text", false, downloadResult.DownloadedFiles.Count.ToString(), downloadResult.UnsentSubtractSkipped.ToString(), "Setting_Downloaded_Text", "OfText", "FileSizeFormat"));
                if (downloadResult.Exception != null)
                {
                    LogMessage(LogMessageType.Exception, "AutomationManagerDownloadFailed_Text", false, false, true, string.Empty, downloadResult.Exception);
                }
                else
                {
                    LogMessage(LogMessageType.Error, "AutomationManagerDownloadFailed_Text", false, false, true, downloadResult.ErrorMessage, null);
                }
                Cancelling = true;
            }

            return downloadResult;
        }

        protected void FileDownloadProgressHandler(int fileNumber, int fileSize, int bytesDownloaded, double millisecondsSpentDownloading)
        {
            // The percentage is truncated: 512 of 2048 bytes shows 25%, and 2047 of 2048 shows
            // 99%.
            this._site.CommonDescriptor.LastConnection.AutomationCurrentStatus = App.GetUIStringFormatted(
                key: "FileDownloadStatusFormat", 
                forceEnglish: false, 
                fileNumber.ToString(), 
                "NumberOfFilesDownloaded_Label_Text", 
                "Setting_Downloaded_Text", 
                "OfText", 
                "FileSizeFormat"
                ) + ":" 
                + ((int)(((double) bytesDownloaded / (double) fileSize) * 100)).ToString() + "%";
            this._site.RaiseCommonDescriptorUpdatedEvent();
        }

        private async Task ImportDownloadedFiles(string databaseSearch, string databaseExtension, string rawFileSearch)
        {
            // Task.Delay(0) returns a task that is already complete, so the rest of the method
            // runs synchronously on the caller's thread.
            await Task.Delay(0);
            // Nothing is imported when the import option is off or null.
            if (!this._autosetting.AutoActionImportFiles.GetValueOrDefault())
            {
                LogMessage(LogMessageType.Exception, "AutomationManagerNoProcess_Message_Text", false, true, false);
                return;
            }

            // The folder the download wrote to (PackageFileWriter reads this part's setting, not
            // the one of Belmeto.SymProCommon that the usings name first).
            var path = Belmeto.LoggerApp.SymPro.UserSettings.RawDataPath.Value + "\\";
            // The files the download wrote for this site, named as PackageFileWriter.Save names
            // them (its prefix, "SITE-" and the site number), followed by any text and then rawFileSearch.
            var filter = $"NRGPXFSITE-{_site.CommonDescriptor.Identification.SiteNumber}_*{rawFileSearch}";
            // A missing folder leaves the list empty. The cleanup below then fails on GetFiles and
            // logs that exception.
            string[] files = new string[0];
            if (System.IO.Directory.Exists(path))
            {
                files = System.IO.Directory.GetFiles(path, filter);
            }

            LogMessageResult(App.GetUIString("AutomationManagerProcessFiles_Progress_Text", false));
            // The importer gets the shared site manager and the same message logger used here.
            var nsdImport = new ImportManager(BusinessLayer.Context.SymProSiteManager, this._sitecommonlogger);

            var successCount = 0;
            var skippedCount = 0;
            foreach (var file in files)
            {
                bool tempFromExport;
                // The loop never stops early, so one bad file does not keep the others from being
                // imported. Skipped and Invalid results still set Cancelling for the final
                // outcome.
                var result = nsdImport.Import(file, true, databaseSearch, databaseExtension, out tempFromExport, skipPromptForDatabaseCreation: false);
               
                // Every result except Partial and Success is logged as an import failure
                // first; the switch below then adds the specific entry.
                if (result != ImportManager.ImportResult.Partial && result != ImportManager.ImportResult.Success)
                {
                    LogMessage(LogMessageType.Exception, "AutomationManagerImportFailed_Message_Text", true, false, false, file.Substring(file.LastIndexOf("\\", StringComparison.Ordinal)), null);
                }

                switch (result)
                {
                    case ImportManager.ImportResult.Partial:
                        // Partial results are not logged, counted or moved, so the file stays
                        // where it is.
                        continue;
                    case ImportManager.ImportResult.Success:
                        LogMessage(LogMessageType.Info, "AutomationManagerImportSuccess_Information_Text", false, false, true, "File: " + file, null);
                        this._site.ConnectionLog.Add(ConnectionLog.DeviceType.All, DateTime.Now, App.GetUIString("AutomationManagerImportSuccess_ConnectionLog_Text", false) + ": " + file.Substring(file.LastIndexOf("\\", StringComparison.Ordinal) + 1));
                        // Only successful files are renamed and counted; skippedCount counts
                        // Skipped results alone.
                        MoveFile(file);
                        successCount++;
                        continue;
                    case ImportManager.ImportResult.Skipped:
                        LogMessage(LogMessageType.Info, "AutomationManagerImportSkipped_Information_Text", false, false, true, "File: " + file, null);
                        skippedCount++;
                        // A skipped file still lets the loop continue, but the run then ends as
                        // cancelled.
                        Cancelling = true;
                        continue;
                    case ImportManager.ImportResult.Invalid:
                        LogMessage(LogMessageType.Info, "AutomationManagerBadImportFile_Information_Text", false, false, true, "File: " + file, null);
                        Cancelling = true;
                        continue;
                    case ImportManager.ImportResult.Cancelled:
                        LogMessage(LogMessageType.Info, "ImportCancelling_Progress_Text", false, false, true, null, null);
                        continue;
                    default:
                        LogMessage(LogMessageType.Info, "AutomationManagerBadImport_Information_Text", false, false, true, null, null);
                        continue;
                }
            }
            try
            {
                // Counts every file in the folder, not only those matching the filter. The folder
                // is removed only when nothing at all is left in it.
                if (Directory.GetFiles(path).Length == 0)
                {
                    Directory.Delete(path);
                }
            }
            catch (Exception ex)
            {
                LogMessage(LogMessageType.Info, "AutomationManagerCleanupDirectories_Information_Text" + ex.Message, false, false, true, null, null);
            }

            // The final line reads like "3: <success text>, 1: <skipped text>".
            LogMessageResult(successCount.ToString() + ": " + App.GetUIString("AutomationManagerImportSuccess_Information_Text", false) + ", " + skippedCount.ToString() + ": " + App.GetUIString("AutomationManagerImportSkipped_Information_Text", false));
        }

        private async System.Threading.Tasks.Task<bool> UploadiPackFirmwareIfNeeded(string filepath)
        {
            // Removing each handler before adding it keeps at most one subscription, even across
            // repeated calls.
            this._site.ConnectedDevices.FirmwareProgress -= DeviceManagerOnFirmwareProgress;
            this._site.ConnectedDevices.FirmwareProgress += DeviceManagerOnFirmwareProgress;
            this._site.ConnectedDevices.FirmwareStatusUpdate -= this.FirmwareStatusUpdateEvent;
            this._site.ConnectedDevices.FirmwareStatusUpdate += this.FirmwareStatusUpdateEvent;
            var updated = await this._site.ConnectedDevices.UpdateFirmwareAsync(filepath, isAutomated: true, isIPack: true);

            // A false result means no upload took place. The firmware file is then read so that
            // its version can be recorded as current in the iPack connection log.
            if (!updated)
            {
                var ffile = await new SymphonieProFirmwareFileFactory().GetFirmwareFileAsync(filepath);
                this._site.ConnectionLog.Add(ConnectionLog.DeviceType.IPack, DateTime.Now, App.GetUIStringFormatted("iPackFirmwareAlreadyUpToDate_Text", false, ffile.VersionName, "NumberOfFilesDownloaded_Label_Text", "Setting_Downloaded_Text", "OfText", "FileSizeFormat"));
            }

            return updated;
        }

        /// <summary>
        /// Follows the same pattern as the iPack upload but records against the logger device type.
        /// StartAsync's caller treats the returned value as the Cancelling flag.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> UploadLoggerFirmwareIfNeeded(string filepath)
        {
            this._site.ConnectedDevices.FirmwareStatusUpdate -= this.FirmwareStatusUpdateEvent;
            this._site.ConnectedDevices.FirmwareStatusUpdate += this.FirmwareStatusUpdateEvent;
            this._site.ConnectedDevices.FirmwareProgress -= DeviceManagerOnFirmwareProgress;
            this._site.ConnectedDevices.FirmwareProgress += DeviceManagerOnFirmwareProgress;
            var updated = await this._site.ConnectedDevices.UpdateFirmwareAsync(filepath, isAutomated: true, isIPack: false);
            if (!updated)
            {
                var ffile = await new SymphonieProFirmwareFileFactory().GetFirmwareFileAsync(filepath);
                this._site.ConnectionLog.Add(ConnectionLog.DeviceType.Logger, DateTime.Now, App.GetUIStringFormatted("FirmwareAlreadyUpToDate_Text", false, ffile.VersionName, "NumberOfFilesDownloaded_Label_Text", "Setting_Downloaded_Text", "OfText", "FileSizeFormat"));
            }

            return updated;
        }

		/// <summary>
		/// complete takes priority over progress. A progress of 100 logs both completion messages,
		/// and any other value, including 0, becomes the current status. A null progress with
		/// complete false only raises the update event.
		/// </summary>
		private void DeviceManagerOnFirmwareProgress(System.Nullable<uint> progress, bool force, bool complete)
        {
            if (complete)
            {
                this.LogMessage(LogMessageType.Info, "ProgramComplete_Text", true, false, true);
            }
            else if (progress != null)
            {
                // Inside the non-null branch this is simply a test for progress equal to 100.
                if (progress.GetValueOrDefault() == 100 && progress.HasValue)
                {
                    this.LogMessage(LogMessageType.Info, "FirmwareProgressComplete_Text", false, false, true);
                    this.LogMessage(LogMessageType.Info, "ProgramComplete_Text", true, false, true);
                }
                else
                {
                    this._site.CommonDescriptor.LastConnection.AutomationCurrentStatus = App.GetUIStringFormatted("Automation_Progress_Text", false, progress.ToString(), "NumberOfFilesDownloaded_Label_Text", "Setting_Downloaded_Text", "OfText", "FileSizeFormat");
                    this._site.RaiseCommonDescriptorUpdatedEvent();
                }
            }

            this._site.RaiseCommonDescriptorUpdatedEvent();
        }

        /// <summary>
        /// Forced messages go into the summary and the saved settings; other messages only replace
        /// the current status line.
        /// </summary>
        private void FirmwareStatusUpdateEvent(string message, bool force)
        {
            if (force)
            {
                this.LogMessageResult(message);
            }
            else
            {
                this._site.CommonDescriptor.LastConnection.AutomationCurrentStatus = message;
            }

            this._site.RaiseCommonDescriptorUpdatedEvent();
        }

        /// <summary>
        /// Handlers run while Running is still true.
        /// </summary>
        private void OnAutomationCompleted()
        {
            if (AutomationCompleted != null)
            {
                AutomationCompleted();
            }
            this.Running = false;
        }

        /// <summary>
        /// The saved summary always ends with the exit text. If the pass stops before the finally
        /// block, the stored summary shows how far it got.
        /// </summary>
        private void LogMessageResult(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                this.AutomationSummaryText += (message + Environment.NewLine);
            }

            _autosetting.LastAutoActionSummary = _automationStartText + Environment.NewLine + AutomationSummaryText + App.GetUIString("ExitingMessage_Text", false);
            SaveAutoSetting();
        }

        /// <summary>
        /// Shorthand for a call with empty extra text and no exception.
        /// </summary>
        private void LogMessage(LogMessageType messageType, string messageKey, bool updateStatus, bool logResult, bool logMessage)
        {
            this.LogMessage(messageType, messageKey, updateStatus, logResult, logMessage, string.Empty, null);
        }

		/// <summary>
		/// The three flags act independently. The status line trims the joined text, so empty text
		/// gives "Label:" and "x" gives "Label: x". The summary line always keeps ": " after the
		/// label. The logger copy uses the English text.
		/// </summary>
		private void LogMessage(LogMessageType messageType, string messageKey, bool updateStatus, bool logResult, bool logMessage, string messageText, System.Exception exception)
        {
            if (updateStatus)
            {
                this._site.CommonDescriptor.LastConnection.AutomationCurrentStatus = App.GetUIString(messageKey, false) + (": " + messageText).Trim();
                this._site.RaiseCommonDescriptorUpdatedEvent();
            }

            if (logResult)
            {
                this.LogMessageResult(App.GetUIString(messageKey, false) + ": " + messageText);
            }

            if (logMessage)
            {
                switch (messageType)
                {

                    case LogMessageType.Action:
                        this._sitecommonlogger.LogActionMessage(this._site.CommonDescriptor.Identification.SiteNumber, App.GetUIString(messageKey, true) + ": " + messageText);
                        break;
                    case LogMessageType.Info:
                        this._sitecommonlogger.LogInfoMessage(this._site.CommonDescriptor.Identification.SiteNumber, App.GetUIString(messageKey, true) + ": " + messageText);
                        break;
                    case LogMessageType.Warning:
                        this._sitecommonlogger.LogWarningMessage(this._site.CommonDescriptor.Identification.SiteNumber, App.GetUIString(messageKey, true) + ": " + messageText);
                        break;
                    case LogMessageType.Error:
                        this._sitecommonlogger.LogError(this._site.CommonDescriptor.Identification.SiteNumber, App.GetUIString(messageKey, true) + ": " + messageText);
                        break;
                    case LogMessageType.Exception:
                        this._sitecommonlogger.LogError(this._site.CommonDescriptor.Identification.SiteNumber, App.GetUIString(messageKey, true) + ": " + messageText);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes every auto-action field back in one call. Afterwards it puts the LastConnection
        /// object that was held before the save back on the descriptor. A failed save is logged and
        /// skips that step.
        /// </summary>
        private void SaveAutoSetting()
        {
            var lastconnection = _site.CommonDescriptor.LastConnection;
            try
            {
                ((IDataStoreUpdate)_site.DataStore).UpdateAutoActionSettings(_autosetting.EarliestFileToRetrieveDate, _autosetting.AutomationStarted,
                        _autosetting.AutoActionEnabled, _autosetting.AutoActionUpdateLoggerFW,
                        _autosetting.AutoActionLoggerFWLocation, _autosetting.AutoActionUpdateiPackFW,
                        _autosetting.AutoActioniPackFWLocation, _autosetting.AutoActionRetriveUnsentFiles,
                        _autosetting.AutoActionImportFiles, _autosetting.DisconnectAfterAutomation,
                        _autosetting.LastAutoActionSummary);
            }
            catch (Exception ex)
            {
                LogMessage(LogMessageType.Exception, "AutomationManagerStatusSaveFail_Error_Text", false, false, true, string.Empty, ex);
                return;
            }
            _site.CommonDescriptor.LastConnection = lastconnection;
        }

        private void MoveFile(string path)
        {
            // The destination is the same path with every occurrence of FileTypes.NSD removed.
            // When a file already exists there, the source is deleted instead of moved.
            var destpath = path.Replace(FileTypes.NSD, string.Empty);
            try
            {
                if (System.IO.File.Exists(destpath))
                {
                    System.IO.File.Delete(path);
                }
                else
                {
                    System.IO.File.Move(path, destpath);
                }
            }
            catch (System.Exception ex)
            {
                // A failure to move or delete is logged and leaves the file in place, so the
                // import loop goes on.
                LogMessage(LogMessageType.Exception, "AutomationManagerCleanupFiles_Information_Text" + ex.Message, false, false, true, "File: " + path, ex);
            }
        }

        private void StartTimer()
        {
            // The four-minute interval is shorter than the five-minute block, so each tick renews
            // the start time before the block would lapse.
            DispatcherTimer_StartAutomation = new System.Windows.Threading.DispatcherTimer()
            {
                Interval = TimeSpan.FromMinutes(4)
            };
            DispatcherTimer_StartAutomation.Tick += Timer_StartAutomation_Tick;
            StartDispatcherTimer();
        }

        private void StartDispatcherTimer()
        {
            DispatcherTimer_StartAutomation.Start();
        }

        public void StopTimer()
        {
            DispatcherTimer_StartAutomation.Stop();
        }

        /// <summary>
        /// Renews the stored start time so that the run keeps its lock. SaveAutoSetting logs its
        /// own save failures.
        /// </summary>
        private void Timer_StartAutomation_Tick(object sender, EventArgs e)
        {
            try
            {
                _autosetting.AutomationStarted = DateTime.UtcNow;
                SaveAutoSetting();
            }
            catch (Exception ex)
            {
                LogMessage(LogMessageType.Exception, "AutomationManagerStatusSaveFail_Error_Text", false, false, true, string.Empty, ex);
                return;
            }
        }
    }
}
