namespace Belmeto.LoggerApp.SymPro.Properties {
    /// <summary>
    ///   The strings of Resources.resx that the managers read and the designer half lacks.
    /// </summary>
    internal partial class Resources {

        internal static string AddingImportedSerialNumberForSiteMatch {
            get {
                return ResourceManager.GetString("AddingImportedSerialNumberForSiteMatch", resourceCulture);
            }
        }

        internal static string AddingImportedSerialNumberForSiteMatch2 {
            get {
                return ResourceManager.GetString("AddingImportedSerialNumberForSiteMatch2", resourceCulture);
            }
        }

        internal static string AmbiguousSerialNumberXForSiteYNoSubscriber {
            get {
                return ResourceManager.GetString("AmbiguousSerialNumberXForSiteYNoSubscriber", resourceCulture);
            }
        }

        internal static string CommaSeparator {
            get {
                return ResourceManager.GetString("CommaSeparator", resourceCulture);
            }
        }

        internal static string CreatingNewSiteXMeaning {
            get {
                return ResourceManager.GetString("CreatingNewSiteXMeaning", resourceCulture);
            }
        }

        internal static string CurrentFirmwareVersionDoesNotSupportPackageFileLocking {
            get {
                return ResourceManager.GetString("CurrentFirmwareVersionDoesNotSupportPackageFileLocking", resourceCulture);
            }
        }

        internal static string DBForSiteXAndSerialNumberYExistsNotLoadedNotImpored {
            get {
                return ResourceManager.GetString("DBForSiteXAndSerialNumberYExistsNotLoadedNotImpored", resourceCulture);
            }
        }

        internal static string DatabaseDeleteFailedXError {
            get {
                return ResourceManager.GetString("DatabaseDeleteFailedXError", resourceCulture);
            }
        }

        internal static string DoingCreateNewSite {
            get {
                return ResourceManager.GetString("DoingCreateNewSite", resourceCulture);
            }
        }

        internal static string EncryptionKey {
            get {
                return ResourceManager.GetString("EncryptionKey", resourceCulture);
            }
        }

        internal static string ErrorImportingFileXError {
            get {
                return ResourceManager.GetString("ErrorImportingFileXError", resourceCulture);
            }
        }

        internal static string ExistingSiteXEncrptionKeyErrorImportingFileY {
            get {
                return ResourceManager.GetString("ExistingSiteXEncrptionKeyErrorImportingFileY", resourceCulture);
            }
        }

        internal static string ExistingSiteXEncrptionKeyFailedToImportFileY {
            get {
                return ResourceManager.GetString("ExistingSiteXEncrptionKeyFailedToImportFileY", resourceCulture);
            }
        }

        internal static string ExistingSitesDataStoreXHasNoEncryptedDataStoreInformationForImportYToUse {
            get {
                return ResourceManager.GetString("ExistingSitesDataStoreXHasNoEncryptedDataStoreInformationForImportYToUse", resourceCulture);
            }
        }

        internal static string FileHyphen {
            get {
                return ResourceManager.GetString("FileHyphen", resourceCulture);
            }
        }

        internal static string FileSize {
            get {
                return ResourceManager.GetString("FileSize", resourceCulture);
            }
        }

        internal static string FileSkippedNoMatch {
            get {
                return ResourceManager.GetString("FileSkippedNoMatch", resourceCulture);
            }
        }

        internal static string FileXNotValidSymphProData {
            get {
                return ResourceManager.GetString("FileXNotValidSymphProData", resourceCulture);
            }
        }

        internal static string FileXSkippedByUser {
            get {
                return ResourceManager.GetString("FileXSkippedByUser", resourceCulture);
            }
        }

        internal static string IncorrectEncryptionTokenX {
            get {
                return ResourceManager.GetString("IncorrectEncryptionTokenX", resourceCulture);
            }
        }

        internal static string IsRevisedToNewuerSoftwareVersionError {
            get {
                return ResourceManager.GetString("IsRevisedToNewuerSoftwareVersionError", resourceCulture);
            }
        }

        internal static string LockedReadOnly {
            get {
                return ResourceManager.GetString("LockedReadOnly", resourceCulture);
            }
        }

        internal static string LoggerManager_ValidateMeasurementFile_HeaderPassCrc__0_ {
            get {
                return ResourceManager.GetString("LoggerManager_ValidateMeasurementFile_HeaderPassCrc__0_", resourceCulture);
            }
        }

        internal static string LoggerManager_ValidateMeasurementFile_IsDataValid__0_ {
            get {
                return ResourceManager.GetString("LoggerManager_ValidateMeasurementFile_IsDataValid__0_", resourceCulture);
            }
        }

