using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;

using Belmeto.Common.IO;

using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;

using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;

using Belmeto.Logger.Export.SymphoniePro;

using Belmeto.Logger.Parser.SymphoniePro;

using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Properties;
using EventItemDetail = Belmeto.LoggerApp.SymPro.Models.EventItemDetail;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.PortalStrings;
using MostRecentMeasurement = Belmeto.Logger.Communication.MostRecentMeasurement;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        #region --- fields ---

        /// <summary>
        /// Specifies the UpdateLoggerInfo Event
        /// </summary>
        public event EventHandler UpdateLoggerInfo;

        private LoggerManager.DelegateFileDownloadProgress FileDownloadProgressEvent;

        private LoggerManager.DelegateLoggerFileLockEvent LoggerFileLockChangeEventSite;

        private LoggerManager.DelegateAutomationActionMessage1 AutomationActionLogEvent1;

        public event EventHandler TurningIPackOn;

        public event EventHandler TurningIPackOff;

        private readonly IDirectoryProxy _directoryProxy;

        private readonly IUserSettingsWrapper _userSettingsWrapper;

        private readonly IMessageLogger _logger = new MessageLogger(MessageLogMode.Memory);

        private uint? _lastSuccessfulPin;

        private bool _pendingReset;

        private readonly LoggerDescriptor _loggerDescriptor;

        private LoggerLiveData _LoggerLiveData;

        private IPackageFileWriter _PackageFileWriter;

        #endregion

        public LoggerManager()
            : this(new FileProxy(), new DirectoryProxy(), new UserSettingsWrapper())
        {
        }

        /// <summary>
        /// Initializes the <see cref="T:Belmeto.LoggerApp.SymPro.Managers.LoggerManager"/>.
        /// </summary>
        public LoggerManager(IFileProxy fileProxy, IDirectoryProxy directoryProxy, IUserSettingsWrapper userSettingsWrapper)
        {
            _directoryProxy = directoryProxy;
            _userSettingsWrapper = userSettingsWrapper;
            // Both constructors build the package writer from the same proxies they keep, so tests
            // can inject file and directory fakes. PackageFileWriter can later be replaced through
            // the internal setter.
            this.PackageFileWriter = new PackageFileWriter(fileProxy, _directoryProxy, _userSettingsWrapper);
            _loggerDescriptor = new LoggerDescriptor();
        }

        public LoggerManager(IGppiSV gppi, uint siteNumber) : this(gppi, siteNumber, new FileProxy(), new DirectoryProxy(), new UserSettingsWrapper())
        {
        }

        public LoggerManager(IGppiSV gppi, uint siteNumber, IFileProxy fileProxy, IDirectoryProxy directoryProxy, IUserSettingsWrapper userSettingsWrapper) : base(gppi, siteNumber)
        {
            _directoryProxy = directoryProxy;
            _userSettingsWrapper = userSettingsWrapper;
            this.PackageFileWriter = new PackageFileWriter(fileProxy, _directoryProxy, _userSettingsWrapper);
            _loggerDescriptor = new LoggerDescriptor();
        }

        #region --- events ---

        public void OnUpdateLoggerInfo()
        {
            this.UpdateLoggerInfo?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// File download progress
        /// </summary>
        public event LoggerManager.DelegateFileDownloadProgress FileDownloadProgress
        {
            add { this.FileDownloadProgressEvent += value; }
            remove { this.FileDownloadProgressEvent -= value; }
        }

        /// <summary>
        /// Raises the file download progress event.
        /// </summary>
        /// <param name="fileNumber">File number.</param>
        /// <param name="fileSize">File size.</param>
        /// <param name="bytesDownloaded">Bytes downloaded.</param>
        /// <param name="millisecondsSpentDownloading">Milliseconds SpentDownloading.</param>
        protected void RaiseFileDownloadProgress(int fileNumber, int fileSize, int bytesDownloaded, double millisecondsSpentDownloading)
        {
            FileDownloadProgressEvent?.Invoke(fileNumber, fileSize, bytesDownloaded, millisecondsSpentDownloading);
        }

        /// <summary>
        /// File lock event
        /// </summary>
        public event LoggerManager.DelegateLoggerFileLockEvent LoggerFileLockChangeEvent
        {
            add { this.LoggerFileLockChangeEventSite += value; }
            remove { this.LoggerFileLockChangeEventSite -= value; }
        }

        /// <summary>
        /// Raises the logger file lock event.
        /// </summary>
        /// <param name="lockValue">File lock value.</param>
        protected void RaiseLoggerFileLockEvent(uint lockValue)
        {
            LoggerFileLockChangeEventSite?.Invoke(lockValue);
        }

        /// <summary>
        /// Automation action log event
        /// </summary>
        public event LoggerManager.DelegateAutomationActionMessage1 AutomationActionLog1
        {
            add { this.AutomationActionLogEvent1 += value; }
            remove { this.AutomationActionLogEvent1 -= value; }
        }

        /// <summary>
        /// Raises the automation action log.
        /// </summary>
        /// <param name="actionType">Action type.</param>
        /// <param name="logType">Log type.</param>
        /// <param name="logText">Log text.</param>
        /// <param name="e">Exception.</param>
        protected void RaiseAutomationActionLog(int actionType, int logType, string logText, Exception e)
        {
            AutomationActionLogEvent1?.Invoke(actionType, logType, logText, e);
        }

        /// <summary>
        /// Turning the IPack on event.
        /// </summary>
        private void OnTurningIPackOn()
        {
            TurningIPackOn?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Turning the IPack off event.
        /// </summary>
        private void OnTurningIPackOff()
        {
            TurningIPackOff?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region --- properties ---

        /// <summary>
        /// Gets the last successful PIN.
        /// </summary>
        /// <value>The last successful PIN.</value>
        public uint? LastSuccessfulPIN => _lastSuccessfulPin;

        // Just set _lastSuccessfulPin directly instead of calling this method in the unit tests, in case Moq implementation changes
        private void SetLastSuccessfulPIN(uint? pin)
        {
            _lastSuccessfulPin = pin;
        }

        public bool IsResetting
        {
            get => _pendingReset;
            set => _pendingReset = value;
        }

        public LoggerDescriptor Descriptor => _loggerDescriptor;

        #endregion

        #region Firmware version support methods
        public bool FirmwareSupportsExtendedAnalog()
        {
            // Each feature check compares the current firmware version against the minimum built
            // from Utilities.GetFirmwareName. Both strings must parse as System.Version or the
            // constructor throws. Equal versions count as supported, and an unknown firmware
            // version counts as unsupported.
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(20600));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsModbusRtu()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30100));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsCalculatedChannels()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30200));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsSerialInputsForDniChannels()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30301));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsWiringPanelType()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                // This uses the same minimum as FirmwareSupportsExtendedAnalog, so both features
                // turn on together.
                Version featureVersion = new Version(StringsManager.GetFirmwareName(20600));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsCalculationTypeInsolation()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30402));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsCalculationTypeDailySum()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30404));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsMathTypeTotal()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30407));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }

        public bool FirmwareSupportsLongControlStartAddress()
        {
            if (Descriptor?.FirmwareVersion != null)
            {
                Version featureVersion = new Version(StringsManager.GetFirmwareName(30412));
                Version currentVersion = new Version(Descriptor.FirmwareVersion);
                return (featureVersion.CompareTo(currentVersion) <= 0);
            }
            return false;
        }
        #endregion 

        #region --- methods ---

        public override async Task UpdateInfoAsync(ConnectedEquipmentInfo info)
        {
            await Task.Run(() => Descriptor.UpdateWithConnectedEquipmentInfo(info)).ConfigureAwait(false);
        }

        public virtual async Task<ConnectionStatistics> GetConnectionStatisticsAsync()
        {
            ConnectionStatistics result = null;
            // If still connected after reboot, then we're waiting for the watchdog restart, get the stats
            if (this.IsConnected)
            {
                 result = await Task.Run(() => Gppi.GetConnectionStatistics()).ConfigureAwait(false);
            }
            return result;
        }
        
        // These three Query methods (and QueryRcpDescriptorAsync) hand on to the fuller copies of
        // their jobs in the other pieces, which also keep the answer in the cached device data and
        // the descriptor.
        public virtual async Task<SecurityStatus> QuerySecurityStatusAsync()
        {
            return await GetLoggerSecurityStatusAsync().ConfigureAwait(false);
        }

        public virtual async Task<ExtendedEquipmentInfo> QueryExtEquipmentInfoAsync()
        {
            return await GetExtendedEquipmentInfo().ConfigureAwait(false);
        }

        public virtual async Task<SiteDescriptors> QuerySiteDescriptorsAsync()
        {
            return await GetSiteDescriptorsAsync().ConfigureAwait(false);
        }

        public async Task QueryLoggerDataAsync(string rawFileSearch)
        {
            if (this.IsConnected)
            {
                //  Query card status         
                this.Descriptor.CardStatusInfo = await this.QueryLoggerCardStatusAsync().ConfigureAwait(false);

                //  Query current measurements and last 5 events
                this.Descriptor.RecentEvents = await this.QueryLoggerRecentEventsAsync(null).ConfigureAwait(false);
                this.Descriptor.PackageStatusInfo = await this.QueryLoggerPackageStatusAsync(rawFileSearch, null).ConfigureAwait(false);

                // The ADC constants, which the cached device data's loaders ask for through this
                // query; only once unlocked, as CheckForAdcConstantsAsync reads the logger only
                // then; locked, with nothing cached, it gives only the defaults.
                if (this.Descriptor.Authenticated)
                {
                    await this.QueryADCConstantsAsync().ConfigureAwait(false);
                }
            }
        }

        public virtual async Task<List<EventItemDetail>> QueryLoggerRecentEventsAsync(ISymPROSite site)
        {
            List<EventItemDetail> result = null;
            // Events are fetched unless the descriptor turns error messages off; a null descriptor
            // counts as on. The site argument is not used.
            if (IsConnected && (this.Descriptor?.ShowErrorMessages ?? true))
            {
                result = await Task.Run(() => ReadRecentEvents()).ConfigureAwait(false);
            }
            return result;
        }

        public virtual async Task MarkAllFilesSentAsync()
        {
            if (this.IsConnected)
            {
                // All packages on the logger are marked sent, on all streams.
                await Task.Run(() => MarkAllPackagesAllStreams()).ConfigureAwait(false);
            }
        }

        public virtual async Task<LoggerPackageStatusInfo> QueryLoggerPackageStatusAsync(string rawFileSearch, ISymPROSite site)
        {
            LoggerPackageStatusInfo result = null;
            if (this.IsConnected)
            {
                var s = await Task.Run(() => Gppi.GetPackageDataSummary()).ConfigureAwait(false);
                CachedData.SetCachedItem(CachedDeviceData.ItemType.PackageStatus, s);
                // The summary also becomes the descriptor's package status.
                result = Descriptor.SetPackageStatusInfo(s, null);
                return result;
            }
            return result;
        }

        // Change access to public for unit test ability
        public IPackageFileWriter PackageFileWriter
        {
            get => _PackageFileWriter;
            internal set => _PackageFileWriter = value;
        }

        public LoggerLiveData LiveData
        {
            get
            {
                // Created lazily on first access with a 2000 sample interval; a value set from
                // outside replaces it.
                return this._LoggerLiveData ?? (this._LoggerLiveData = new LoggerLiveData(this) { SampleInterval = 2000 });
            }
            set
            {
                this._LoggerLiveData = value;
            }
        }

        public virtual MostRecentMeasurement GetMeasurementsBasic()
        {
            MostRecentMeasurement returnValue = null;
            // Measurements and package closing require an authenticated descriptor; otherwise null
            // or 0 is returned with no call to the logger.
            if (this.Descriptor.Authenticated)
            {
                returnValue = this.Gppi.GetMeasurements();
            }
            return returnValue;
        }

        /// <summary>
        /// Close the current Package, and open new one
        /// Only do this if we are authenticated with the logger, otherwise we can run into issues reading the file
        /// </summary>
        /// <returns>0</returns>
        public int ClosePackage()
        {
            if (this.Descriptor.Authenticated)
            {
                this.Gppi.ClosePackage();
            }
            return 0;
        }

        /// <summary>
        /// Downloads the package file.
        /// </summary>
        /// <returns>Task object.</returns>
        /// <param name="siteNumber">Site number.</param>
        /// <param name="packageNumber">Package number.</param>
        /// <param name="downloadMode">Download mode.</param>
        /// <param name="rawFileSearch">Raw file search.</param>
        /// <param name="encryptionKey">Encryption key. OPTIONAL</param>
        /// <param name="rawFileReader">Raw file reader.</param>
        /// <param name="messageLogger">Message logger</param>
        public async Task<Tuple<bool, string, byte[]>> DownloadPackageFileAsync(IMessageLogger messageLogger, uint siteNumber, int packageNumber, DownloadPackageFileMode downloadMode, string rawFileSearch, uint[] encryptionKey, IRawFileReader rawFileReader)
        {
            // Up to ten attempts are made. The loop stops at the first package that validates and
            // has been written; after ten failures no file is written and the last data is still
            // returned.
            var data = new byte[0];
            Tuple<bool, string, byte[]> help = null;
            for (int i = 0; i < 10; i++)
            {
                data = (await Gppi.DownloadPackageAsync((uint)packageNumber).ConfigureAwait(false)).Item1;

                help = this.ValidateMeasurementFile(packageNumber, data, encryptionKey, rawFileReader, downloadMode);

                // check the result
                if (help.Item1)
                {
                    help = this.PackageFileWriter.Save(downloadMode, rawFileSearch, help.Item3, Descriptor.Location.TimeZoneOffset);
                    break;
                }
            }

            //  Get current data from logger
            var thePackageStatus = await Task.Run(() => Gppi.GetPackageDataSummary()).ConfigureAwait(false);

            // The package status is refreshed whether or not any attempt validated.
            if (thePackageStatus != null)
            {
                Descriptor.SetPackageStatusInfo(thePackageStatus, null);
            }

            // and tell what we did: whether the package validated and was saved, with the saved
            // file's path, else why not.
            return new Tuple<bool, string, byte[]>(help.Item1, help.Item2, data);
        }

        /// <summary>
        /// Validates the measurement file.
        /// </summary>
        /// <returns>True if the file validates, else false.</returns>
        /// <param name="packageNumber">Package number.</param>
        /// <param name="data">File data byte array.</param>
        /// <param name="encryptionKey">Encryption key.</param>
        /// <param name="rawFileReader">Raw file reader.</param>
        /// <param name="downloadMode">DownloadMode.</param>
        internal Tuple<bool, string, byte[]> ValidateMeasurementFile(int packageNumber, byte[] data, uint[] encryptionKey, IRawFileReader rawFileReader, DownloadPackageFileMode downloadMode)
        {
            var returnValue = new Tuple<bool, string, byte[]>(true, string.Empty, data);

            var theRawFile = rawFileReader ?? new RawFileReader();

            // The first read uses no key. The file is read again with the site key only if that
            // read reports a wrong key or any errors.
            var descriptor = theRawFile.ReadFile(data, false, false, null);

            // try again with the encryption key
            if (!descriptor.CorrectKey || descriptor.Errors.Any())
            {
                descriptor = theRawFile.ReadFile(data, false, false, encryptionKey);
            }

            // A file that still cannot be decrypted is rejected only in the two automated modes.
            // Other modes continue with the header checks even when the key is wrong.
            if (this.NotValidDataCheckPassed(downloadMode, descriptor.CorrectKey))
            {
                // A null key and a key of all zero words are treated the same, as no key
                // configured, and give a separate message from a wrong key.
                if (encryptionKey == null || encryptionKey.All(i => i == 0))
                {
                    return GetInvalidDataReturnMessage(Resources.Logger_EncryptionKeyNull);
                }
                return GetInvalidDataReturnMessage(Resources.Logger_EncryptionKeyWrong_Invalid_or_Bad_Licence_Key_);
            }

            var dataPointsInRange = true;
            var corruptOrInvalidRld = false;
            var rootPassedCrc = true;
            // Data-point, RLD and root CRC checks need decrypted content, so they run only with a
            // correct key and when the body is read. Otherwise they default to passing, and only
            // the header CRC decides.
            if (downloadMode != DownloadPackageFileMode.HeaderOnlyDontSave && descriptor.CorrectKey)
            {
                dataPointsInRange = !descriptor.DataPointsOutOfRange;
                corruptOrInvalidRld = descriptor.CorruptOrInvalidRld;
                rootPassedCrc = descriptor.RootPackage.PassedCRC;
            }

            // All four checks must pass. The returned tuple carries the original data unchanged
            // for the caller to save.
            if (dataPointsInRange && !corruptOrInvalidRld && descriptor.Header.CrcPassed && rootPassedCrc)
            {
                return returnValue;
            }
            var sb = new StringBuilder(string.Format(Resources.LoggerManager_ValidateMeasurementFile_Measurement_package__0__corrupted, packageNumber));
            sb.AppendLine();
            sb.AppendLine(string.Format(Resources.LoggerManager_ValidateMeasurementFile_IsValid__0_, !dataPointsInRange));
            sb.AppendLine(string.Format(Resources.LoggerManager_ValidateMeasurementFile_IsDataValid__0_, corruptOrInvalidRld));
            sb.AppendLine(string.Format(Resources.LoggerManager_ValidateMeasurementFile_HeaderPassCrc__0_, descriptor.Header.CrcPassed));
            sb.AppendLine(string.Format(Resources.LoggerManager_ValidateMeasurementFile_RootPassedCrc__0_, rootPassedCrc));

            return GetInvalidDataReturnMessage(sb.ToString());
        }

        internal bool NotValidDataCheckPassed(DownloadPackageFileMode downloadMode, bool correctKey)
        {
            // Returns true, meaning the file is rejected, only when the key is wrong and the mode
            // is one of the automated modes listed below.
            if (correctKey)
            {
                return false;
            }

            var list = new List<DownloadPackageFileMode> { DownloadPackageFileMode.ToAutomatedImportFolder, DownloadPackageFileMode.ToRawFolderForAutomatedActions };
            return list.Contains(downloadMode);
        }

        private void ForceFreeLocks(bool freeLocks, uint lockValue)
        {
            // The stored lock data is removed only when the logger confirms the release; a failed
            // release keeps it for the next GetPackageFileLockInfo to retry.
            if (this.IsConnected && freeLocks)
            {
                // found it; release the lock
                if (Gppi.ReleasePackageFileLock(lockValue))
                {
                    // remove the file lock information from config data
                    SymPROSiteManager.RemoveLockData(Descriptor.SerialNumber);
                }
            }
        }

        internal bool GetPackageFileLockInfo(IMessageLogger messageLogger, uint siteNumber, out string outPresumedOwner, out uint outLockValue, out bool outIsLockingSupported)
        {
            // ensure no locks, also logger will timeout a lock if user hasn't
            // saved a package in a while...
            uint discardLockValue = SymPROSiteManager.GetLockData(Descriptor.SerialNumber);

            if (discardLockValue != 0)
            {
                Gppi.ReleasePackageFileLock(discardLockValue);
            }

            // The lock owner is identified by upper-case machine and user name. If the lock is
            // refused, pfl.Name is passed back as the presumed owner shown to the user.
            string lockSource = Environment.MachineName.ToUpper() + " - " + Environment.UserName.ToUpper();
            PackageFileLock pfl = Gppi.GetPackageFileLock(lockSource);
            outPresumedOwner = pfl.Name;
            outLockValue = pfl.Lock;
            outIsLockingSupported = pfl.IsLockingSupported;
            if (pfl.Success)
            {
                // The lock value is stored per serial number only when the firmware supports
                // locking, so the next session can release it. Older firmware reports success
                // without a real lock.
                if (outIsLockingSupported)
                {
                    SymPROSiteManager.SetLockData(Descriptor.SerialNumber, outLockValue);
                }
                else if (messageLogger != null)
                {
                    messageLogger.LogInfoMessage(siteNumber, Resources.CurrentFirmwareVersionDoesNotSupportPackageFileLocking);
                }
            }

            return pfl.Success;
        }

        private static Tuple<bool, string, byte[]> GetInvalidDataReturnMessage(string message)
        {
            return new Tuple<bool, string, byte[]>(false, message, new byte[] { });
        }

