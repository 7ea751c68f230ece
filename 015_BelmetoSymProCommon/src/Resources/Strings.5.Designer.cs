namespace Belmeto.SymProCommon.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        public static string ReloadMap {
            get {
                return ResourceManager.GetString("ReloadMap", fa);
            }
        }
        
        public static string ReloadSites {
            get {
                return ResourceManager.GetString("ReloadSites", fa);
            }
        }
        
        public static string Remote {
            get {
                return ResourceManager.GetString("Remote", fa);
            }
        }
        
        public static string RemoteCommunicationLogs {
            get {
                return ResourceManager.GetString("RemoteCommunicationLogs", fa);
            }
        }
        
        public static string RemoteConnection {
            get {
                return ResourceManager.GetString("RemoteConnection", fa);
            }
        }
        
        public static string RemoteConnectionSettings {
            get {
                return ResourceManager.GetString("RemoteConnectionSettings", fa);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", fa);
            }
        }
        
        public static string RemoveData {
            get {
                return ResourceManager.GetString("RemoveData", fa);
            }
        }
        
        public static string RemoveDataError {
            get {
                return ResourceManager.GetString("RemoveDataError", fa);
            }
        }
        
        public static string RemoveMode {
            get {
                return ResourceManager.GetString("RemoveMode", fa);
            }
        }
        
        public static string ReportError {
            get {
                return ResourceManager.GetString("ReportError", fa);
            }
        }
        
        public static string ReportName {
            get {
                return ResourceManager.GetString("ReportName", fa);
            }
        }
        
        public static string ReportOverwriteMessage {
            get {
                return ResourceManager.GetString("ReportOverwriteMessage", fa);
            }
        }
        
        public static string ReportOverwriteTitle {
            get {
                return ResourceManager.GetString("ReportOverwriteTitle", fa);
            }
        }
        
        public static string ReportPeriodCustom {
            get {
                return ResourceManager.GetString("ReportPeriodCustom", fa);
            }
        }
        
        public static string ReportPeriodLastDay {
            get {
                return ResourceManager.GetString("ReportPeriodLastDay", fa);
            }
        }
        
        public static string ReportPeriodLastYear {
            get {
                return ResourceManager.GetString("ReportPeriodLastYear", fa);
            }
        }
        
        public static string ReportPeriodMonthly {
            get {
                return ResourceManager.GetString("ReportPeriodMonthly", fa);
            }
        }
        
        public static string ReportPeriodSeven {
            get {
                return ResourceManager.GetString("ReportPeriodSeven", fa);
            }
        }
        
        public static string ReportPeriodThirty {
            get {
                return ResourceManager.GetString("ReportPeriodThirty", fa);
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString("Reports", fa);
            }
        }
        
        public static string ReportsFolderDescription {
            get {
                return ResourceManager.GetString("ReportsFolderDescription", fa);
            }
        }
        
        public static string ReportsPath {
            get {
                return ResourceManager.GetString("ReportsPath", fa);
            }
        }
        
        public static string ReportSuccess {
            get {
                return ResourceManager.GetString("ReportSuccess", fa);
            }
        }
        
        public static string ReportTitle {
            get {
                return ResourceManager.GetString("ReportTitle", fa);
            }
        }
        
        public static string ReportType {
            get {
                return ResourceManager.GetString("ReportType", fa);
            }
        }
        
        public static string ReportTypeFrequencyDistribution {
            get {
                return ResourceManager.GetString("ReportTypeFrequencyDistribution", fa);
            }
        }
        
        public static string ReportTypeSummary {
            get {
                return ResourceManager.GetString("ReportTypeSummary", fa);
            }
        }
        
        public static string ReportTypeTimeSeries {
            get {
                return ResourceManager.GetString("ReportTypeTimeSeries", fa);
            }
        }
        
        public static string ReportTypeWindRose {
            get {
                return ResourceManager.GetString("ReportTypeWindRose", fa);
            }
        }
        
        public static string ResetIPack {
            get {
                return ResourceManager.GetString("ResetIPack", fa);
            }
        }
        
        public static string ResetIPackPrompt {
            get {
                return ResourceManager.GetString("ResetIPackPrompt", fa);
            }
        }
        
        public static string ResetLogger {
            get {
                return ResourceManager.GetString("ResetLogger", fa);
            }
        }
        
        public static string ResetLoggerPrompt {
            get {
                return ResourceManager.GetString("ResetLoggerPrompt", fa);
            }
        }
        
        public static string ResettingIPack {
            get {
                return ResourceManager.GetString("ResettingIPack", fa);
            }
        }
        
        public static string ResettingLogger {
            get {
                return ResourceManager.GetString("ResettingLogger", fa);
            }
        }
        
        public static string RestartingDevice {
            get {
                return ResourceManager.GetString("RestartingDevice", fa);
            }
        }
        
        public static string RestartingLogger {
            get {
                return ResourceManager.GetString("RestartingLogger", fa);
            }
        }
        
        public static string RestartLater {
            get {
                return ResourceManager.GetString("RestartLater", fa);
            }
        }
        
        public static string RestartNow {
            get {
                return ResourceManager.GetString("RestartNow", fa);
            }
        }
        
        public static string RestartWarning {
            get {
                return ResourceManager.GetString("RestartWarning", fa);
            }
        }
        
        public static string ResumePrevUpload {
            get {
                return ResourceManager.GetString("ResumePrevUpload", fa);
            }
        }
        
        public static string RetrieveAllAvailableData {
            get {
                return ResourceManager.GetString("RetrieveAllAvailableData", fa);
            }
        }
        
        public static string RetrieveAllData {
            get {
                return ResourceManager.GetString("RetrieveAllData", fa);
            }
        }
        
        public static string RetrieveByDateRange {
            get {
                return ResourceManager.GetString("RetrieveByDateRange", fa);
            }
        }
        
        public static string RetrieveData {
            get {
                return ResourceManager.GetString("RetrieveData", fa);
            }
        }
        
        public static string RetrieveExistingFiles {
            get {
                return ResourceManager.GetString("RetrieveExistingFiles", fa);
            }
        }
        
        public static string RetrieveNotNeeded {
            get {
                return ResourceManager.GetString("RetrieveNotNeeded", fa);
            }
        }
        
        public static string RetypePassword {
            get {
                return ResourceManager.GetString("RetypePassword", fa);
            }
        }
        
        public static string RetypePIN {
            get {
                return ResourceManager.GetString("RetypePIN", fa);
            }
        }
        
        public static string Revision {
            get {
                return ResourceManager.GetString("Revision", fa);
            }
        }
        
        public static string RHISource {
            get {
                return ResourceManager.GetString("RHISource", fa);
            }
        }
        
        public static string RLDFiles {
            get {
                return ResourceManager.GetString("RLDFiles", fa);
            }
        }
        
        public static string RLDFileSize {
            get {
                return ResourceManager.GetString("RLDFileSize", fa);
            }
        }
        
        public static string RLDImportHeader {
            get {
                return ResourceManager.GetString("RLDImportHeader", fa);
            }
        }
        
        public static string RldQuickView {
            get {
                return ResourceManager.GetString("RldQuickView", fa);
            }
        }
        
        public static string RptViewerAllFiles {
            get {
                return ResourceManager.GetString("RptViewerAllFiles", fa);
            }
        }
        
        public static string RptViewerBackToolTip {
            get {
                return ResourceManager.GetString("RptViewerBackToolTip", fa);
            }
        }
        
        public static string RptViewerCancelButtonText {
            get {
                return ResourceManager.GetString("RptViewerCancelButtonText", fa);
            }
        }
        
        public static string RptViewerCurrentPageToolTip {
            get {
                return ResourceManager.GetString("RptViewerCurrentPageToolTip", fa);
            }
        }
        
        public static string RptViewerDocumentMapToolTip {
            get {
                return ResourceManager.GetString("RptViewerDocumentMapToolTip", fa);
            }
        }
        
        public static string RptViewerExportError {
            get {
                return ResourceManager.GetString("RptViewerExportError", fa);
            }
        }
        
        public static string RptViewerExportingMessage {
            get {
                return ResourceManager.GetString("RptViewerExportingMessage", fa);
            }
        }
        
        public static string RptViewerExportToolTip {
            get {
                return ResourceManager.GetString("RptViewerExportToolTip", fa);
            }
        }
        
        public static string RptViewerFirstPageToolTip {
            get {
                return ResourceManager.GetString("RptViewerFirstPageToolTip", fa);
            }
        }
        
        public static string RptViewerForwardToolTip {
            get {
                return ResourceManager.GetString("RptViewerForwardToolTip", fa);
            }
        }
        
        public static string RptViewerInvalidValueForParameter {
            get {
                return ResourceManager.GetString("RptViewerInvalidValueForParameter", fa);
            }
        }
        
        public static string RptViewerLabelOf {
            get {
                return ResourceManager.GetString("RptViewerLabelOf", fa);
            }
        }
        
        public static string RptViewerLastPageToolTip {
            get {
                return ResourceManager.GetString("RptViewerLastPageToolTip", fa);
            }
        }
        
        public static string RptViewerLoadingPageMessage {
            get {
                return ResourceManager.GetString("RptViewerLoadingPageMessage", fa);
            }
        }
        
        public static string RptViewerNextPageToolTip {
            get {
                return ResourceManager.GetString("RptViewerNextPageToolTip", fa);
            }
        }
        
        public static string RptViewerNoPageToDisplay {
            get {
                return ResourceManager.GetString("RptViewerNoPageToDisplay", fa);
            }
        }
        
        public static string RptViewerNoReportError {
            get {
                return ResourceManager.GetString("RptViewerNoReportError", fa);
            }
        }
        
        public static string RptViewerPageNumberGreaterThanRangeError {
            get {
                return ResourceManager.GetString("RptViewerPageNumberGreaterThanRangeError", fa);
            }
        }
        
        public static string RptViewerPageNumberLessThanRangeError {
            get {
                return ResourceManager.GetString("RptViewerPageNumberLessThanRangeError", fa);
            }
        }
        
        public static string RptViewerPageSetupToolTip {
            get {
                return ResourceManager.GetString("RptViewerPageSetupToolTip", fa);
            }
        }
        
        public static string RptViewerParametersToolTip {
            get {
                return ResourceManager.GetString("RptViewerParametersToolTip", fa);
            }
        }
        
        public static string RptViewerPreviewButtonText {
            get {
                return ResourceManager.GetString("RptViewerPreviewButtonText", fa);
            }
        }
        
        public static string RptViewerPreviousPageToolTip {
            get {
                return ResourceManager.GetString("RptViewerPreviousPageToolTip", fa);
            }
        }
        
        public static string RptViewerPrintPreviewToolTip {
            get {
                return ResourceManager.GetString("RptViewerPrintPreviewToolTip", fa);
            }
        }
        
        public static string RptViewerPrintToolTip {
            get {
                return ResourceManager.GetString("RptViewerPrintToolTip", fa);
            }
        }
        
        public static string RptViewerProcessingReportMessage {
            get {
                return ResourceManager.GetString("RptViewerProcessingReportMessage", fa);
            }
        }
        
        public static string RptViewerRefreshToolTip {
            get {
                return ResourceManager.GetString("RptViewerRefreshToolTip", fa);
            }
        }
        
        public static string RptViewerReportParametersAreaValidationError {
            get {
                return ResourceManager.GetString("RptViewerReportParametersAreaValidationError", fa);
            }
        }
        
        public static string RptViewerReportParametersNullText {
            get {
                return ResourceManager.GetString("RptViewerReportParametersNullText", fa);
            }
        }
        
        public static string RptViewerReportParametersSelectAllText {
            get {
                return ResourceManager.GetString("RptViewerReportParametersSelectAllText", fa);
            }
        }
        
        public static string RptViewerReportParametersValidationError {
            get {
                return ResourceManager.GetString("RptViewerReportParametersValidationError", fa);
            }
        }
        
        public static string RptViewerStopToolTip {
            get {
                return ResourceManager.GetString("RptViewerStopToolTip", fa);
            }
        }
        
        public static string RptViewerTotalPagesToolTip {
            get {
                return ResourceManager.GetString("RptViewerTotalPagesToolTip", fa);
            }
        }
        
        public static string RptViewerUpdatingParametersMessage {
            get {
                return ResourceManager.GetString("RptViewerUpdatingParametersMessage", fa);
            }
        }
        
        public static string RptViewerZoomToolTip {
            get {
                return ResourceManager.GetString("RptViewerZoomToolTip", fa);
            }
        }
        
        public static string RptViewerZoomToPageWidth {
            get {
                return ResourceManager.GetString("RptViewerZoomToPageWidth", fa);
            }
        }
        
        public static string RptViewerZoomToWholePage {
            get {
                return ResourceManager.GetString("RptViewerZoomToWholePage", fa);
            }
        }
        
        public static string RunMultipleReports {
            get {
                return ResourceManager.GetString("RunMultipleReports", fa);
            }
        }
        
        public static string SampleConvertCreated {
            get {
                return ResourceManager.GetString("SampleConvertCreated", fa);
            }
        }
        
        public static string Samples {
            get {
                return ResourceManager.GetString("Samples", fa);
            }
        }
        
        public static string Satellites {
            get {
                return ResourceManager.GetString("Satellites", fa);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", fa);
            }
        }
        
        public static string SaveAll {
            get {
                return ResourceManager.GetString("SaveAll", fa);
            }
        }
        
        public static string SaveAllInstrumentSettingsToInstrument {
            get {
                return ResourceManager.GetString("SaveAllInstrumentSettingsToInstrument", fa);
            }
        }
        
        public static string SaveAndConnect {
            get {
                return ResourceManager.GetString("SaveAndConnect", fa);
            }
        }
        
        public static string SaveAndConnectRemoteTooltip {
            get {
                return ResourceManager.GetString("SaveAndConnectRemoteTooltip", fa);
            }
        }
        
        public static string SaveAsType {
            get {
                return ResourceManager.GetString("SaveAsType", fa);
            }
        }
        
        public static string SaveBeforeTestPrompt {
            get {
                return ResourceManager.GetString("SaveBeforeTestPrompt", fa);
            }
        }
        
        public static string SaveCommunicationLog {
            get {
                return ResourceManager.GetString("SaveCommunicationLog", fa);
            }
        }
        
        public static string SavedReports {
            get {
                return ResourceManager.GetString("SavedReports", fa);
            }
        }
        
        public static string SaveInstrumentConfigFile {
            get {
                return ResourceManager.GetString("SaveInstrumentConfigFile", fa);
            }
        }
        
        public static string SaveInstrumentConfigurationFile {
            get {
                return ResourceManager.GetString("SaveInstrumentConfigurationFile", fa);
            }
        }
        
        public static string SaveLGRButton {
            get {
                return ResourceManager.GetString("SaveLGRButton", fa);
            }
        }
        
        public static string SaveLGRButtonToolTip {
            get {
                return ResourceManager.GetString("SaveLGRButtonToolTip", fa);
            }
        }
        
        public static string SaveLog {
            get {
                return ResourceManager.GetString("SaveLog", fa);
            }
        }
        
        public static string SaveRemoteTooltip {
            get {
                return ResourceManager.GetString("SaveRemoteTooltip", fa);
            }
        }
        
        public static string SaveReport {
            get {
                return ResourceManager.GetString("SaveReport", fa);
            }
        }
        
        public static string SaveSettings {
            get {
                return ResourceManager.GetString("SaveSettings", fa);
            }
        }
        
        public static string SaveToiPack {
            get {
                return ResourceManager.GetString("SaveToiPack", fa);
            }
        }
        
        public static string SaveToLogger {
            get {
                return ResourceManager.GetString("SaveToLogger", fa);
            }
        }
        
        public static string SaveToSiteFile {
            get {
                return ResourceManager.GetString("SaveToSiteFile", fa);
            }
        }
        
        public static string SavingEncryptionKey {
            get {
                return ResourceManager.GetString("SavingEncryptionKey", fa);
            }
        }
        
        public static string SavingPassword {
            get {
                return ResourceManager.GetString("SavingPassword", fa);
            }
        }
        
        public static string SavingToConfig {
            get {
                return ResourceManager.GetString("SavingToConfig", fa);
            }
        }
        
        public static string SavingToIPack {
            get {
                return ResourceManager.GetString("SavingToIPack", fa);
            }
        }
        
        public static string SavingToLogger {
            get {
                return ResourceManager.GetString("SavingToLogger", fa);
            }
        }
        
        public static string SavingToSiteFile {
            get {
                return ResourceManager.GetString("SavingToSiteFile", fa);
            }
        }
        
        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", fa);
            }
        }
        
        public static string ScaledDataFolderDescription {
            get {
                return ResourceManager.GetString("ScaledDataFolderDescription", fa);
            }
        }
        
        public static string ScaledDataPath {
            get {
                return ResourceManager.GetString("ScaledDataPath", fa);
            }
        }
        
        public static string ScaledTooltip {
            get {
                return ResourceManager.GetString("ScaledTooltip", fa);
            }
        }
        
        public static string ScaleFactor {
            get {
                return ResourceManager.GetString("ScaleFactor", fa);
            }
        }
        
        public static string ScaleFactorLabel {
            get {
                return ResourceManager.GetString("ScaleFactorLabel", fa);
            }
        }
        
        public static string ScaleFactorTooltip {
            get {
                return ResourceManager.GetString("ScaleFactorTooltip", fa);
            }
        }
        
        public static string SCMSignalTooltip {
            get {
                return ResourceManager.GetString("SCMSignalTooltip", fa);
            }
        }
        
        public static string SCMType {
            get {
                return ResourceManager.GetString("SCMType", fa);
            }
        }
        
        public static string SDCard {
            get {
                return ResourceManager.GetString("SDCard", fa);
            }
        }
        
        public static string SearchingForCarriers {
            get {
                return ResourceManager.GetString("SearchingForCarriers", fa);
            }
        }
        
        public static string Secondary {
            get {
                return ResourceManager.GetString("Secondary", fa);
            }
        }
        
        public static string SecondaryDNSServer {
            get {
                return ResourceManager.GetString("SecondaryDNSServer", fa);
            }
        }
        
        public static string Sections {
            get {
                return ResourceManager.GetString("Sections", fa);
            }
        }
        
        public static string Sectors {
            get {
                return ResourceManager.GetString("Sectors", fa);
            }
        }
        
        public static string Security {
            get {
                return ResourceManager.GetString("Security", fa);
            }
        }
        
        public static string SecurityException {
            get {
                return ResourceManager.GetString("SecurityException", fa);
            }
        }
        
        public static string SecurityWarning {
            get {
                return ResourceManager.GetString("SecurityWarning", fa);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", fa);
            }
        }
        
        public static string SelectBandTitle {
            get {
                return ResourceManager.GetString("SelectBandTitle", fa);
            }
        }
        
        public static string SelectCarrier {
            get {
                return ResourceManager.GetString("SelectCarrier", fa);
            }
        }
        
        public static string SelectCarrierTitle {
            get {
                return ResourceManager.GetString("SelectCarrierTitle", fa);
            }
        }
        
        public static string SelectDestination {
            get {
                return ResourceManager.GetString("SelectDestination", fa);
            }
        }
        
        public static string SelectFirmware {
            get {
                return ResourceManager.GetString("SelectFirmware", fa);
            }
        }
        
        public static string SelectRowToView {
            get {
                return ResourceManager.GetString("SelectRowToView", fa);
            }
        }
        
        public static string SelectSections {
            get {
                return ResourceManager.GetString("SelectSections", fa);
            }
        }
        
        public static string SelectSignalType {
            get {
                return ResourceManager.GetString("SelectSignalType", fa);
            }
        }
        
        public static string SendersEmail {
            get {
                return ResourceManager.GetString("SendersEmail", fa);
            }
        }
        
        public static string SendersName {
            get {
                return ResourceManager.GetString("SendersName", fa);
            }
        }
        
        public static string Sensor {
            get {
                return ResourceManager.GetString("Sensor", fa);
            }
        }
        
        public static string SensorConfigChanges {
            get {
                return ResourceManager.GetString("SensorConfigChanges", fa);
            }
        }
        
        public static string SensorConfigTitle {
            get {
                return ResourceManager.GetString("SensorConfigTitle", fa);
            }
        }
        
        public static string SensorConfigUpdateLogger {
            get {
                return ResourceManager.GetString("SensorConfigUpdateLogger", fa);
            }
        }
        
        public static string SensorHistoryChangeAccept {
            get {
                return ResourceManager.GetString("SensorHistoryChangeAccept", fa);
            }
        }
        
        public static string SensorHistoryChangeDetected {
            get {
                return ResourceManager.GetString("SensorHistoryChangeDetected", fa);
            }
        }
        
        public static string SensorHistoryChanges {
            get {
                return ResourceManager.GetString("SensorHistoryChanges", fa);
            }
        }
        
        public static string SensorHistoryChangeTitle {
            get {
                return ResourceManager.GetString("SensorHistoryChangeTitle", fa);
            }
        }
        
        public static string SensorHistoryCreate {
            get {
                return ResourceManager.GetString("SensorHistoryCreate", fa);
            }
        }
        
        public static string Sensors {
            get {
                return ResourceManager.GetString("Sensors", fa);
            }
        }
        
        public static string SensorSignalTooltip {
            get {
                return ResourceManager.GetString("SensorSignalTooltip", fa);
            }
        }
        
        public static string SensorTransferFunction {
            get {
                return ResourceManager.GetString("SensorTransferFunction", fa);
            }
        }
        
        public static string SensorWiringMap {
            get {
                return ResourceManager.GetString("SensorWiringMap", fa);
            }
        }
        
        public static string SerialNumAbbrev {
            get {
                return ResourceManager.GetString("SerialNumAbbrev", fa);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", fa);
            }
        }
        
        public static string SerialNumberLabel {
            get {
                return ResourceManager.GetString("SerialNumberLabel", fa);
            }
        }
        
        public static string SerialNumberText {
            get {
                return ResourceManager.GetString("SerialNumberText", fa);
            }
        }
        
        public static string ServerAddress {
            get {
                return ResourceManager.GetString("ServerAddress", fa);
            }
        }
        
        public static string ServerName {
            get {
                return ResourceManager.GetString("ServerName", fa);
            }
        }
        
        public static string Set {
            get {
                return ResourceManager.GetString("Set", fa);
            }
        }
        
        public static string SetClock {
            get {
                return ResourceManager.GetString("SetClock", fa);
            }
        }
        
        public static string SettingLoggerClock {
            get {
                return ResourceManager.GetString("SettingLoggerClock", fa);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", fa);
            }
        }
        
        public static string SettingsImported {
            get {
                return ResourceManager.GetString("SettingsImported", fa);
            }
        }
        
        public static string SettingsSaved {
            get {
                return ResourceManager.GetString("SettingsSaved", fa);
            }
        }
        
        public static string SHAddWindowTitle {
            get {
                return ResourceManager.GetString("SHAddWindowTitle", fa);
            }
        }
        
        public static string SHAdjustCaption {
            get {
                return ResourceManager.GetString("SHAdjustCaption", fa);
            }
        }
        
        public static string SHAdjustConfirm {
            get {
                return ResourceManager.GetString("SHAdjustConfirm", fa);
            }
        }
        
        public static string SHAdjustTooEarly {
            get {
                return ResourceManager.GetString("SHAdjustTooEarly", fa);
            }
        }
        
        public static string SHAdjustTooLate {
            get {
                return ResourceManager.GetString("SHAdjustTooLate", fa);
            }
        }
        
        public static string SHDeleteCaption {
            get {
                return ResourceManager.GetString("SHDeleteCaption", fa);
            }
        }
        
        public static string SHDeleteConfirm {
            get {
                return ResourceManager.GetString("SHDeleteConfirm", fa);
            }
        }
        
        public static string SHDeleteNotPossible {
            get {
                return ResourceManager.GetString("SHDeleteNotPossible", fa);
            }
        }
        
        public static string SHEditWindowTitle {
            get {
                return ResourceManager.GetString("SHEditWindowTitle", fa);
            }
        }
        
        public static string ShowAdditionalInfo {
            get {
                return ResourceManager.GetString("ShowAdditionalInfo", fa);
            }
        }
        
        public static string ShowDetails {
            get {
                return ResourceManager.GetString("ShowDetails", fa);
            }
        }
        
        public static string ShowInternalMemory {
            get {
                return ResourceManager.GetString("ShowInternalMemory", fa);
            }
        }
        
        public static string ShowLoggerTime {
            get {
                return ResourceManager.GetString("ShowLoggerTime", fa);
            }
        }
        
        public static string ShowMap {
            get {
                return ResourceManager.GetString("ShowMap", fa);
            }
        }
        
        public static string ShowPcTime {
            get {
                return ResourceManager.GetString("ShowPcTime", fa);
            }
        }
        
        public static string ShowUnscaledColumn {
            get {
                return ResourceManager.GetString("ShowUnscaledColumn", fa);
            }
        }
        
        public static string ShowUnscaledValue {
            get {
                return ResourceManager.GetString("ShowUnscaledValue", fa);
            }
        }
        
        public static string ShowUnused {
            get {
                return ResourceManager.GetString("ShowUnused", fa);
            }
        }
        
        public static string ShutDownIPack {
            get {
                return ResourceManager.GetString("ShutDownIPack", fa);
            }
        }
        
        public static string SignalConditioningModule {
            get {
                return ResourceManager.GetString("SignalConditioningModule", fa);
            }
        }
        
        public static string SignalStrength {
            get {
                return ResourceManager.GetString("SignalStrength", fa);
            }
        }
        
        public static string SimPIN {
            get {
                return ResourceManager.GetString("SimPIN", fa);
            }
        }
        
        public static string SimpleSensors {
            get {
                return ResourceManager.GetString("SimpleSensors", fa);
            }
        }
        
        public static string Site {
            get {
                return ResourceManager.GetString("Site", fa);
            }
        }
        
        public static string SiteConfiguration {
            get {
                return ResourceManager.GetString("SiteConfiguration", fa);
            }
        }
        
        public static string SiteDescription {
            get {
                return ResourceManager.GetString("SiteDescription", fa);
            }
        }
        
        public static string SiteDescriptorChanges {
            get {
                return ResourceManager.GetString("SiteDescriptorChanges", fa);
            }
        }
        
        public static string SiteDescriptorChangesShort {
            get {
                return ResourceManager.GetString("SiteDescriptorChangesShort", fa);
            }
        }
        
        public static string SiteDetails {
            get {
                return ResourceManager.GetString("SiteDetails", fa);
            }
        }
        
        public static string SiteFile {
            get {
                return ResourceManager.GetString("SiteFile", fa);
            }
        }
        
        public static string SiteFileAccessError {
            get {
                return ResourceManager.GetString("SiteFileAccessError", fa);
            }
        }
        
        public static string SiteFileAutomationRunningToolTip {
            get {
                return ResourceManager.GetString("SiteFileAutomationRunningToolTip", fa);
            }
        }
        
        public static string SiteFileInfoSaved {
            get {
                return ResourceManager.GetString("SiteFileInfoSaved", fa);
            }
        }
        
        public static string SiteFileLocationSaved {
            get {
                return ResourceManager.GetString("SiteFileLocationSaved", fa);
            }
        }
        
        public static string SiteFileNotFound {
            get {
                return ResourceManager.GetString("SiteFileNotFound", fa);
            }
        }
        
        public static string SiteFileOnlyOnFleetViewToolTip {
            get {
                return ResourceManager.GetString("SiteFileOnlyOnFleetViewToolTip", fa);
            }
        }
        
        public static string SiteFiles {
            get {
                return ResourceManager.GetString("SiteFiles", fa);
            }
        }
        
        public static string SiteFilesFolderDescription {
            get {
                return ResourceManager.GetString("SiteFilesFolderDescription", fa);
            }
        }
        
        public static string SiteFilesPath {
            get {
                return ResourceManager.GetString("SiteFilesPath", fa);
            }
        }
        
        public static string SiteGeneral {
            get {
                return ResourceManager.GetString("SiteGeneral", fa);
            }
        }
        
        public static string SiteInfoSaved {
            get {
                return ResourceManager.GetString("SiteInfoSaved", fa);
            }
        }
        
        public static string SiteInUse {
            get {
                return ResourceManager.GetString("SiteInUse", fa);
            }
        }
        
        public static string SiteLocation {
            get {
                return ResourceManager.GetString("SiteLocation", fa);
            }
        }
        
        public static string SiteLocationSaved {
            get {
                return ResourceManager.GetString("SiteLocationSaved", fa);
            }
        }
        
        public static string SiteMenuHeader {
            get {
                return ResourceManager.GetString("SiteMenuHeader", fa);
            }
        }
        
        public static string SiteName {
            get {
                return ResourceManager.GetString("SiteName", fa);
            }
        }
        
        public static string SiteNumber {
            get {
                return ResourceManager.GetString("SiteNumber", fa);
            }
        }
        
        public static string SiteNumberChange {
            get {
                return ResourceManager.GetString("SiteNumberChange", fa);
            }
        }
        
        public static string SiteNumberChangeConfirm {
            get {
                return ResourceManager.GetString("SiteNumberChangeConfirm", fa);
            }
        }
        
        public static string SiteNumberChangeTitle {
            get {
                return ResourceManager.GetString("SiteNumberChangeTitle", fa);
            }
        }
        
        public static string SiteNumberChangeWarning {
            get {
                return ResourceManager.GetString("SiteNumberChangeWarning", fa);
            }
        }
        
        public static string SiteNumberTooltip {
            get {
                return ResourceManager.GetString("SiteNumberTooltip", fa);
            }
        }
        
        public static string SiteTitle {
            get {
                return ResourceManager.GetString("SiteTitle", fa);
            }
        }
        
        public static string SiteUtilities {
            get {
                return ResourceManager.GetString("SiteUtilities", fa);
            }
        }
        
        public static string SkinMenuHeader {
            get {
                return ResourceManager.GetString("SkinMenuHeader", fa);
            }
        }
        
        public static string SkipDownload {
            get {
                return ResourceManager.GetString("SkipDownload", fa);
            }
        }
        
        public static string SkipFile {
            get {
                return ResourceManager.GetString("SkipFile", fa);
            }
        }
        
        public static string SkipImportOfFile {
            get {
                return ResourceManager.GetString("SkipImportOfFile", fa);
            }
        }
        
        public static string Skipped {
            get {
                return ResourceManager.GetString("Skipped", fa);
            }
        }
        
        public static string Slave {
            get {
                return ResourceManager.GetString("Slave", fa);
            }
        }
        
        public static string SlaveAddress {
            get {
                return ResourceManager.GetString("SlaveAddress", fa);
            }
        }
        
        public static string SlaveAddressTooltip {
            get {
                return ResourceManager.GetString("SlaveAddressTooltip", fa);
            }
        }
        
        public static string SLDFiles {
            get {
                return ResourceManager.GetString("SLDFiles", fa);
            }
        }
        
        public static string Slope {
            get {
                return ResourceManager.GetString("Slope", fa);
            }
        }
        
        public static string SmtpPort {
            get {
                return ResourceManager.GetString("SmtpPort", fa);
            }
        }
        
        public static string SmtpServer {
            get {
                return ResourceManager.GetString("SmtpServer", fa);
            }
        }
        
        public static string SNTP {
            get {
                return ResourceManager.GetString("SNTP", fa);
            }
        }
        
        public static string Spanish {
            get {
                return ResourceManager.GetString("Spanish", fa);
            }
        }
        
        public static string StandardDeviation {
            get {
                return ResourceManager.GetString("StandardDeviation", fa);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString("Start", fa);
            }
        }
        
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", fa);
            }
        }
        
        public static string StartDateTooltip {
            get {
                return ResourceManager.GetString("StartDateTooltip", fa);
            }
        }
        
        public static string StartDuration {
            get {
                return ResourceManager.GetString("StartDuration", fa);
            }
        }
        
        public static string StartEnd {
            get {
                return ResourceManager.GetString("StartEnd", fa);
            }
        }
        
        public static string StartingAutomationActions {
            get {
                return ResourceManager.GetString("StartingAutomationActions", fa);
            }
        }
        
        public static string StartingImport {
            get {
                return ResourceManager.GetString("StartingImport", fa);
            }
        }
        
        public static string StartingIPackFWUpgrade {
            get {
                return ResourceManager.GetString("StartingIPackFWUpgrade", fa);
            }
        }
        
        public static string StartingLogFWUpgrade {
            get {
                return ResourceManager.GetString("StartingLogFWUpgrade", fa);
            }
        }
        
        public static string StartupFromFirmwareFileMessagePart1 {
            get {
                return ResourceManager.GetString("StartupFromFirmwareFileMessagePart1", fa);
            }
        }
        
        public static string StartupFromFirmwareFileMessagePart2 {
            get {
                return ResourceManager.GetString("StartupFromFirmwareFileMessagePart2", fa);
            }
        }
        
        public static string StartupFromSiteFileMessage {
            get {
                return ResourceManager.GetString("StartupFromSiteFileMessage", fa);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", fa);
            }
        }
        
        public static string StaticIP {
            get {
                return ResourceManager.GetString("StaticIP", fa);
            }
        }
        
        public static string StatisticalReportingPeriod {
            get {
                return ResourceManager.GetString("StatisticalReportingPeriod", fa);
            }
        }
        
        public static string Statistics {
            get {
                return ResourceManager.GetString("Statistics", fa);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", fa);
            }
        }
        
        public static string StatusColon {
            get {
                return ResourceManager.GetString("StatusColon", fa);
            }
        }
        
        public static string StayImageTooltip {
            get {
                return ResourceManager.GetString("StayImageTooltip", fa);
            }
        }
    }
}