        internal static string LoggerManager_ValidateMeasurementFile_IsValid__0_ {
            get {
                return ResourceManager.GetString("LoggerManager_ValidateMeasurementFile_IsValid__0_", resourceCulture);
            }
        }

        internal static string LoggerManager_ValidateMeasurementFile_Measurement_package__0__corrupted {
            get {
                return ResourceManager.GetString("LoggerManager_ValidateMeasurementFile_Measurement_package__0__corrupted", resourceCulture);
            }
        }

        internal static string LoggerManager_ValidateMeasurementFile_RootPassedCrc__0_ {
            get {
                return ResourceManager.GetString("LoggerManager_ValidateMeasurementFile_RootPassedCrc__0_", resourceCulture);
            }
        }

        internal static string Logger_AttemptingToContactDevice {
            get {
                return ResourceManager.GetString("Logger_AttemptingToContactDevice", resourceCulture);
            }
        }

        internal static string Logger_AttemptingToUpdateTheLoggerWithSucessfulPackageDownload {
            get {
                return ResourceManager.GetString("Logger_AttemptingToUpdateTheLoggerWithSucessfulPackageDownload", resourceCulture);
            }
        }

        internal static string Logger_DataPackageDownloadedSuccessfully {
            get {
                return ResourceManager.GetString("Logger_DataPackageDownloadedSuccessfully", resourceCulture);
            }
        }

        internal static string Logger_DeviceName {
            get {
                return ResourceManager.GetString("Logger_DeviceName", resourceCulture);
            }
        }

        internal static string Logger_Downloading0Files {
            get {
                return ResourceManager.GetString("Logger_Downloading0Files", resourceCulture);
            }
        }

        internal static string Logger_EncryptionKeyNull {
            get {
                return ResourceManager.GetString("Logger_EncryptionKeyNull", resourceCulture);
            }
        }

        internal static string Logger_EncryptionKeyWrong_Invalid_or_Bad_Licence_Key_ {
            get {
                return ResourceManager.GetString("Logger_EncryptionKeyWrong_Invalid_or_Bad_Licence_Key_", resourceCulture);
            }
        }

        internal static string Logger_EnsureRawDataDirectoryIsDownloadedArgument {
            get {
                return ResourceManager.GetString("Logger_EnsureRawDataDirectoryIsDownloadedArgument", resourceCulture);
            }
        }

        internal static string Logger_EnsureRawDataDirectoryIsDownloadedGeneric {
            get {
                return ResourceManager.GetString("Logger_EnsureRawDataDirectoryIsDownloadedGeneric", resourceCulture);
            }
        }

        internal static string Logger_EnsureRawDataDirectoryIsDownloadedUnauthorized {
            get {
                return ResourceManager.GetString("Logger_EnsureRawDataDirectoryIsDownloadedUnauthorized", resourceCulture);
            }
        }

        internal static string Logger_ErrorDownloadingRawFiles {
            get {
                return ResourceManager.GetString("Logger_ErrorDownloadingRawFiles", resourceCulture);
            }
        }

        internal static string Logger_ErrorMessage {
            get {
                return ResourceManager.GetString("Logger_ErrorMessage", resourceCulture);
            }
        }

        internal static string Logger_FileNumber {
            get {
                return ResourceManager.GetString("Logger_FileNumber", resourceCulture);
            }
        }

        internal static string Logger_NoDataReturned {
            get {
                return ResourceManager.GetString("Logger_NoDataReturned", resourceCulture);
            }
        }

        internal static string Logger_NoFilesToDownload {
            get {
                return ResourceManager.GetString("Logger_NoFilesToDownload", resourceCulture);
            }
        }

        internal static string Logger_ResultDataPackageDownloaded {
            get {
                return ResourceManager.GetString("Logger_ResultDataPackageDownloaded", resourceCulture);
            }
        }

        internal static string Logger_ResultDataPackageDownloadedBadData {
            get {
                return ResourceManager.GetString("Logger_ResultDataPackageDownloadedBadData", resourceCulture);
            }
        }

        internal static string Logger_ResultFileIsEmptyFileNotSaved {
            get {
                return ResourceManager.GetString("Logger_ResultFileIsEmptyFileNotSaved", resourceCulture);
            }
        }

        internal static string Logger_StackTrace {
            get {
                return ResourceManager.GetString("Logger_StackTrace", resourceCulture);
            }
        }

        internal static string Logger_SuccessfullySavedDataFileLocallyToImportFolder {
            get {
                return ResourceManager.GetString("Logger_SuccessfullySavedDataFileLocallyToImportFolder", resourceCulture);
            }
        }