#if OTHER_VERSION_PACKAGE_STATUS_LIST
        // Left out of the build (see the project file): this and DownloadUnsentFilesAsync below are
        // written against a per-package status list that exists nowhere here (GetPackageStatus,
        // StatusEntries, SetPackageStatus, site.WaitingPackages). DownloadUnsentPackagesAsync
        // (LoggerManager.Downloads.cs) downloads the unsent packages through the logger session.
        internal async Task<byte[]> GetNextMeasurementPackageDataAsync(int packageNumber, uint siteNumber, DownloadPackageFileMode downloadMode, uint lockValue, IStopwatch stopwatch)
        {
            // The stopwatch is stopped after each package, so the time reported is the total
            // elapsed since the run started, not the time for this package.
            var buffer = await Task.Run(() => Gppi.DownloadMeasurementPackage(packageNumber, false)).ConfigureAwait(false);

            // Get total file download speed
            stopwatch.Stop();

            double estimatedDownloadSpeed = stopwatch.TotalMilliseconds;

            //Write to event log the file number and file size downloaded.
            int fileSize = buffer.Length;

            //  Tell us we are done
            this.RaiseFileDownloadProgress(packageNumber, fileSize, fileSize, estimatedDownloadSpeed);

            // we need log description in the console to say if we are saving these files or not.
            this.LogDownloadMeasurementFilesWasOrWillNotSaved(fileSize, packageNumber, siteNumber, downloadMode);

            // Whether the lock is dropped after each package depends on the download mode.
            ForceFreeLocks(this.ShouldWeReleaseFileLocksAfterWeAreDone(downloadMode), lockValue);

            return buffer;
        }

        /// <summary>
        /// Downloads the unsent files asynchronous.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="messageLogger">Message logger</param>
        /// <param name="downloadMode">Download mode.</param>
        /// <param name="rawFileSearch">Raw file search.</param>
        /// <param name="ignorePackagesBeforeDate">Ignore packages before date. Default is null.</param>
        /// <returns>Task.</returns>
        public async Task<DownloadUnsentResult> DownloadUnsentFilesAsync(ISymPROSite site, IMessageLogger messageLogger, DownloadPackageFileMode downloadMode, string rawFileSearch, DateTime? ignorePackagesBeforeDate)
        {
            var result = new DownloadUnsentResult();
            string presumedOwner;
            uint lockValue;
            bool retVal;

            // Go clean log folder
            this.ClearPackagesFromLogger();

            // do we even have files, we may have cleaned all of them out...
            if (site.WaitingPackages == null || site.WaitingPackages.Length < 1)
            {
                this.UpdateSite(site);
                return result;
            }

            var logFileSize = 0;
            var sizeReduction = 0;
            var srcByteQueue = new byte[0];

            var connectionName = Descriptor.ReducedModel() + " " + Descriptor.SerialNumber;

            // The raw data folder is created only for the automated modes and only if the user
            // settings initialise.
            if ((downloadMode.Equals(DownloadPackageFileMode.ToAutomatedImportFolder) || downloadMode.Equals(DownloadPackageFileMode.ToRawFolderForAutomatedActions)) && this._userSettingsWrapper.InitializeSettings())
            {
                this.EnsureRawDataIsDownloaded(messageLogger);
            }

            // Make a collection of the amount of packages to get.
            var filesToGet = site.WaitingPackages.ToList();

            // WaitingPackages was already checked for empty above, so this branch is reached only
            // if the copied list is empty.
            if (filesToGet.Count <= 0)
            {
                messageLogger.LogInfoMessage(site.SiteNumber, Resources.Logger_NoFilesToDownload);
                result.ErrorOccurred = false;
                result.NoFiles = true;
                return result;
            }

            lockValue = uint.MinValue;
            // Without a lock the run stops before any download, and LockMessage carries the name
            // of whoever holds the lock.
            if (!GetPackageFileLockInfo(messageLogger, site.SiteNumber, out presumedOwner, out lockValue, out retVal))
            {
                result.ErrorOccurred = true;
                result.LockMessage = presumedOwner;
                return result;
            }

            // start the stopwatch

            this.RaiseAutomationActionLog(4, 4, Resources.Logger_AttemptingToContactDevice, null);

            IStopwatch stopwatch = new BelmetoStopwatch();
            stopwatch.Start();

            //  Variable to store if we had to exit due to any issues / errors
            var exitDueFileDownloadFailure = false;

            this.RaiseAutomationActionLog(4, 4, string.Format(Resources.Logger_Downloading0Files, filesToGet.Count), null);

            // Each pass of the outer loop walks the remaining packages. A package saved on one
            // pass is marked sent in the list, so the next pass drops it at the already-sent
            // check. A package that failed validation is removed directly. The loop therefore ends
            // when the list empties or a download throws.
            while ((filesToGet.Count > 0) && (!exitDueFileDownloadFailure))
            {
                //  Each pass starts clear: only a failed download (the catch below) sets it and ends the run
                exitDueFileDownloadFailure = false;

                // The loop condition also checks the flag, so an exception in the catch block
                // below ends this pass and the outer loop.
                for (var filesToGetIndex = 0; (filesToGetIndex < filesToGet.Count) && (!exitDueFileDownloadFailure); filesToGetIndex++)
                {
                    _lastSuccessfulPin = site.PIN;

                    // get to where we think we are to issue an event that we are working
                    this.Site.IsReadingBattery = false;
                    this.UpdateSite(site);

                    var packageNum = filesToGet[filesToGetIndex].SequenceNumber;
                    var success = true;
                    byte[] buffer;
                    try
                    {
                        // package /already/ sent, skip
                        if (filesToGet[filesToGetIndex].LastSentSequenceNumber == filesToGet[filesToGetIndex].LastSequenceNumber)
                        {
                            // Removing shifts the next entry into this index; the decrement
                            // cancels the loop increment so that entry is not skipped.
                            filesToGet.RemoveAt(filesToGetIndex);
                            filesToGetIndex--;
                            continue;
                        }

                        // package for last-log configured to not read
                        if (ignorePackagesBeforeDate.HasValue && (filesToGet[filesToGetIndex].FileTime != null) && (DateTime.Compare((DateTime)filesToGet[filesToGetIndex].FileTime, (DateTime)ignorePackagesBeforeDate) < 0))
                        {
                            filesToGet.RemoveAt(filesToGetIndex);
                            filesToGetIndex--;
                            continue;
                        }

                        // download package
                        buffer = await this.GetNextMeasurementPackageDataAsync((int)packageNum, site.SiteNumber, downloadMode, lockValue, stopwatch).ConfigureAwait(false);

                        logFileSize = logFileSize + buffer.Length;

                        // check data
                        var error = this.ValidateMeasurementFile((int)packageNum, buffer, site.EncryptionKey, null, downloadMode);
                        success = error.Item1;

                        if (success && downloadMode != DownloadPackageFileMode.ToTempFolderForPeek)
                        {
                            this.RaiseAutomationActionLog(4, 4, Resources.Logger_DataPackageDownloadedSuccessfully, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The catch ends the whole run after the first failed package.
                        // _lastSuccessfulPin is cleared so a failed run never reports the PIN as
                        // working.
                        stopwatch.Stop();

                        //  Set exit loop as we hit an error
                        exitDueFileDownloadFailure = true;
                        _lastSuccessfulPin = null;

                        //  Check if empty response came back
                        if (string.IsNullOrEmpty(ex.Message))
                        {
                            result.Exception = new Exception(Resources.Logger_NoDataReturned);
                        }
                        else
                        {
                            result.Exception = ex;
                        }

                        // log
                        var sb = new StringBuilder(Resources.Logger_ErrorDownloadingRawFiles);
                        sb.AppendLine();
                        sb.AppendLine();
                        sb.AppendLine(Resources.Logger_DeviceName + ": " + connectionName);
                        sb.AppendLine(Resources.Logger_FileNumber + ": " + packageNum.ToString(CultureInfo.InvariantCulture));
                        sb.AppendLine(Resources.Logger_TimeIncurred + ": " + stopwatch.TotalMilliseconds);
                        sb.AppendLine(Resources.Logger_ErrorMessage + ": " + ex.Message);
                        sb.AppendLine(Resources.Logger_StackTrace + ": " + ex.StackTrace);
                        messageLogger.LogActionMessage(sb.ToString());

                        //  Update site
                        this.Site.FileNumberDownloading = (int)packageNum;
                        this.UpdateSite(this.Site);

                        //  Move onto the next packet
                        continue;
                    }

                    //  Reset exit loop (as we have downloaded at least one file ok)
                    exitDueFileDownloadFailure = false;

                    if (!success)
                    {
                        this.RaiseAutomationActionLog(4, 0, Resources.Logger_ResultDataPackageDownloadedBadData, null);

                        messageLogger.LogActionMessage(Resources.Logger_ResultFileIsEmptyFileNotSaved);
                        // The entry is looked up by sequence number rather than by index, so the
                        // index is not adjusted after removal. The next entry shifts into this
                        // slot and the loop increment passes over it; it is picked up on the next
                        // outer pass.
                        var help = filesToGet.Where(p => p.SequenceNumber == packageNum).ToList().FirstOrDefault();

                        filesToGet.Remove(help);
                    }
                    else
                    {
                        this.RaiseAutomationActionLog(4, 4, Resources.Logger_ResultDataPackageDownloaded, null);

                        var sizeOfFile = buffer.Length;

                        // PackageRange is dereferenced here without a null check, so this path
                        // needs the site's package range to be loaded.
                        var oldFileName = site.PackageRange.GetFileNameFromPackageNumber((int)packageNum);
                        this.RaiseAutomationActionLog(4, 4, $"*** 2) File w/ Measurement Data, name: {DateTimeWithDay.GetOriginalName(oldFileName)}", null);

                        //  Create new package stub (data entry to be created on logger)
                        var thePackageStatus = new PackageStatus();
                        thePackageStatus.StatusEntries = new List<PackageStatusDetail>();

                        // snapshot the current package stats
                        var sta = new PackageStatusDetail();

                        // ...and clone it
                        foreach (var prop in filesToGet[filesToGetIndex].GetType().GetRuntimeProperties())
                        {
                            if (prop.Name == "LastSentSequenceNumber")
                            {
                                continue;
                            }
                            if (prop.CanWrite)
                            {
                                prop.SetValue(sta, prop.GetValue(filesToGet[filesToGetIndex]));
                            }
                        }

                        // sent just downloaded
                        sta.LastSentSequenceNumber = packageNum;

                        // add only that one
                        thePackageStatus.StatusEntries.Add(sta);

                        // save to the folder.
                        this.PackageFileWriter.WriteToFile(messageLogger, site.SiteNumber, buffer, downloadMode, rawFileSearch);

                        // update the logger
                        this.RaiseAutomationActionLog(4, 4, Resources.Logger_AttemptingToUpdateTheLoggerWithSucessfulPackageDownload, null);

                        // The logger is told the package was sent only after the file is written
                        // locally, so a failed write leaves the package unsent on the device.
                        SetPackageStatus(thePackageStatus);

                        this.RaiseAutomationActionLog(4, 4, string.Format(Resources.Logger_SuccessfullyUpdatedTheLoggerWithANewPackageNumber, packageNum), null);

                        //  Now inform that we have sent
                        filesToGet[filesToGetIndex].LastSentSequenceNumber = filesToGet[filesToGetIndex].LastSequenceNumber;

                        sizeReduction = sizeReduction + sizeOfFile;

                        this.RaiseAutomationActionLog(4, 4, Resources.Logger_SuccessfullySavedDataFileLocallyToImportFolder, null);
                    }
                }
            }

            // A lock value of 0 is raised to listeners only when the run stopped on a failure.
            if (exitDueFileDownloadFailure)
            {
                this.RaiseLoggerFileLockEvent(0);
            }

            // Cleared after the run so LastSuccessfulPIN reflects only a run in progress.
            _lastSuccessfulPin = null;

            //  Get current data from logger
            PackageStatus packageStatus = await Task.Run(() => Gppi.GetPackageStatus()).ConfigureAwait(false);

            // Go See if there are other packages to delete from the logger due to no deletion o the logger
            this.ClearPackagesFromLogger();

            // always do updates to get file packages, unless we are in memory and dont' want to update
            // and not something weird happened like exit
            // probably not really needed now, but taking a safe approach here.
            if (packageStatus != null && !exitDueFileDownloadFailure)
            {
                // Go & Tell the Package that its 'full'...
                packageStatus.IsFull = true;
                this.UpdateFilesWaitingToBeSent(packageStatus, rawFileSearch);
            }

            if (downloadMode == DownloadPackageFileMode.ToMemory)
            {
                result.FileData = srcByteQueue;
            }

            // FileSize counts every downloaded byte, including invalid packages. FileSizeReduction
            // counts only packages saved and marked sent.
            result.FileSize = logFileSize;
            result.FileSizeReduction = sizeReduction;
            result.ErrorOccurred = exitDueFileDownloadFailure;

            return result;
        }
#endif

        /// <summary>
        /// Ensures the raw data folder is set
        /// </summary>
        /// <param name="messageLogger">Message logger</param>
        private void EnsureRawDataIsDownloaded(IMessageLogger messageLogger)
        {
            // Download to default download folder - ensure it exists...
            var targetPath = this._userSettingsWrapper.RawDataPath + @"\";
            // Every failure is logged with the target path and then rethrown, so the download run
            // is aborted by the caller.
            try
            {
                this._directoryProxy.CreateDirectory(targetPath);
            }
            catch (UnauthorizedAccessException)
            {
                messageLogger.LogActionMessage(Resources.Logger_EnsureRawDataDirectoryIsDownloadedUnauthorized + targetPath);
                throw;
            }
            catch (ArgumentException)
            {
                messageLogger.LogActionMessage(Resources.Logger_EnsureRawDataDirectoryIsDownloadedArgument + targetPath);
                throw;
            }
            catch (Exception)
            {
                messageLogger.LogActionMessage(Resources.Logger_EnsureRawDataDirectoryIsDownloadedGeneric + targetPath);
                throw;
            }
        }

        /// <summary>
        /// Retrieves the IPack call schedule
        /// </summary>
        /// <returns>The call schedule.</returns>
        public virtual async Task<CallSchedule> QueryCallScheduleAsync()
        {
            CallSchedule result = null;
            if (IsConnected)
            {
                result = await Task.Run(() => Gppi.GetCallSchedule()).ConfigureAwait(false);
                CachedData.SetCachedItem(CachedDeviceData.ItemType.CallSchedule, result);
            }
            return result;
        }

        public virtual async Task<SmtpDescriptor> QuerySmtpDescriptorsAsync()
        {
            SmtpDescriptor result = null;
            if (IsConnected)
            {
                result = await Task.Run(() => Gppi.GetSmtpDescriptor()).ConfigureAwait(false);
                CachedData.SetCachedItem(CachedDeviceData.ItemType.SmtpDescriptors, result);
            }
            return result;
        }

        public virtual async Task<RcpDescriptor> QueryRcpDescriptorAsync()
        {
            return await CheckForRcpDescriptorsAsync().ConfigureAwait(false);
        }
        public virtual async Task<PackageRangeSummary> QueryPackageRangeAsync(DateTime @from, DateTime to)
        {
            PackageRangeSummary result = null;
            if (IsConnected)
            {
                result = await Task.Run(() => Gppi.GetPackageRangeSummary(from, to)).ConfigureAwait(false);
            }
            return result;
        }

        #endregion
    }
}
