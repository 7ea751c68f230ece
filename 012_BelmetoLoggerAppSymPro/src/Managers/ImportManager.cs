using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Properties;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Package.Import.SymPro;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using Belmeto.SymProCommon.Structures;
using Belmeto.SymProCommon;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using ErrorEventArgs = Belmeto.SymProCommon.Structures.ErrorEventArgs;
using SensorHistory = Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory;
using DailySVLogger = Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    /// <summary>
    /// Manages the importing of data files to the currently loaded symphonie sites.
    /// </summary>
    public class ImportManager
    {
        /// <summary>
        /// Delegate used to process an import action message.
        /// </summary>
        public event EventHandler<TextEventArgs> LogAction;

        /// <summary>
        /// Delegate used to process an error message.
        /// </summary>
        public event EventHandler<ErrorEventArgs> LogError;

        /// <summary>
        /// Delegate used to request the encryption token to use to import this file.
        /// </summary>
        public event EventHandler<EncryptionTokenPromptEventArgs> EncryptionTokenPrompt;

        /// <summary>
        /// Delegate used to display a message to the user.
        /// </summary>
        public event EventHandler<MessagePromptEventArgs> MessagePrompt;

        /// <summary>
        /// Delegate used to request that the user select a site from amongst multiple identified sites to import this file to.
        /// </summary>
        public event EventHandler<AmbiguousSitePromptEventArgs> AmbiguousSitePrompt;

        /// <summary>
        /// Delegate used to ask the user whether to accept a sensor change.
        /// </summary>
        public event EventHandler<SensorChangePromptEventArgs> SensorChangePrompt;

        /// <summary>
        /// Delegate used to report import analytics.
        /// </summary>
        public event EventHandler<AnalyticsEventArgs> Analytics;

        /// <summary>
        /// Delegate used to notify the caller that the import process has requested data store creation
        /// </summary>
        public event EventHandler<EventArgs> CreatingNewSite;

        /// <summary>
        /// Delegate used to notify the caller that the import process has requested data store creation and it has succeeded
        /// </summary>
        public event EventHandler<EventArgs> NewSiteCreationSucceeded;

        /// <summary>
        /// Delegate used to notify the caller that the import process has requested data store creation but it has failed
        /// </summary>
        public event EventHandler<EventArgs> NewSiteCreationFailed;

        /// <summary>
        /// Communications layer for writing log data
        /// </summary>
        private readonly IMessageLogger messageLogger;

        /// <summary>
        /// Used to determine when the user has stopped new site creation by way of the MessagePromptEventArgs
        /// </summary>
        private bool newSiteCreationStopPressed;

        /// <summary>
        /// Used to include or exclude outdated site files
        /// </summary>
        private bool includeOutdatedSiteFiles;

        /// <summary>
        /// The SN the outdated site belongs to.
        /// </summary>
        private uint outdatedSiteNumber;

        /// <summary>
        /// Responsible for keeping track of the loaded Symphonie sites
        /// </summary>
        private readonly ISymPROSiteManager siteManager;

        /// <summary>
        /// Controls access to read <see cref="UserSettings"/>.
        /// </summary>
        private IUserSettingsWrapper userSettingsWrapper;

        /// <summary>
        /// Reads the content of a file that may or may not be encrypted.
        /// </summary>
        private IRawFileReader rawFileReader;

        /// <summary>
        /// Gets or sets a value indicating whether outdated SymPRO site files should be included.
        /// An outdated site file is one whose SiteNumber is already accounted for by an existing site
        /// but whose Source is not accounted for by any of that site's certificates.
        /// </summary>
        public bool IncludeOutdatedSiteFiles
        {
            get { return includeOutdatedSiteFiles; }
            set { includeOutdatedSiteFiles = value; }
        }

        /// <summary>
        /// Gets or sets the site number
        /// </summary>
        public uint SiteNumber
        {
            get { return outdatedSiteNumber; }
            set { outdatedSiteNumber = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportManager"/> class.
        /// </summary>
        /// <param name="siteManager">Data connection layer for sites database</param>
        /// <param name="logger">Delegate used to process an import action.</param>
        public ImportManager(ISymPROSiteManager siteManager, IMessageLogger logger)
        {
            this.siteManager = siteManager;
            this.messageLogger = logger;
            // Outdated site files are off by default. Callers must opt in before Import.
            this.IncludeOutdatedSiteFiles = false;
        }

        /// <summary>
        /// Imports a data file to the currently loaded sites.
        /// </summary>
        /// <param name="path">File path for the data file.</param>
        /// <param name="databaseExtension">The string used to replace the SymPRO database file extension with.</param>
        /// <param name="databaseSearch">The string used to locate the SymPRO database file extension.</param>
        /// <param name="suppressImportedLogMessage">Determines if the file imported message should be displayed.</param>
        /// <param name="skipPromptForDatabaseCreation">If true and no database is found for the file being imported, no create new database dialog to the user</param>
        /// <param name="isDataStoreCreated">Returns true if a new database will be created for the file being imported</param>
        /// <returns>True if successfully imported.</returns>
        public ImportResult Import(string path, bool suppressImportedLogMessage, string databaseSearch, string databaseExtension, out bool isDataStoreCreated, bool skipPromptForDatabaseCreation = false)
        {
            var result = ImportResult.Invalid;
            isDataStoreCreated = false;
            string liveUpdateDBPath = null;
            var rawFile = new FileInfo(path);
            // Reset so a failed or skipped import does not report the site number from the
            // previous file.
            this.SiteNumber = 0;

            try
            {
                // Read the file as a package and/or header.
                IFileReadResult readResult;
                byte[] encryptionTokenAsBytes;
                result = ReadFile(path, out readResult, out encryptionTokenAsBytes);

                // Break early on a partial result as the file will be read again when the whole thing comes in in a later file.
                if (result == ImportResult.Partial)
                {
                    return result;
                }

                // Ignore the files lacking Daily SVLogger data
                if (readResult.RootPackage != null && !readResult.RootPackage.DataPoints.OfType<DailySVLogger>().Any())
                {
                    this.LogErrorMessage(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", false), rawFile.Name));
                    this.messageLogger.LogError(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", true), rawFile.Name));
                    return ImportResult.Invalid;
                }

                // If we succeeded in reading the file, do the actual import.
                if (result == ImportResult.Success)
                {
                    bool fileLockReadOnly;
                    // The First call relies on the check above: a successful read always holds at
                    // least one DailySVLogger data point.
                    var dataStore = DetermineImportAndCreateDataStoreIfNeeded(readResult.Header, ref isDataStoreCreated, ref liveUpdateDBPath, (DailySVLogger)readResult.RootPackage.DataPoints.First(w => w.DataPointType == Belmeto.Logger.Parser.SymphoniePro.DataPoint.DATAPOINTTYPES.DailySVLogger), databaseSearch, databaseExtension, skipPromptForDatabaseCreation);
                    if (dataStore != null)
                    {
                        // SiteNumber is reset to 0 at the start of every call and set only once a
                        // data store is found. A caller can tell from it whether the file reached
                        // a site.
                        SiteNumber = readResult.Header.SiteNumber;

                        // Packages time-stamped before this cutoff are reported as an invalid
                        // logger date and rejected. Because the result is not Success, a data
                        // store just created for the file is deleted below.
                        if (readResult.RootPackage.TimeStamp < new DateTime(2013, 1, 1))
                        {
                            LogEvent(new ImportErrorEventArgs(ImportErrorType.ImportPackageInvalidDateMessage, readResult.RootPackage.TimeStamp.ToString("d", CultureInfo.CurrentCulture), rawFile.Name));

                            // Invalid logger date, most likely an invalid file
                            return ImportResult.Invalid;
                        }

                        result = ImportReadResult(readResult, dataStore, isDataStoreCreated, encryptionTokenAsBytes, rawFile.Name, (int)rawFile.Length, out fileLockReadOnly);
                        this.LogActionMessage(string.Format(Resources.NewFileIs, fileLockReadOnly ? App.GetUIString("strViewed", false) : App.GetUIString("strImported", false), rawFile.Name));

                        if (fileLockReadOnly)
                        {
                            this.messageLogger.LogActionMessage(string.Format(Resources.NewFileIs, Resources.LockedReadOnly, rawFile.Name));
                        }
                        else if (!suppressImportedLogMessage && result == ImportResult.Success)
                        {
                            this.messageLogger.LogActionMessage(string.Format(Resources.NewFileIs, "strImported", rawFile.Name));
                        }
                    }
                    else if (newSiteCreationStopPressed)
                    {
                        // NewSiteCreationStopPressed from prompt!
                        result = ImportResult.Cancelled;
                    }
                    else
                    {
                        result = ImportResult.Skipped;
                        this.LogActionMessage(string.Format(App.GetUIString("strFileXSkippedNoMatch", false), rawFile.Name));
                        this.messageLogger.LogActionMessage(string.Format(Resources.NewFileSkippedNoSiteMatch, rawFile.Name));
                    }
                }
            }
            catch (Exception error)
            {
                result = ImportResult.Invalid;
                LogErrorMessage(string.Format(App.GetUIString("strErrorImportingXError", false), rawFile.Name), error);
                this.messageLogger.LogError(string.Format(Resources.ErrorImportingFileXError, rawFile.Name, error));
            }

            // If we didn't succeed and made a database, it must go.  
            try
            {
                if (result != ImportResult.Success)
                {
                    var dsStorage = new DataStoreStorage();

                    if (isDataStoreCreated && !string.IsNullOrEmpty(liveUpdateDBPath))
                    {
                        if (dsStorage.Exists(liveUpdateDBPath))
                        {
                            dsStorage.Delete(liveUpdateDBPath);
                        }

                        // The flag is cleared even when the file was already gone, so the caller
                        // never sees a store that no longer exists reported as created.
                        isDataStoreCreated = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed delete makes the import Invalid even if the import itself had reached a
                // later step.
                result = ImportResult.Invalid;
                LogErrorMessage(string.Format(App.GetUIString("strErrorDeletingXError", false), liveUpdateDBPath), ex);
                this.messageLogger.LogError(string.Format(Resources.DatabaseDeleteFailedXError, liveUpdateDBPath, ex));
            }

            return result;
        }

        /// <summary>
        /// Reads a file and returns the results.
        /// </summary>
        /// <param name="path">The path to the file to read.</param>
        /// <param name="readResult">An instance of <see cref="IFileReadResult"/> with the result of reading the file.</param>
        /// <param name="encryptionTokenAsBytes">Returns the encryption token encoded as bytes.</param>
        /// <returns>The result of reading the file as <see cref="ImportResult"/>.</returns>
        internal ImportResult ReadFile(string path, out IFileReadResult readResult, out byte[] encryptionTokenAsBytes)
        {
            var importResult = ImportResult.Invalid;
            encryptionTokenAsBytes = null;
            // The first read passes no key. An encrypted file comes back with only a header and is
            // read again in ImportEncrypted once a key is known.
            readResult = ReadPackage(path, null);
            if (readResult.RawBytes != null)
            {
                LogAnalyticsEvent(Resources.FileSize, readResult.RawBytes.Length);
            }

            if (readResult.RootPackage != null)
            {
                importResult = ImportResult.Success;
            }
            else if (readResult.Header == null || !readResult.Header.CrcPassed)
            {
                this.LogErrorMessage(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", false), Path.GetFileName(path)));
                this.messageLogger.LogError(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", true), Path.GetFileName(path)));
            }
            else if (readResult.Header.Format == FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM)
            {
                importResult = ImportEncrypted(path, ref readResult, ref encryptionTokenAsBytes);
            }
            else
            {
                // Something went wrong.  Likely an invalid file.  Apply various checks and issue custom message when appropriate.
                // If ByteMismatchError is true, then we cannot get all the packages as yet.  Rename the file and try again on another import attempt
                // (by user or on next scan).  Otherwise, move along.
                if (readResult.ByteMismatchError)
                {
                    if (!System.IO.File.Exists(path + Resources.PreviousAttemptFailedFileExtension))
                    {
                        System.IO.File.Move(path, path + Resources.PreviousAttemptFailedFileExtension);
                    }

                    // This return skips the revision, sensor configuration and range checks below.
                    // Import returns Partial at once without touching any data store.
                    return ImportResult.Partial;
                }

                // Unknown type of invalid file.  Just punt
                this.LogErrorMessage(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", false), Path.GetFileName(path)));
                this.messageLogger.LogError(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", true), Path.GetFileName(path)));
            }

            // These checks run after every branch above, so they can turn an earlier Success into
            // Invalid. Files with a root package spec above 5 or a header struct revision above 2
            // are always rejected.
            if (readResult.RootPackageSpec > 5 ||
                (readResult.Header != null && readResult.Header.StructRevision > 2))
            {
                importResult = ImportResult.Invalid;
                this.LogErrorMessage(string.Format(App.GetUIString("strFileXNotValidSymphProData", false), Path.GetFileName(path)));
                this.messageLogger.LogError(Resources.FileXNotValidSymphProData + Path.GetFileName(path) + Resources.IsRevisedToNewuerSoftwareVersionError + readResult.RootPackageSpec + Resources.ReturningImportResultInvalid);
            }

            // If the settings file is missing then we cannot correctly determine sensor details such as ThermistorA.
            var sensorConfigurationFactory = new SensorConfigurationFactory();
            sensorConfigurationFactory.LoadConfigurations(string.Empty, UserSettings.SensorConfigurationsPath.Value);
            // A file read without its package (no key, or the prompt cancelled) has no channels to check.
            var missingSensorConfiguration = readResult.RootPackage == null ? null : sensorConfigurationFactory.CheckForSensorConfigurations(readResult, false);
            if (!string.IsNullOrEmpty(missingSensorConfiguration))
            {
                importResult = ImportResult.Invalid;
                this.LogErrorMessage(App.GetUIString("strConfigurationMissing", false) + SymProCommon.Constants.Space + App.GetUIString("strChnFileXMap", false) + Resources.CommaSeparator + missingSensorConfiguration);
                this.messageLogger.LogError(App.GetUIString("strConfigurationMissing", true) + SymProCommon.Constants.Space + App.GetUIString("strChnFileXMap", true) + Resources.CommaSeparator + missingSensorConfiguration);
            }

            // Missing sensor history or out-of-range data points reject the file even when it
            // decrypted correctly. The reader's error list goes to the log only.
            if (readResult.MissingSensorHistory || readResult.DataPointsOutOfRange)
            {
                importResult = ImportResult.Invalid;
                this.LogErrorMessage(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", false), Path.GetFileName(path)));
                this.messageLogger.LogError(string.Format(App.GetUIString("strFileXInvalidLogFileFormat", true), Path.GetFileName(path)));
                this.messageLogger.LogError(string.Join(Environment.NewLine, readResult.Errors));
            }

            return importResult;
        }

        /// <summary>
        /// Reads the content of a data file, optionally decrypting it.
        /// </summary>
        /// <param name="path">File path for the data file.</param>
        /// <param name="keyWords">The encryption key words, or null if the file is not to be decrypted.</param>
        /// <returns>The result of reading the file.</returns>
        internal virtual IFileReadResult ReadPackage(string path, uint[] keyWords)
        {
            bool roundDataPoints = GetUserSettingsWrapper().RoundDataPointsOnImport;
            return GetRawFileReader().ReadFile(path, roundDataPoints, true, keyWords);
        }

        /// <summary>
        /// Gets the wrapper used to read the user settings, creating it if needed.
        /// </summary>
        /// <returns>The user settings wrapper.</returns>
        internal IUserSettingsWrapper GetUserSettingsWrapper()
        {
            // Created on first use unless a wrapper was set through SetUserSettingsWrapper, so a
            // replacement must be set before the first read.
            return userSettingsWrapper ?? (userSettingsWrapper = new UserSettingsWrapper());
        }

        /// <summary>
        /// Sets the wrapper used to read the user settings.
        /// </summary>
        /// <param name="wrapper">The user settings wrapper.</param>
        internal void SetUserSettingsWrapper(IUserSettingsWrapper wrapper)
        {
            userSettingsWrapper = wrapper;
        }

        /// <summary>
        /// Gets the reader used to read the data files, creating it if needed.
        /// </summary>
        /// <returns>The raw file reader.</returns>
        internal IRawFileReader GetRawFileReader()
        {
            // Created on first use unless a reader was set through SetRawFileReader, so a
            // replacement must be set before the first read.
            return rawFileReader ?? (rawFileReader = new RawFileReader());
        }

        /// <summary>
        /// Sets the reader used to read the data files.
        /// </summary>
        /// <param name="reader">The raw file reader.</param>
        internal void SetRawFileReader(IRawFileReader reader)
        {
            rawFileReader = reader;
        }

        /// <summary>
        /// Gets the data from the given file based on the encryption key input by the user
        /// </summary>
        /// <param name="path">File path for the data file.</param>
        /// <param name="result">File read results</param>
        /// <param name="encryptionTokenAsBytes">The box and serial encryption key as bytes</param>
        /// <returns>The result of importing the data</returns>
        private ImportResult ImportEncrypted(string path, ref IFileReadResult result, ref byte[] encryptionTokenAsBytes)
        {
            EncryptionTokenPromptEventArgs promptEventArgs;
            ImportResult importResult = ImportResult.Invalid;
            var existingSites = siteManager.GetSitesBySiteNumber(result.Header.SiteNumber).Count(s => SafePath.FileExists(s.DataStore.Path));
            var attemptedToUseStoredKey = false;

            // Does a site that the file is for already exist?
            if (existingSites == 1)
            {
                var existingSite = siteManager.GetSitesBySiteNumber(result.Header.SiteNumber).FirstOrDefault(s => SafePath.FileExists(s.DataStore.Path));
                if (existingSite != null)
                {
                    // If there's a saved encryption key for that SiteID, try that first.
                    byte[] storedEncryptionKeyAsBytes = existingSite.DataStore.GetSiteProperty().EncryptionKey;
                    if (storedEncryptionKeyAsBytes != null)
                    {
                        try
                        {
                            // The stored key goes through App.BinaryToBytes before conversion,
                            // while a prompted key is converted directly from its token. Both
                            // paths end in the same KeyBytesToKeyWords call.
                            result = ReadPackage(path, Conversion.KeyBytesToKeyWords(App.BinaryToBytes(storedEncryptionKeyAsBytes)));
                            if (result.CorrectKey)
                            {
                                importResult = ImportResult.Success;
                            }
                            else
                            {
                                attemptedToUseStoredKey = true;
                                LogErrorMessage(string.Format(App.GetUIString("strXEncryptionKeyFailedImportY", false), Path.GetFileName(existingSite.DataStore.Path), path));
                                messageLogger.LogError(string.Format(Resources.ExistingSiteXEncrptionKeyFailedToImportFileY, Path.GetFileName(existingSite.DataStore.Path), path));
                            }
                        }
                        catch (Exception eX)
                        {
                            attemptedToUseStoredKey = true;
                            LogErrorMessage(string.Format(App.GetUIString("strXEncryptionKeyFailedImportY", false), Path.GetFileName(existingSite.DataStore.Path), path), eX);
                            messageLogger.LogError(string.Format(Resources.ExistingSiteXEncrptionKeyErrorImportingFileY, Path.GetFileName(existingSite.DataStore.Path), path, eX));
                        }
                    }
                    else
                    {
                        LogErrorMessage(string.Format(App.GetUIString("strXSiteNoEncryptDataStoreForKeyImportY", false), Path.GetFileName(existingSite.DataStore.Path), path));
                        messageLogger.LogError(string.Format(Resources.ExistingSitesDataStoreXHasNoEncryptedDataStoreInformationForImportYToUse, Path.GetFileName(existingSite.DataStore.Path), path));
                    }
                }
            }
            else if (existingSites > 1)
            {
                // This should never happen since in-memory DB's now get the new data too.
                LogErrorMessage(string.Format(App.GetUIString("strMultipleSitesForSiteNumber", false), result.Header.SiteNumber, path));
                messageLogger.LogError(string.Format(Resources.MultipleSitesForSiteNumberXFileYError, result.Header.SiteNumber, path));
            }

            // Keeps prompting until a key decrypts the file or the user skips or cancels. A wrong
            // key shows a message and loops back to the prompt. With no subscriber the prompt is
            // treated as Skip, so the loop always ends.
            while (!result.CorrectKey)
            {
                // Prompt the user for the encryption method and token to use.
                // Also allow the user to skip this file or cancel the import altogether.
                promptEventArgs = new EncryptionTokenPromptEventArgs(Path.GetFileName(path), result.Header.TimeStamp, result.Header.SiteNumber, attemptedToUseStoredKey);
                // The stored-key failure flag is shown on the first prompt only. Later prompts
                // follow a key the user typed in, not the stored one.
                attemptedToUseStoredKey = false;
                if (EncryptionTokenPrompt != null)
                {
                    EncryptionTokenPrompt(this, promptEventArgs);
                }
                else
                {
                    // Skip is forced here because the args default to Cancel. Without a
                    // subscriber, that default would stop the whole batch instead of just this
                    // file.
                    promptEventArgs.Result = EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Skip;
                }

                if (promptEventArgs.Result == EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Continue)
                {
                    byte[] keyBytes = promptEventArgs.Method == EncryptionMethod.Passphrase ? Conversion.PassphraseToKeyBytes(promptEventArgs.Token) : Conversion.HexToBytes(promptEventArgs.Token);
                    result = ReadPackage(path, Conversion.KeyBytesToKeyWords(keyBytes));
                    if (result.CorrectKey)
                    {
                        importResult = ImportResult.Success;
                        // The key bytes are derived again from the token. They are handed back
                        // only after a correct read, so ImportReadResult saves only a key that is
                        // known to work.
                        encryptionTokenAsBytes = promptEventArgs.Method == EncryptionMethod.Passphrase ? Conversion.PassphraseToKeyBytes(promptEventArgs.Token) : Conversion.HexToBytes(promptEventArgs.Token);
                    }
                    else
                    {
                        ShowMessage(string.Format(Resources.IncorrectEncryptionTokenX, promptEventArgs.Method == EncryptionMethod.Passphrase ? Resources.Passphrase : Resources.EncryptionKey));
                    }
                }
                else if (promptEventArgs.Result == EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Skip)
                {
                    importResult = ImportResult.Skipped;
                    ShowMessage(string.Format(Resources.FileXSkippedByUser, path));
                    break;
                }
                else if (promptEventArgs.Result == EncryptionTokenPromptEventArgs.EncryptionTokenPromptResult.Cancel)
                {
                    importResult = ImportResult.Cancelled;
                    break;
                }
            }

            return importResult;
        }

        /// <summary>
        /// Get or create the data store as appropriate
        /// </summary>
        /// <param name="header">File header</param>
        /// <param name="dataStoreCreated">At the end of this method, this parameter denotes whether the datastore is pre-existing or newly created (returns true)</param>
        /// <param name="dataStorePath">If <paramref name="dataStoreCreated"/> is <c>True</c>, the file path to the newly created <c>IDataStore</c>. Otherwise NULL.</param>
        /// <param name="dsDEvent">DailySiteDescription struct</param>
        /// <param name="skipPromptForDatabaseCreation">If true and no database is found for the file being imported, no create new database dialog to the user</param>
        /// <param name="stationSearch">The station string to search for.</param>
        /// <param name="stationReplace">The string to replace stationSearch with.</param>
        /// <returns>ISymPROSite containing information about the import file's site</returns>
        private IDataStore DetermineImportAndCreateDataStoreIfNeeded(IFileHeader header, ref bool dataStoreCreated, ref string dataStorePath, DailySVLogger dsDEvent, string stationSearch, string stationReplace, bool skipPromptForDatabaseCreation)
        {
            var modelNumber = header.ComponentType;
            var rawSerialNumber = Utilities.RemoveModelFromSerialNumber(header.Source, modelNumber);
            IDataStore dataStore = null;
            dataStoreCreated = false;
            dataStorePath = null;

            // Once the user has stopped new site creation, this returns null without looking at
            // any sites. Import then reports Cancelled.
            if (!newSiteCreationStopPressed)
            {
                // Only sites whose database file still exists on disk count as matches, the same
                // filter ImportEncrypted uses.
                var existingSites = this.siteManager.GetSitesBySiteNumber(header.SiteNumber).Where(w => SafePath.FileExists(w.DataStore.Path)).ToList();
                int existingSitesCount = existingSites.Count;

                // Look for outdated site files if no match was found among the existing sites
                if (existingSitesCount == 0 && IncludeOutdatedSiteFiles)
                {
                    // Item1 of the database version check lists the site files of an older version.
                    var outdatedSiteFiles = AsyncHelpers.RunSync(() => this.siteManager.CheckDatabaseVersionsAsync(stationSearch, stationReplace)).Item1.Where(file => file.Contains(header.SiteNumber.ToString()) && file.EndsWith(stationSearch, StringComparison.OrdinalIgnoreCase));
                    IList<string> outdatedFiles = outdatedSiteFiles as IList<string> ?? outdatedSiteFiles.ToList();
                    if (outdatedFiles.Count == 1)
                    {
                        // Only one site matched, ask to see if that's who the file is for
                        BusinessLayer.Context.RaiseDatabaseUpgradeRequested(outdatedFiles.ToList());
                        // The matching count is raised here, but existingSites is not refilled.
                        // When it is empty, the loop below finds nothing and the prompt lists no
                        // sites.
                        existingSitesCount = 1;
                    }
                    else if (outdatedFiles.Count > 1)
                    {
                        // More than one site matched, go set for the prompt that will list them for the user to pick from.
                        existingSitesCount = outdatedFiles.Count;
                    }
                }

                if (existingSitesCount == 0)
                {
                    MessageBoxResult mbResult = MessageBoxResult.OK;
                    // With the prompt skipped, mbResult stays OK, so a new site is created without
                    // asking.
                    if (skipPromptForDatabaseCreation == false)
                    {
                        mbResult = this.ShowMessageBox(string.Format(App.GetUIString("strStartingNewSite", false), header.SiteNumber), App.GetUIString("strCreateNewSiteCaption", false), MessageBoxButton.OKCancel);
                    }

                    if (MessageBoxResult.OK == mbResult)
                    {
                        dataStore = CreateStore(header.SiteNumber, rawSerialNumber, ref dataStoreCreated, dsDEvent, stationReplace);
                    }
                    else
                    {
                        this.LogActionMessage(Resources.SiteCreationStopPressed);
                        this.LogActionMessage(App.GetUIString("strFileSkippedNoMatch", false));
                        this.messageLogger.LogActionMessage(Resources.SiteCreationStopPressed);
                        this.messageLogger.LogActionMessage(Resources.FileSkippedNoMatch);
                        newSiteCreationStopPressed = true;
                    }
                }
                else
                {
                    // Existing sites.  Does one match both site and serial number?
                    foreach (var existingSite in existingSites)
                    {
                        if (existingSite.DataStore.GetSerialNumberHistories().Any(w => w.SerialNumber == rawSerialNumber))
                        {
                            dataStore = existingSite.DataStore;
                            break;
                        }
                    }

                    if (dataStore == null)
                    {
                        // Site matches, prompt user for incorrect V! response.
                        var ambiguousSerialNumber = Utilities.LoggerModelPrefix(modelNumber) + rawSerialNumber.ToString("D4", CultureInfo.InvariantCulture);
                        // Without a prompt subscriber the choice cannot be made, so the file gets
                        // no data store. It is reported as skipped, and the stop flag stays unset.
                        if (AmbiguousSitePrompt == null)
                        {
                            messageLogger.LogError(string.Format(Resources.AmbiguousSerialNumberXForSiteYNoSubscriber, ambiguousSerialNumber, header.SiteNumber));
                            return null;
                        }

                        ISymPROSite result = null;
                        // AskForExistingSite returns true on cancel. Cancelling stops site
                        // creation for the rest of the batch, just as declining a new site does.
                        if (this.AskForExistingSite(existingSites, App.GetUIStringFormatted("strAmbiguousSerialNumberSiteIncorrectVElementPrompt", false, header.SiteNumber.ToString("D2", CultureInfo.CurrentCulture), ambiguousSerialNumber, Resources.SerialNumberVariablePrompt, Resources.SerialNumberConstantPrompt, Resources.SerialNumberElementPrompt), out result))
                        {
                            this.LogActionMessage(Resources.SiteCreationStopPressed);
                            this.LogActionMessage(App.GetUIString("strFileSkippedNoMatch", false));
                            this.messageLogger.LogActionMessage(Resources.SiteCreationStopPressed);
                            this.messageLogger.LogActionMessage(Resources.FileSkippedNoMatch);

                            newSiteCreationStopPressed = true;
                        }
                        else if (result != null)
                        {
                            dataStore = result.DataStore;
                            dataStore.Add(new SerialNumberHistory { TimeStamp = DateTime.Now, SerialNumber = (int)rawSerialNumber });
                            this.messageLogger.LogInfoMessage(ambiguousSerialNumber + Resources.AddingImportedSerialNumberForSiteMatch + dataStore.Path + Resources.AddingImportedSerialNumberForSiteMatch2);
                        }
                        else
                        {
                            dataStore = CreateStore(header.SiteNumber, rawSerialNumber, ref dataStoreCreated, dsDEvent, stationReplace);
                        }
                    }
                }
            }

            return dataStore;
        }

        /// <summary>
        /// Create a data store.
        /// </summary>
        /// <param name="siteNumber">The site number.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="dataStoreCreated">Set to True if the data store was created.</param>
        /// <param name="dEvent">DailySVLogger which contains the site description</param>
        /// <param name="stationReplace">The string used to replace the station search string.</param>
        /// <returns>The created data store.</returns>
        private IDataStore CreateStore(uint siteNumber, uint serialNumber, ref bool dataStoreCreated, DailySVLogger dEvent, string stationReplace)
        {
            IDataStore dataStore = null;
            // Raised before any work, so listeners see CreatingNewSite even when creation then
            // fails. Every path below raises exactly one of Succeeded or Failed.
            this.OnCreatingNewSite();

            var dataStorePath = this.GetUserSettingsWrapper().FormatDBPath((int)siteNumber, stationReplace);

            try
            {
                var dsStorage = new DataStoreStorage();
                // dataStoreCreated is set from Create's result before the site is loaded. If
                // loading then throws, Import still sees true and deletes the new file.
                dataStoreCreated = dsStorage.Create(dataStorePath, new DescriptorDTO(new Belmeto.Logger.Communication.SymphoniePro.Payloads.SiteDescriptors(dEvent.SiteDesc.ToBytes())), DataStoreUtilities.CURRENT_DATABASE_SPEC);

                if (dataStoreCreated)
                {
                    LogAnalyticsEvent(Resources.DoingCreateNewSite, null);
                    LogActionMessage(string.Format(App.GetUIString("strCreatingNewSite", false), Path.GetFileName(dataStorePath)));
                    messageLogger.LogActionMessage(string.Format(Resources.CreatingNewSiteXMeaning, Path.GetFileName(dataStorePath)));

                    var inMemoryDBPath = dataStorePath;
                    // The new database is loaded into the site manager first, so later lookups by
                    // site number find it. Its first serial number history entry ties it to this
                    // logger.
                    dataStore = AsyncHelpers.RunSync(() => this.siteManager.AddDataStoreAsync(inMemoryDBPath)).DataStore;
                    dataStore.Add(new SerialNumberHistory { TimeStamp = DateTime.Now, SerialNumber = (int)serialNumber });

                    this.OnNewSiteCreationSucceeded();
                }
                else
                {
                    LogErrorMessage(string.Format(App.GetUIString("strSymPRODBCreationFailed", false), siteNumber));
                    messageLogger.LogError(string.Format(Resources.NewSymPRODatabaseCreationFailed, siteNumber));
                    this.OnNewSiteCreationFailed();
                }
            }
            catch (SystemException sx)
            {
                LogErrorMessage(sx.Message);
                messageLogger.LogError(sx.Message);

                this.OnNewSiteCreationFailed();
            }
            catch (Exception ex)
            {
                LogErrorMessage(string.Format(App.GetUIString("strDBExistsForSiteNumberXError", false), dataStorePath, siteNumber), ex);
                messageLogger.LogError(string.Format(Resources.DBForSiteXAndSerialNumberYExistsNotLoadedNotImpored, dataStorePath, siteNumber, ex));

                this.OnNewSiteCreationFailed();
            }

            return dataStore;
        }

        /// <summary>
        /// Prepares and performs the importing of the data read from the file.
        /// </summary>
        /// <param name="readFile">Files read properties</param>
        /// <param name="dataStore">The data store where the data will be imported.</param>
        /// <param name="newDatabaseCreated">Boolean flag used to indicate that a new data store was created.</param>
        /// <param name="encryptionTokenAsBytes">The encryption to use to import encrypted packages.</param>
        /// <param name="file">file being imported</param>
        /// <param name="length">length of the file</param>
        /// <param name="viewedOnly">viewedOnly retuns whether the file will only be locked for read</param>
        /// <returns>True if the data were successfully imported.</returns>
        private ImportResult ImportReadResult(IFileReadResult readFile, IDataStore dataStore, bool newDatabaseCreated, byte[] encryptionTokenAsBytes, string file, int length, out bool viewedOnly)
        {
            var result = ImportResult.Invalid;
            List<byte> skippedHistories = new List<byte>();
            List<byte> includedHistories = new List<byte>();

            var import = new Import();
            import.ImportError += this.Import_ImportError;

            // A package whose sequence number and source are already stored makes this a view
            // only. Sensor changes are offered to the user, and the package data is not imported
            // again.
            viewedOnly = dataStore.GetPackage((int)readFile.RootPackage.Header.SequenceNumber, (Int32)readFile.RootPackage.Header.Source) != null;
            var sensorHistories = import.CheckSensorHistory(dataStore, readFile.RootPackage);
            if (sensorHistories.Any())
            {
                // A new database takes every sensor change automatically. Only the wording of the
                // message differs here.
                if (newDatabaseCreated == true)
                {
                    this.LogActionMessage(string.Format(App.GetUIString("strXSensorChangesForYReadyAutoAccept", false), Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                    this.messageLogger.LogActionMessage(string.Format(Resources.XSensorChangesForYReadyAutoAccept, Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                }
                else
                {
                    this.LogActionMessage(string.Format(App.GetUIString("strFileXSensorChangesForYPrompting", false), sensorHistories.Count, Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                    this.messageLogger.LogActionMessage(string.Format(Resources.XSensorChangesForYPrompting, sensorHistories.Count, Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                }

                this.LogAnalyticsEvent(Resources.PromptedForSensorChange, null);
            }

            if (viewedOnly)
            {
                // Without a SensorChangePrompt subscriber, no change is applied or listed as
                // skipped, yet the result is still Success.
                foreach (var sensorChange in sensorHistories)
                {
                    // The time shown to the user is the change time shifted by the site's
                    // timezone, given in hours. Worked example: 10:00 with timezone -5 displays as
                    // 05:00.
                    SensorChangePromptEventArgs sensorChangePromptEventArgs = new SensorChangePromptEventArgs(sensorChange.OldHistory, sensorChange.NewHistory, Path.GetFileName(((IDataStoreFoundation)dataStore).Path), sensorChange.NewHistory.TimeStamp.AddHours((double)dataStore.GetSiteProperty().Timezone).ToString("G", CultureInfo.CurrentCulture));

                    // Let the user know that the file being viewed read only has sensor files which will need to be updated
                    // when importing into the datastore.
                    if (this.SensorChangePrompt != null)
                    {
                        this.SensorChangePrompt(this, sensorChangePromptEventArgs);

                        if (sensorChangePromptEventArgs.IsAccepted)
                        {
                            includedHistories.Add(sensorChange.NewHistory.Channel);

                            // An accepted change at the same timestamp as the current entry
                            // updates that entry in place. Otherwise it is added as a new history
                            // row.
                            if (sensorChangePromptEventArgs.CurrentEntry != null && sensorChangePromptEventArgs.CurrentEntry.TimeStamp == sensorChangePromptEventArgs.NewEntry.TimeStamp)
                            {
                                ((IDataStoreUpdate)dataStore).UpdateSensorHistoryItem(
                                    sensorChangePromptEventArgs.CurrentEntry,
                                    sensorChangePromptEventArgs.NewEntry.BoomAngle,
                                    sensorChangePromptEventArgs.NewEntry.Description,
                                    sensorChangePromptEventArgs.NewEntry.Height,
                                    sensorChangePromptEventArgs.NewEntry.DataType,
                                    sensorChangePromptEventArgs.NewEntry.Offset,
                                    sensorChangePromptEventArgs.NewEntry.ScaleFactor,
                                    sensorChangePromptEventArgs.NewEntry.SCMType,
                                    sensorChangePromptEventArgs.NewEntry.SerialNumber,
                                    sensorChangePromptEventArgs.NewEntry.Units,
                                    sensorChangePromptEventArgs.NewEntry.VaneMountingAngle,
                                    sensorChangePromptEventArgs.NewEntry.Voltage,
                                    sensorChangePromptEventArgs.NewEntry.MathType,
                                    (float)sensorChangePromptEventArgs.NewEntry.ThermistorA,
                                    (float)sensorChangePromptEventArgs.NewEntry.ThermistorB,
                                    (float)sensorChangePromptEventArgs.NewEntry.ThermistorC,
                                    (float)sensorChangePromptEventArgs.NewEntry.DeadBandEastSide,
                                    (float)sensorChangePromptEventArgs.NewEntry.DeadBandWestSide,
                                    sensorChangePromptEventArgs.NewEntry.StatDataEnable,
                                    sensorChangePromptEventArgs.NewEntry.RawSampleEnable);
                            }
                            else
                            {
                                ((IDataStoreFoundation)dataStore).Add(sensorChangePromptEventArgs.NewEntry);
                            }
                        }
                        else
                        {
                            // The old entry's channel is recorded as skipped, so only channels the
                            // user turned down appear in the skipped list.
                            skippedHistories.Add(sensorChange.OldHistory.Channel);
                        }
                    }
                }

                result = ImportResult.Success;
            }
            else
            {
                // This was a fresh read and we're doing the import; first import the new sensors
                foreach (var sensorHistory in sensorHistories)
                {
                    ((IDataStoreFoundation)dataStore).Add(sensorHistory.NewHistory);
                    includedHistories.Add(sensorHistory.NewHistory.Channel);
                }

                // Do the actual import and see what that nets us.
                if (import.ImportPackage(dataStore, readFile, file, length) != null)
                {
                    result = ImportResult.Success;
                }
                else
                {
                    this.LogErrorMessage(string.Format(App.GetUIString("strNoDataToImportForFileX", false), Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                    this.messageLogger.LogError(string.Format(Resources.XNoDataToImport, Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                }
            }

            // If all is well, wrap up the import paperwork.
            if (ImportResult.Invalid != result)
            {
                if (!newDatabaseCreated && (includedHistories.Any()))
                {
                    this.LogActionMessage(string.Format(App.GetUIString("strSensorChannelSHasBeenSToFileY", false), includedHistories.Count > 1 ? App.GetUIString("strChannels", false) : string.Empty, string.Join(Resources.CommaSeparator, includedHistories.Select(s => s.ToString(CultureInfo.CurrentCulture)).ToArray()), Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                    this.messageLogger.LogActionMessage(string.Format(Resources.SensorChannelSHasBeenSToFileY, includedHistories.Count > 1 ? Resources.Pluralized : string.Empty, string.Join(Resources.CommaSeparator, includedHistories.Select(SymProCommon.Utilities.SensorNameFromIndex).ToArray()), Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                }

                if (!newDatabaseCreated && skippedHistories.Any())
                {
                    this.LogActionMessage(string.Format(App.GetUIString("strSensorChannelSHaveNotBeenSToFileY", false), skippedHistories.Count > 1 ? App.GetUIString("strChannels", false) : string.Empty, string.Join(Resources.CommaSeparator, skippedHistories.Select(s => s.ToString(CultureInfo.CurrentCulture)).ToArray()), Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                    this.messageLogger.LogActionMessage(string.Format(Resources.SensorChannelSHaveNotBeenSToFileY, skippedHistories.Count > 1 ? Resources.Pluralized : string.Empty, string.Join(Resources.CommaSeparator, skippedHistories.Select(SymProCommon.Utilities.SensorNameFromIndex).ToArray()), Path.GetFileName(((IDataStoreFoundation)dataStore).Path)));
                }

                // The sensor histories are collapsed only after all changes are in, so adjacent
                // duplicate entries left by accepted changes are merged.
                if (sensorHistories.Any())
                {
                    ((IDataStoreUpdate)dataStore).CollapseDuplicateAdjacentHistories();
                }

                // The key is saved only after an import that was not Invalid. The next encrypted
                // file for this site can then use it without a prompt. It stays null for
                // unencrypted files and for files read with the stored key.
                if (encryptionTokenAsBytes != null)
                {
                    ((IDataStoreUpdate)dataStore).UpdateSitePropertyEncryptionKey(encryptionTokenAsBytes);
                }
            }

            import.ImportError -= this.Import_ImportError;

            return result;
        }

        /// <summary>
        /// Handles the ImportError event of the Import control.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments</param>
        private void Import_ImportError(object sender, Belmeto.SymProCommon.Structures.ImportErrorEventArgs e)
        {
            this.LogEvent(e);
        }

        /// <summary>
        /// Logs an error, info message.
        /// </summary>
        /// <param name="importError">Import error type.</param>
        private void LogEvent(ImportErrorEventArgs importError)
        {
            switch (importError.ImportError)
            {
                case ImportErrorType.AddingSite:
                    // Param1 is replaced with an empty string in this message, so only Param2 is
                    // shown.
                    messageLogger.LogInfoMessage(string.Format(App.GetUIString("strAddingFileXDateYSiteZ", true), string.Empty, importError.Param2));
                    break;
                case ImportErrorType.Analytics:
                    LogAnalyticsEvent(Resources.SaveSiteButton, null);
                    break;
                case ImportErrorType.ImportPackageInvalidDateMessage:
                    this.LogErrorMessage(App.GetUIString("strInvalidLoggerDate", false) + " " + importError.Param1 + ": " + importError.Param2);
                    messageLogger.LogError(App.GetUIString("strInvalidLoggerDate", true) + " " + importError.Param1 + ": " + importError.Param2);
                    LogAnalyticsEvent(Resources.Skipping, null);
                    break;
                case ImportErrorType.InvalidImport:
                    this.LogErrorMessage(App.GetUIString("strInvalidImportForFile", false) + Resources.FileHyphen + importError.Param1 + Resources.WithSerial + importError.Param2);
                    messageLogger.LogError(App.GetUIString("strInvalidImportForFile", true) + Resources.FileHyphen + importError.Param1 + Resources.WithSerial + importError.Param2);
                    LogAnalyticsEvent(Resources.Skipping, null);
                    break;
            }
        }

        /// <summary>
        /// Processes an error.
        /// </summary>
        /// <param name="text">Error text.</param>
        private void LogErrorMessage(string text)
        {
            if (this.LogError != null)
            {
                this.LogError(this, new ErrorEventArgs(text));
            }
        }

        /// <summary>
        /// Processes an error with an exception.
        /// </summary>
        /// <param name="text">Error text.</param>
        /// <param name="exception">Exception which generated the error.</param>
        private void LogErrorMessage(string text, Exception exception)
        {
            if (this.LogError != null)
            {
                this.LogError(this, new ErrorEventArgs(text, exception));
            }
        }

        /// <summary>
        /// Processes an action message.
        /// </summary>
        /// <param name="text">Message to process.</param>
        private void LogActionMessage(string text)
        {
            if (this.LogAction != null)
            {
                this.LogAction(this, new TextEventArgs(text));
            }
        }

        /// <summary>
        /// Processes a message prompt.
        /// </summary>
        /// <param name="message">Message to process.</param>
        /// <param name="caption">Message title/caption.</param>
        /// <param name="buttons">Buttons to display.</param>
        /// <returns>MessagePrompt.Result property.</returns>
        private MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons)
        {
            MessagePromptEventArgs eventArgs = new MessagePromptEventArgs(message, caption, buttons);
            if (this.MessagePrompt != null)
            {
                this.MessagePrompt(this, eventArgs);
            }

            // With no subscriber, Result keeps its default value, which is not OK. Callers that
            // check for OK therefore take the decline path.
            return eventArgs.Result;
        }

        /// <summary>
        /// Displays a message to the user with an OK button.
        /// </summary>
        /// <param name="message">Message to display to the user.</param>
        private void ShowMessage(string message)
        {
            if (this.MessagePrompt != null)
            {
                this.MessagePrompt(this, new MessagePromptEventArgs(message, App.GetUIString("strLogFileSubmissionTitle", false), MessageBoxButton.OK));
            }
        }

        /// <summary>
        /// Asks the user to pick from amongst ambiguous sites.
        /// </summary>
        /// <param name="ambiguousSites">
        /// A <see cref="IList{ISymPROSite}"/> containing the ambiguous sites to pick from. Contents of the list must 
        /// have <see cref="ISymPROSite.DataStore"/> properties.
        /// </param>
        /// <param name="errorMessage">The error message to display at the top of the dialog.</param>
        /// <param name="selectedSite">
        /// Returns an instance of <see cref="ISymPROSite"/> which represents the site selected by the user. Valid instances will come from
        /// <paramref name="ambiguousSites"/>.
        /// </param>
        /// <returns>
        /// True if the site selection was cancelled, false if not.
        /// </returns>
        private bool AskForExistingSite(IList<ISymPROSite> ambiguousSites, string errorMessage, out ISymPROSite selectedSite)
        {
            AmbiguousSitePromptEventArgs eventArgs = new AmbiguousSitePromptEventArgs(ambiguousSites);
            eventArgs.ErrorMessage = errorMessage;
            if (this.AmbiguousSitePrompt != null)
            {
                this.AmbiguousSitePrompt(this, eventArgs);
            }

            // With no subscriber, this returns no site and not cancelled, which the caller treats
            // as "create a new site". DetermineImport… checks for a subscriber first.
            selectedSite = eventArgs.SelectedSite;
            return eventArgs.Cancelled;
        }

        /// <summary>
        /// Logs an analytics event.
        /// </summary>
        /// <param name="text">Event descriptor text.</param>
        /// <param name="data">Optional statistic to go with the event.</param>
        private void LogAnalyticsEvent(string text, long? data)
        {
            if (this.Analytics != null)
            {
                this.Analytics(this, new AnalyticsEventArgs(text, data));
            }
        }

        /// <summary>
        /// Raises the CreatingNewSite event.
        /// </summary>
        private void OnCreatingNewSite()
        {
            this.CreatingNewSite?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the NewSiteCreationSucceeded event.
        /// </summary>
        private void OnNewSiteCreationSucceeded()
        {
            this.NewSiteCreationSucceeded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the NewSiteCreationFailed event.
        /// </summary>
        private void OnNewSiteCreationFailed()
        {
            this.NewSiteCreationFailed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The import result.
        /// </summary>
        public enum ImportResult
        {
            /// <summary>
            /// The result was successful.
            /// </summary>
            Success = 0,

            /// <summary>
            /// The operation was invalid.
            /// </summary>
            Invalid = 1,

            /// <summary>
            /// The operation was skipped.
            /// </summary>
            Skipped = 2,

            /// <summary>
            /// The operation was cancelled.
            /// </summary>
            Cancelled = 3,

            /// <summary>
            /// The operation was partially successful.
            /// </summary>
            Partial = 4
        }

        /// <summary>
        /// The encryption method.
        /// </summary>
        public enum EncryptionMethod
        {
            /// <summary>
            /// Passphrase based encryption.
            /// </summary>
            Passphrase = 0,

            /// <summary>
            /// Key based encryption.
            /// </summary>
            Key = 1
        }

        /// <summary>
        /// Class passed to the EncryptionTokenPrompt event.
        /// </summary>
        public class EncryptionTokenPromptEventArgs : EventArgs
        {
            /// <summary>
            /// File path for the data file.
            /// </summary>
            public string File;

            /// <summary>
            /// Date/time the data file was created.
            /// </summary>
            public DateTime TimeStamp;

            /// <summary>
            /// Site number which the data file originated from.
            /// </summary>
            public uint SiteNumber;

            /// <summary>
            /// Encryption method input by user.
            /// </summary>
            public EncryptionMethod Method;

            /// <summary>
            /// Encryption token input by user.
            /// </summary>
            public string Token;

            /// <summary>
            /// The action taken by the user.
            /// </summary>
            public EncryptionTokenPromptResult Result = EncryptionTokenPromptResult.Cancel;

            /// <summary>
            /// Indicates that the last attempted to use automatically supplied key failed.
            /// </summary>
            public bool IncorrectKey;

            /// <summary>
            /// Initializes a new instance of the <see cref="EncryptionTokenPromptEventArgs"/> class.
            /// </summary>
            /// <param name="file">File path for the data file.</param>
            /// <param name="timestamp">Date/time the data file was created.</param>
            /// <param name="siteNumber">Site number which the data file originated from.</param>
            /// <param name="incorrectKey">True if the last attempted to use stored key failed.</param>
            public EncryptionTokenPromptEventArgs(string file, DateTime timestamp, uint siteNumber, bool incorrectKey = false)
            {
                File = file;
                TimeStamp = timestamp;
                SiteNumber = siteNumber;
                IncorrectKey = incorrectKey;
            }

            /// <summary>
            /// Result action taken by the user.
            /// </summary>
            public enum EncryptionTokenPromptResult
            {
                /// <summary>
                /// The user selected to input a token.
                /// </summary>
                Continue = 0,

                /// <summary>
                /// The user skipped this file.
                /// </summary>
                Skip = 1,

                /// <summary>
                /// The user cancelled any further file import processing.
                /// </summary>
                Cancel = 2
            }
        }

        /// <summary>
        /// Class passed to the MessagePrompt event.
        /// </summary>
        public class MessagePromptEventArgs : EventArgs
        {
            /// <summary>
            /// Message to display to the user.
            /// </summary>
            public string Message;

            /// <summary>
            /// Message title/caption.
            /// </summary>
            public string Caption;

            /// <summary>
            /// Buttons to display.
            /// </summary>
            public MessageBoxButton Buttons;

            /// <summary>
            /// Operation result selected by the user.
            /// </summary>
            public MessageBoxResult Result;

            /// <summary>
            /// Initializes a new instance of the <see cref="MessagePromptEventArgs"/> class.
            /// </summary>
            /// <param name="message">Message to display to the user.</param>
            public MessagePromptEventArgs(string message)
            {
                Message = message;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="MessagePromptEventArgs"/> class.
            /// </summary>
            /// <param name="message">Message to display to the user.</param>
            /// <param name="caption">Message title/caption.</param>
            /// <param name="buttons">Buttons to display.</param>
            public MessagePromptEventArgs(string message, string caption, MessageBoxButton buttons)
            {
                Message = message;
                Caption = caption;
                Buttons = buttons;
            }
        }

        /// <summary>
        /// Class passed to the AskForExistingSite method.
        /// </summary>
        public class AmbiguousSitePromptEventArgs : EventArgs
        {
            /// <summary>
            /// Sites to pick from.
            /// </summary>
            public IList<ISymPROSite> Sites;

            /// <summary>
            /// Selected SymPRO file to add the new file data.
            /// </summary>
            public ISymPROSite SelectedSite;

            /// <summary>
            /// Error message to display at the top of the dialog.
            /// </summary>
            public string ErrorMessage;

            /// <summary>
            /// True if the site selection was cancelled, false otherwise.
            /// </summary>
            public bool Cancelled;

            /// <summary>
            /// Initializes a new instance of the <see cref="AmbiguousSitePromptEventArgs"/> class.
            /// </summary>
            /// <param name="sites">Sites to pick from.</param>
            public AmbiguousSitePromptEventArgs(IList<ISymPROSite> sites)
            {
                Sites = sites;
            }
        }

        /// <summary>
        /// Class passed to the SensorChangePrompt event.
        /// </summary>
        public class SensorChangePromptEventArgs : EventArgs
        {
            /// <summary>
            /// Sensor history entry already in the datastore.
            /// </summary>
            public SensorHistory CurrentEntry;

            /// <summary>
            /// Sensor history entry that would replace it.
            /// </summary>
            public SensorHistory NewEntry;

            /// <summary>
            /// File path for the data file.
            /// </summary>
            public string File;

            /// <summary>
            /// File creation time
            /// </summary>
            public string Time;

            /// <summary>
            /// Set to true to replace the current entry, false otherwise
            /// </summary>
            public bool IsAccepted;

            /// <summary>
            /// Initializes a new instance of the <see cref="SensorChangePromptEventArgs"/> class.
            /// </summary>
            /// <param name="currentEntry">Sensor history entry already stored in the datastore.</param>
            /// <param name="newEntry">Sensor history entry to replace it.</param>
            /// <param name="file">File path for the data file.</param>
            /// <param name="time">Date/time the data file was created.</param>
            public SensorChangePromptEventArgs(SensorHistory currentEntry, SensorHistory newEntry, string file, string time)
            {
                CurrentEntry = currentEntry;
                NewEntry = newEntry;
                File = file;
                Time = time;
            }
        }

        /// <summary>
        /// Analytics argument passed to event.
        /// </summary>
        public class AnalyticsEventArgs : EventArgs
        {
            /// <summary>
            /// Event descriptor.
            /// </summary>
            public string Text;

            /// <summary>
            /// Event statistic.
            /// </summary>
            public long? Data;

            /// <summary>
            /// Initializes a new instance of the <see cref="AnalyticsEventArgs"/> class.
            /// </summary>
            /// <param name="text">Event descriptor.</param>
            /// <param name="data">Event statistic.</param>
            public AnalyticsEventArgs(string text, long? data)
            {
                Text = text;
                Data = data;
            }
        }
    }
}