        internal static string Logger_SuccessfullyUpdatedTheLoggerWithANewPackageNumber {
            get {
                return ResourceManager.GetString("Logger_SuccessfullyUpdatedTheLoggerWithANewPackageNumber", resourceCulture);
            }
        }

        internal static string Logger_TimeIncurred {
            get {
                return ResourceManager.GetString("Logger_TimeIncurred", resourceCulture);
            }
        }

        internal static string Messages_PackageToteRawDataAlreadyExists {
            get {
                return ResourceManager.GetString("Messages_PackageToteRawDataAlreadyExists", resourceCulture);
            }
        }

        internal static string Messages_UnableToEnablePartialLoads {
            get {
                return ResourceManager.GetString("Messages_UnableToEnablePartialLoads", resourceCulture);
            }
        }

        internal static string Messages_UnableToLoadEmbeddedXmlSchema {
            get {
                return ResourceManager.GetString("Messages_UnableToLoadEmbeddedXmlSchema", resourceCulture);
            }
        }

        internal static string MultipleSitesForSiteNumberXFileYError {
            get {
                return ResourceManager.GetString("MultipleSitesForSiteNumberXFileYError", resourceCulture);
            }
        }

        internal static string NewFileIs {
            get {
                return ResourceManager.GetString("NewFileIs", resourceCulture);
            }
        }

        internal static string NewFileSkippedNoSiteMatch {
            get {
                return ResourceManager.GetString("NewFileSkippedNoSiteMatch", resourceCulture);
            }
        }

        internal static string NewSymPRODatabaseCreationFailed {
            get {
                return ResourceManager.GetString("NewSymPRODatabaseCreationFailed", resourceCulture);
            }
        }

        internal static string Passphrase {
            get {
                return ResourceManager.GetString("Passphrase", resourceCulture);
            }
        }

        internal static string Pluralized {
            get {
                return ResourceManager.GetString("Pluralized", resourceCulture);
            }
        }

        internal static string PreviousAttemptFailedFileExtension {
            get {
                return ResourceManager.GetString("PreviousAttemptFailedFileExtension", resourceCulture);
            }
        }

        internal static string PromptedForSensorChange {
            get {
                return ResourceManager.GetString("PromptedForSensorChange", resourceCulture);
            }
        }

        internal static string ReturningImportResultInvalid {
            get {
                return ResourceManager.GetString("ReturningImportResultInvalid", resourceCulture);
            }
        }

        internal static string SaveSiteButton {
            get {
                return ResourceManager.GetString("SaveSiteButton", resourceCulture);
            }
        }

        internal static string SensorChannelSHasBeenSToFileY {
            get {
                return ResourceManager.GetString("SensorChannelSHasBeenSToFileY", resourceCulture);
            }
        }

        internal static string SensorChannelSHaveNotBeenSToFileY {
            get {
                return ResourceManager.GetString("SensorChannelSHaveNotBeenSToFileY", resourceCulture);
            }
        }

        internal static string SerialNumberConstantPrompt {
            get {
                return ResourceManager.GetString("SerialNumberConstantPrompt", resourceCulture);
            }
        }

        internal static string SerialNumberElementPrompt {
            get {
                return ResourceManager.GetString("SerialNumberElementPrompt", resourceCulture);
            }
        }

        internal static string SerialNumberVariablePrompt {
            get {
                return ResourceManager.GetString("SerialNumberVariablePrompt", resourceCulture);
            }
        }

        internal static string SiteCreationStopPressed {
            get {
                return ResourceManager.GetString("SiteCreationStopPressed", resourceCulture);
            }
        }

        internal static string Skipping {
            get {
                return ResourceManager.GetString("Skipping", resourceCulture);
            }
        }

        internal static string Texts_RequestingPackageN {
            get {
                return ResourceManager.GetString("Texts_RequestingPackageN", resourceCulture);
            }
        }

        internal static string WithSerial {
            get {
                return ResourceManager.GetString("WithSerial", resourceCulture);
            }
        }

        internal static string XNoDataToImport {
            get {
                return ResourceManager.GetString("XNoDataToImport", resourceCulture);
            }
        }

        internal static string XSensorChangesForYPrompting {
            get {
                return ResourceManager.GetString("XSensorChangesForYPrompting", resourceCulture);
            }
        }

        internal static string XSensorChangesForYReadyAutoAccept {
            get {
                return ResourceManager.GetString("XSensorChangesForYReadyAutoAccept", resourceCulture);
            }
        }

        /// <summary>
        ///   Formats of the timeline items.
        /// </summary>
        internal static class Strings {
            /// <summary>
            ///   The date and time format of the timeline, as the sensor history items beside it write it.
            /// </summary>
            internal const string DateTimeInputFormat = "dd/MM/yyyy HH:mm";
        }
    }
}
