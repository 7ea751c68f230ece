namespace Belmeto.SymProCommon.Resources {
    using System;
    
    
    /// <summary>
    ///   Provides access to localized resources.
    /// </summary>
    public partial class Strings {

        /// <summary>
        ///   Looks up a localized string similar to % recorded.
        /// </summary>
        public static string DataPercent {
            get {
                return ResourceManager.GetString("DataPercent", fa);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to %1 measurements per day..
        /// </summary>
        public static string DataPerDay {
            get {
                return ResourceManager.GetString("DataPerDay", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percentage and number of measurement data points collected per instrument configuration..
        /// </summary>
        public static string DataRecordedTooltip {
            get {
                return ResourceManager.GetString("DataRecordedTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Removed.
        /// </summary>
        public static string DataRemoved {
            get {
                return ResourceManager.GetString("DataRemoved", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Retrieval.
        /// </summary>
        public static string DataRetrieval {
            get {
                return ResourceManager.GetString("DataRetrieval", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of days and time frame of collected data. Note to calculate data recovery percentage multiply %number of measurements per day (based on short term interval) by number of days..
        /// </summary>
        public static string DataRetrievalTooltip {
            get {
                return ResourceManager.GetString("DataRetrievalTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Series.
        /// </summary>
        public static string DataSeries {
            get {
                return ResourceManager.GetString("DataSeries", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ave.
        /// </summary>
        public static string DataTypeAve {
            get {
                return ResourceManager.GetString("DataTypeAve", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max.
        /// </summary>
        public static string DataTypeMax {
            get {
                return ResourceManager.GetString("DataTypeMax", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min.
        /// </summary>
        public static string DataTypeMin {
            get {
                return ResourceManager.GetString("DataTypeMin", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Std Dev..
        /// </summary>
        public static string DataTypeSD {
            get {
                return ResourceManager.GetString("DataTypeSD", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Cached.
        /// </summary>
        public static string DateCached {
            get {
                return ResourceManager.GetString("DateCached", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Range.
        /// </summary>
        public static string DateRange {
            get {
                return ResourceManager.GetString("DateRange", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daylight Savings Time.
        /// </summary>
        public static string DaylightSavingsTime {
            get {
                return ResourceManager.GetString("DaylightSavingsTime", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dead Band Compensation.
        /// </summary>
        public static string DeadBandCompensation {
            get {
                return ResourceManager.GetString("DeadBandCompensation", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable dead band compensation at the logger..
        /// </summary>
        public static string DeadBandTooltip {
            get {
                return ResourceManager.GetString("DeadBandTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 Decimal.
        /// </summary>
        public static string DecimalPlace1 {
            get {
                return ResourceManager.GetString("DecimalPlace1", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 Decimals.
        /// </summary>
        public static string DecimalPlace2 {
            get {
                return ResourceManager.GetString("DecimalPlace2", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3 Decimals.
        /// </summary>
        public static string DecimalPlace3 {
            get {
                return ResourceManager.GetString("DecimalPlace3", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4 Decimals.
        /// </summary>
        public static string DecimalPlace4 {
            get {
                return ResourceManager.GetString("DecimalPlace4", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrypt.
        /// </summary>
        public static string Decrypt {
            get {
                return ResourceManager.GetString("Decrypt", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be decrypted. The file may have been encrypted with a different key.\n\n Would you like to save the file without decrypting it?.
        /// </summary>
        public static string DecryptFileFailed {
            get {
                return ResourceManager.GetString("DecryptFileFailed", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to file.
        /// </summary>
        public static string DefaultFilename {
            get {
                return ResourceManager.GetString("DefaultFilename", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Degrees.
        /// </summary>
        public static string Degrees {
            get {
                return ResourceManager.GetString("Degrees", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to deg.
        /// </summary>
        public static string DegreesAbbrev {
            get {
                return ResourceManager.GetString("DegreesAbbrev", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Degrees/V.
        /// </summary>
        public static string DegreesPerV {
            get {
                return ResourceManager.GetString("DegreesPerV", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Entry.
        /// </summary>
        public static string DeleteEntry {
            get {
                return ResourceManager.GetString("DeleteEntry", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete measurement data to free up memory on the logger..
        /// </summary>
        public static string DeleteMeasurementDataConfirmation {
            get {
                return ResourceManager.GetString("DeleteMeasurementDataConfirmation", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action cannot be undone. Unretrieved measurement data will permanently deleted. Data that has been retrieved and archived in the site database is safe and not affected..
        /// </summary>
        public static string DeleteMeasurementDataWarning {
            get {
                return ResourceManager.GetString("DeleteMeasurementDataWarning", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Report.
        /// </summary>
        public static string DeleteReport {
            get {
                return ResourceManager.GetString("DeleteReport", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your current report will be deleted.
        ///
        ///Are you sure you want to delete your current report?.
        /// </summary>
        public static string DeleteReportMessage {
            get {
                return ResourceManager.GetString("DeleteReportMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Site.
        /// </summary>
        public static string DeleteSite {
            get {
                return ResourceManager.GetString("DeleteSite", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting a site will remove all measurement data and notes archived in the site database. This action cannot be undone..
        /// </summary>
        public static string DeleteSiteDB {
            get {
                return ResourceManager.GetString("DeleteSiteDB", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site cannot be removed because: {0}.
        /// </summary>
        public static string DeleteSiteUnable {
            get {
                return ResourceManager.GetString("DeleteSiteUnable", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting site file....
        /// </summary>
        public static string DeletingSiteFile {
            get {
                return ResourceManager.GetString("DeletingSiteFile", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting unretrieved package file due to memory full. Some unretrieved measurement data may be lost..
        /// </summary>
        public static string DeletingUnretrievedPackageFilesWarning {
            get {
                return ResourceManager.GetString("DeletingUnretrievedPackageFilesWarning", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Denom.
        /// </summary>
        public static string Denominator {
            get {
                return ResourceManager.GetString("Denominator", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        public static string DescriptionLabel {
            get {
                return ResourceManager.GetString("DescriptionLabel", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination.
        /// </summary>
        public static string Destination {
            get {
                return ResourceManager.GetString("Destination", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string Details {
            get {
                return ResourceManager.GetString("Details", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Details.
        /// </summary>
        public static string Device {
            get {
                return ResourceManager.GetString("Device", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device connected via modem.
        /// </summary>
        public static string DeviceConnected {
            get {
                return ResourceManager.GetString("DeviceConnected", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string DeviceDetailsTitle {
            get {
                return ResourceManager.GetString("DeviceDetailsTitle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device modem connection was closed..
        /// </summary>
        public static string DeviceDisconnected {
            get {
                return ResourceManager.GetString("DeviceDisconnected", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device reconnected.
        /// </summary>
        public static string DeviceReconnected {
            get {
                return ResourceManager.GetString("DeviceReconnected", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string DeviceTitle {
            get {
                return ResourceManager.GetString("DeviceTitle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DHCP enabled.
        /// </summary>
        public static string DHCPEnabled {
            get {
                return ResourceManager.GetString("DHCPEnabled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The diagnostic interval and simple network time protocol should both be disabled to achieve the 10yr battery life. provided.
        /// </summary>
        public static string DiagnosticAndSntpDisabledWarning {
            get {
                return ResourceManager.GetString("DiagnosticAndSntpDisabledWarning", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, one data file per earlier / later scaling (Normal / scaled) or one data file for each (Unscaled) will be stored in the memory card for each diagnostic, short term and long term interval. If not enabled one data file will be stored in the memory card for each Scaled or Diagnostic data file combination..
        /// </summary>
        public static string DiagnosticScaledTooltip {
            get {
                return ResourceManager.GetString("DiagnosticScaledTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, data files will contain a sample of the following system measurements: Max Board Voltage White, Min Board Voltage White, Max Board Temperature, Min Board Temperature, Max Charge Voltage, Min Charge Voltage, Average Charge Voltage, Panel Charge power rate, Battery Electrolyte level, Battery Temperature, Power source, RH Supply Volt,  Raw Supply Voltage, Expanded analog input 4-16mA with EXT CH 1-n. .
        /// </summary>
        public static string DiagnosticTooltip {
            get {
                return ResourceManager.GetString("DiagnosticTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dial Number.
        /// </summary>
        public static string DialNumber {
            get {
                return ResourceManager.GetString("DialNumber", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dial String.
        /// </summary>
        public static string DialString {
            get {
                return ResourceManager.GetString("DialString", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIF Source.
        /// </summary>
        public static string DIFSource {
            get {
                return ResourceManager.GetString("DIFSource", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable.
        /// </summary>
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will disable encryption but still require a password preventing unauthorized configuration changes on the device..
        /// </summary>
        public static string DisableCryptoPWMessage {
            get {
                return ResourceManager.GetString("DisableCryptoPWMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Encryption.
        /// </summary>
        public static string DisableEncryption {
            get {
                return ResourceManager.GetString("DisableEncryption", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Pin.
        /// </summary>
        public static string DisablePin {
            get {
                return ResourceManager.GetString("DisablePin", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabling the device pin code could allow unauthorized users to connect to your device..
        /// </summary>
        public static string DisablePINMessage {
            get {
                return ResourceManager.GetString("DisablePINMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard All.
        /// </summary>
        public static string DiscardAll {
            get {
                return ResourceManager.GetString("DiscardAll", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard all of the unsaved configuration changes?.
        /// </summary>
        public static string DiscardAllInstrumentSettings {
            get {
                return ResourceManager.GetString("DiscardAllInstrumentSettings", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string Disconnect {
            get {
                return ResourceManager.GetString("Disconnect", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the device modem connection.
        /// </summary>
        public static string DisconnectRemoteTooltip {
            get {
                return ResourceManager.GetString("DisconnectRemoteTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display iPack status icon.
        /// </summary>
        public static string DisplayIPackStatus {
            get {
                return ResourceManager.GetString("DisplayIPackStatus", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DNS.
        /// </summary>
        public static string DNS {
            get {
                return ResourceManager.GetString("DNS", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary.
        /// </summary>
        public static string DNSPrimary {
            get {
                return ResourceManager.GetString("DNSPrimary", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary.
        /// </summary>
        public static string DNSSecondary {
            get {
                return ResourceManager.GetString("DNSSecondary", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DoCoMo Cellular.
        /// </summary>
        public static string DoCoMoCellular {
            get {
                return ResourceManager.GetString("DoCoMoCellular", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Done.
        /// </summary>
        public static string Done {
            get {
                return ResourceManager.GetString("Done", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download.
        /// </summary>
        public static string Download {
            get {
                return ResourceManager.GetString("Download", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download cancelled..
        /// </summary>
        public static string DownloadCancelled {
            get {
                return ResourceManager.GetString("DownloadCancelled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Complete.
        /// </summary>
        public static string DownloadComplete {
            get {
                return ResourceManager.GetString("DownloadComplete", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Download Completed.
        /// </summary>
        public static string DownloadCompleteInfo {
            get {
                return ResourceManager.GetString("DownloadCompleteInfo", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to downloaded file.
        /// </summary>
        public static string DownloadedFile {
            get {
                return ResourceManager.GetString("DownloadedFile", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Package File {0} saved using default filename..
        /// </summary>
        public static string DownloadedFiles {
            get {
                return ResourceManager.GetString("DownloadedFiles", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading....
        /// </summary>
        public static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading file...
        /// </summary>
        public static string DownloadingFiles {
            get {
                return ResourceManager.GetString("DownloadingFiles", fa);
            }
        }
        
        /// <summary>
        ///    Looks up a localized string similar to There are %1 measurements ready to download from the device. Would you like to download all new measurements now?.
        /// </summary>
        public static string DownloadPackageCount {
            get {
                return ResourceManager.GetString("DownloadPackageCount", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are new measurement data packages available for download.
        ///
        /// Would you  like to download all available packages now?.
        /// </summary>
        public static string DownloadPackageLogger {
            get {
                return ResourceManager.GetString("DownloadPackageLogger", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can cancel the current download and come back later to retrieve the remainder of the data packages. Data packages not-retrieved will be erased from the device as memory becomes full..
        /// </summary>
        public static string DownloadWillContinue {
            get {
                return ResourceManager.GetString("DownloadWillContinue", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ring Mode.
        /// </summary>
        public static string DuplexMode {
            get {
                return ResourceManager.GetString("DuplexMode", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration.
        /// </summary>
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration:.
        /// </summary>
        public static string DurationLabel {
            get {
                return ResourceManager.GetString("DurationLabel", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Usage Entry.
        /// </summary>
        public static string EditEntry {
            get {
                return ResourceManager.GetString("EditEntry", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Note.
        /// </summary>
        public static string EditNote {
            get {
                return ResourceManager.GetString("EditNote", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Configuration Preferences.
        /// </summary>
        public static string EditSettings {
            get {
                return ResourceManager.GetString("EditSettings", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective Date.
        /// </summary>
        public static string EffectiveDate {
            get {
                return ResourceManager.GetString("EffectiveDate", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective Date:.
        /// </summary>
        public static string EffectiveDateLabel {
            get {
                return ResourceManager.GetString("EffectiveDateLabel", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elev.
        /// </summary>
        public static string Elevation {
            get {
                return ResourceManager.GetString("Elevation", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation:.
        /// </summary>
        public static string ElevationColon {
            get {
                return ResourceManager.GetString("ElevationColon", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Message.
        /// </summary>
        public static string EmailMessage {
            get {
                return ResourceManager.GetString("EmailMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Mail Message Settings Saved.
        /// </summary>
        public static string EmailMessageSettingsSaved {
            get {
                return ResourceManager.GetString("EmailMessageSettingsSaved", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Retrieved Data.
        /// </summary>
        public static string EmailNow {
            get {
                return ResourceManager.GetString("EmailNow", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Schedule.
        /// </summary>
        public static string EmailSchedule {
            get {
                return ResourceManager.GetString("EmailSchedule", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Server.
        /// </summary>
        public static string EmailServer {
            get {
                return ResourceManager.GetString("EmailServer", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Mail Server Settings Saved.
        /// </summary>
        public static string EmailServerSettingsSaved {
            get {
                return ResourceManager.GetString("EmailServerSettingsSaved", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Settings Saved.
        /// </summary>
        public static string EmailSettingsSaved {
            get {
                return ResourceManager.GetString("EmailSettingsSaved", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Backup.
        /// </summary>
        public static string EnableBackup {
            get {
                return ResourceManager.GetString("EnableBackup", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled this feature will connect to the configured backup server if the network cannot be established or data messages are not acknowledged. Both primary and backup servers must be configured and may be entered in either a DNS address or IP address..
        /// </summary>
        public static string EnableBackupTooltip {
            get {
                return ResourceManager.GetString("EnableBackupTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Roaming.
        /// </summary>
        public static string EnableBGAN {
            get {
                return ResourceManager.GetString("EnableBGAN", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled the iPack will search for a available satelite network if the selected carrier network cannot be found..
        /// </summary>
        public static string EnableBGANTooltip {
            get {
                return ResourceManager.GetString("EnableBGANTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable DHCP.
        /// </summary>
        public static string EnableDHCP {
            get {
                return ResourceManager.GetString("EnableDHCP", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled the device will automatically receive its IP address from the network it is connected to..
        /// </summary>
        public static string EnableDhcpTooltip {
            get {
                return ResourceManager.GetString("EnableDhcpTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Data Speed Priority.
        /// </summary>
        public static string EnableHighSpeed {
            get {
                return ResourceManager.GetString("EnableHighSpeed", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Pull Up.
        /// </summary>
        public static string EnableIntPullUp {
            get {
                return ResourceManager.GetString("EnableIntPullUp", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file was not encrypted before being fully downloaded. As a result, the file will be saved without being encrypted.
        ///
        ///Encryption Key: {0}.
        /// </summary>
        public static string EncryptFileIgnored {
            get {
                return ResourceManager.GetString("EncryptFileIgnored", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Key.
        /// </summary>
        public static string EncryptionKey {
            get {
                return ResourceManager.GetString("EncryptionKey", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The encryption key/phrase is incorrect. This software cannot decrypt data packages encrypted with a different key..
        /// </summary>
        public static string EncryptionKeyIncorrect {
            get {
                return ResourceManager.GetString("EncryptionKeyIncorrect", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Encryption Key Found.
        /// </summary>
        public static string EncryptionKeyNotFound {
            get {
                return ResourceManager.GetString("EncryptionKeyNotFound", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Key Phrase.
        /// </summary>
        public static string EncryptionKeyPrompt {
            get {
                return ResourceManager.GetString("EncryptionKeyPrompt", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption key phrase does not meet the following password criteria:\r\n\r\nMust be at least 4 characters\r\nMust be less than 128 characters\r\nCannot be all numbers or all letters\r\nCannot have commas (&quot;,&quot;)\r\nCannot have spaces &quot; &quot; or the following special characters (!, #, $, %, ?, @, *, |, +, -).
        /// </summary>
        public static string EncryptionKeyStringValidationMessage {
            get {
                return ResourceManager.GetString("EncryptionKeyStringValidationMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Encryption Key.
        /// </summary>
        public static string EncryptionKeyStringValidationTitle {
            get {
                return ResourceManager.GetString("EncryptionKeyStringValidationTitle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Key.
        /// </summary>
        public static string EncryptionKeyTitle {
            get {
                return ResourceManager.GetString("EncryptionKeyTitle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to select a different encryption key?.
        /// </summary>
        public static string EncryptionKeyValidationMessage {
            get {
                return ResourceManager.GetString("EncryptionKeyValidationMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Encryption Key.
        /// </summary>
        public static string EncryptionKeyValidationTitle {
            get {
                return ResourceManager.GetString("EncryptionKeyValidationTitle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Key. For devices already set up for encryption, you must type the same key phrase that was used to encrypt the data packages..
        /// </summary>
        public static string EncryptionPasswordLoggerTooltip {
            get {
                return ResourceManager.GetString("EncryptionPasswordLoggerTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabling or changing encryption will erase all unretrieve Data Packages.
        ///
        ///Retrieve all Data Packages before proceeding..
        /// </summary>
        public static string EncryptionPasswordSetWarning {
            get {
                return ResourceManager.GetString("EncryptionPasswordSetWarning", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Key. This will be used to encrypt data packages before they are saved..
        /// </summary>
        public static string EncryptionPasswordSiteTooltip {
            get {
                return ResourceManager.GetString("EncryptionPasswordSiteTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption Key Phrase:.
        /// </summary>
        public static string EncryptionPhrasePrompt {
            get {
                return ResourceManager.GetString("EncryptionPhrasePrompt", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can cancel the current measurement download and come back later to retrieve the remainder of the measurement data. Measurement data not retrieved will be erased from the device when memory becomes full..
        /// </summary>
        public static string EncryptionPromptMessage {
            get {
                return ResourceManager.GetString("EncryptionPromptMessage", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Encryption.
        /// </summary>
        public static string EncryptionTitle {
            get {
                return ResourceManager.GetString("EncryptionTitle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End.
        /// </summary>
        public static string End {
            get {
                return ResourceManager.GetString("End", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Date.
        /// </summary>
        public static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date of data export. Use Clear to remove the end date. The end date should always be on or after the start date..
        /// </summary>
        public static string EndDateTooltip {
            get {
                return ResourceManager.GetString("EndDateTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Time.
        /// </summary>
        public static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to English.
        /// </summary>
        public static string English {
            get {
                return ResourceManager.GetString("English", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Key.
        /// </summary>
        public static string EnterKey {
            get {
                return ResourceManager.GetString("EnterKey", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter New SymPro Password.
        /// </summary>
        public static string EnterNewPassword {
            get {
                return ResourceManager.GetString("EnterNewPassword", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter New Logger PIN.
        /// </summary>
        public static string EnterNewPIN {
            get {
                return ResourceManager.GetString("EnterNewPIN", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Password.
        /// </summary>
        public static string EnterPassword {
            get {
                return ResourceManager.GetString("EnterPassword", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Logger PIN.
        /// </summary>
        public static string EnterPIN {
            get {
                return ResourceManager.GetString("EnterPIN", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Download.
        /// </summary>
        public static string EnumActivityDownloadData {
            get {
                return ResourceManager.GetString("EnumActivityDownloadData", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Idle.
        /// </summary>
        public static string EnumActivityIdle {
            get {
                return ResourceManager.GetString("EnumActivityIdle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline.
        /// </summary>
        public static string EnumActivityOffline {
            get {
                return ResourceManager.GetString("EnumActivityOffline", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrading Software.
        /// </summary>
        public static string EnumActivityUpgradeFW {
            get {
                return ResourceManager.GetString("EnumActivityUpgradeFW", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string EnumAppModeAuto {
            get {
                return ResourceManager.GetString("EnumAppModeAuto", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string EnumAppModeUser {
            get {
                return ResourceManager.GetString("EnumAppModeUser", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 10 MINUTES.
        /// </summary>
        public static string EnumAvgInterval10Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval10Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 15 MINUTES.
        /// </summary>
        public static string EnumAvgInterval15Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval15Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 MINUTE.
        /// </summary>
        public static string EnumAvgInterval1Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval1Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 MINUTES.
        /// </summary>
        public static string EnumAvgInterval2Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval2Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 30 MINUTES.
        /// </summary>
        public static string EnumAvgInterval30Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval30Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5 MINUTES.
        /// </summary>
        public static string EnumAvgInterval5Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval5Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 60 MINUTES.
        /// </summary>
        public static string EnumAvgInterval60Min {
            get {
                return ResourceManager.GetString("EnumAvgInterval60Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DAILY.
        /// </summary>
        public static string EnumAvgIntervalDaily {
            get {
                return ResourceManager.GetString("EnumAvgIntervalDaily", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MONTHLY.
        /// </summary>
        public static string EnumAvgIntervalMonthly {
            get {
                return ResourceManager.GetString("EnumAvgIntervalMonthly", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 19200.
        /// </summary>
        public static string EnumBaudRate19200 {
            get {
                return ResourceManager.GetString("EnumBaudRate19200", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Albedo.
        /// </summary>
        public static string EnumCalculatedMathFunctionAlbedo {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionAlbedo", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azimuth.
        /// </summary>
        public static string EnumCalculatedMathFunctionAzimuthAngle {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionAzimuthAngle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Insolation.
        /// </summary>
        public static string EnumCalculatedMathFunctionDailyInsolation {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionDailyInsolation", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Sum.
        /// </summary>
        public static string EnumCalculatedMathFunctionDailySum {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionDailySum", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DNI.
        /// </summary>
        public static string EnumCalculatedMathFunctionDni {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionDni", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        public static string EnumCalculatedMathFunctionNone {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionNone", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ratio.
        /// </summary>
        public static string EnumCalculatedMathFunctionRatio {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionRatio", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zenith.
        /// </summary>
        public static string EnumCalculatedMathFunctionZenithAngle {
            get {
                return ResourceManager.GetString("EnumCalculatedMathFunctionZenithAngle", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        public static string EnumCallReasonRetry {
            get {
                return ResourceManager.GetString("EnumCallReasonRetry", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduled.
        /// </summary>
        public static string EnumCallReasonScheduled {
            get {
                return ResourceManager.GetString("EnumCallReasonScheduled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Initiated.
        /// </summary>
        public static string EnumCallReasonUserInit {
            get {
                return ResourceManager.GetString("EnumCallReasonUserInit", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string EnumChannelMathTypeLinear {
            get {
                return ResourceManager.GetString("EnumChannelMathTypeLinear", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modbus.
        /// </summary>
        public static string EnumChannelMathTypeModbus {
            get {
                return ResourceManager.GetString("EnumChannelMathTypeModbus", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thermistor (Steinhart).
        /// </summary>
        public static string EnumChannelMathTypeThermistorSH {
            get {
                return ResourceManager.GetString("EnumChannelMathTypeThermistorSH", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Unknown&gt;.
        /// </summary>
        public static string EnumChannelMathTypeUnknown {
            get {
                return ResourceManager.GetString("EnumChannelMathTypeUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vane.
        /// </summary>
        public static string EnumChannelMathTypeVane {
            get {
                return ResourceManager.GetString("EnumChannelMathTypeVane", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.5V.
        /// </summary>
        public static string EnumChannelReferenceVoltage2V5 {
            get {
                return ResourceManager.GetString("EnumChannelReferenceVoltage2V5", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5V.
        /// </summary>
        public static string EnumChannelReferenceVoltage5V {
            get {
                return ResourceManager.GetString("EnumChannelReferenceVoltage5V", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string EnumChannelReferenceVoltageUnknown {
            get {
                return ResourceManager.GetString("EnumChannelReferenceVoltageUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string EnumConnStatActive {
            get {
                return ResourceManager.GetString("EnumConnStatActive", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting.
        /// </summary>
        public static string EnumConnStatAvailable {
            get {
                return ResourceManager.GetString("EnumConnStatAvailable", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnected.
        /// </summary>
        public static string EnumConnStatDisconnected {
            get {
                return ResourceManager.GetString("EnumConnStatDisconnected", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string EnumConnStatInUse {
            get {
                return ResourceManager.GetString("EnumConnStatInUse", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string EnumConnStatUnknown {
            get {
                return ResourceManager.GetString("EnumConnStatUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to COMMUNICATION.
        /// </summary>
        public static string EnumDataExportClassCommunication {
            get {
                return ResourceManager.GetString("EnumDataExportClassCommunication", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIAGNOSTIC.
        /// </summary>
        public static string EnumDataExportClassDiagnostic {
            get {
                return ResourceManager.GetString("EnumDataExportClassDiagnostic", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EVENTS.
        /// </summary>
        public static string EnumDataExportClassEvents {
            get {
                return ResourceManager.GetString("EnumDataExportClassEvents", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MEASUREMENTS.
        /// </summary>
        public static string EnumDataExportClassMeasurements {
            get {
                return ResourceManager.GetString("EnumDataExportClassMeasurements", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOTES.
        /// </summary>
        public static string EnumDataExportClassNotes {
            get {
                return ResourceManager.GetString("EnumDataExportClassNotes", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PACKAGE METADATA.
        /// </summary>
        public static string EnumDataExportClassPackageMetadata {
            get {
                return ResourceManager.GetString("EnumDataExportClassPackageMetadata", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PACKAGE SAMPLES.
        /// </summary>
        public static string EnumDataExportClassPackageSamples {
            get {
                return ResourceManager.GetString("EnumDataExportClassPackageSamples", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PACAKGE.
        /// </summary>
        public static string EnumDataExportClassPackageUnknown {
            get {
                return ResourceManager.GetString("EnumDataExportClassPackageUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SENSOR HISTORY.
        /// </summary>
        public static string EnumDataExportClassSensorHistory {
            get {
                return ResourceManager.GetString("EnumDataExportClassSensorHistory", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 10 mins.
        /// </summary>
        public static string EnumDuration10Mins {
            get {
                return ResourceManager.GetString("EnumDuration10Mins", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 12 HRS.
        /// </summary>
        public static string EnumDuration12Hrs {
            get {
                return ResourceManager.GetString("EnumDuration12Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 HOUR.
        /// </summary>
        public static string EnumDuration1Hr {
            get {
                return ResourceManager.GetString("EnumDuration1Hr", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 min.
        /// </summary>
        public static string EnumDuration1Min {
            get {
                return ResourceManager.GetString("EnumDuration1Min", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 HRS.
        /// </summary>
        public static string EnumDuration2Hrs {
            get {
                return ResourceManager.GetString("EnumDuration2Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 30 mins.
        /// </summary>
        public static string EnumDuration30Mins {
            get {
                return ResourceManager.GetString("EnumDuration30Mins", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4 HRS.
        /// </summary>
        public static string EnumDuration4Hrs {
            get {
                return ResourceManager.GetString("EnumDuration4Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 6 HRS.
        /// </summary>
        public static string EnumDuration6Hrs {
            get {
                return ResourceManager.GetString("EnumDuration6Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CONTINUOUS.
        /// </summary>
        public static string EnumDurationCont {
            get {
                return ResourceManager.GetString("EnumDurationCont", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full.
        /// </summary>
        public static string EnumExpModeFull {
            get {
                return ResourceManager.GetString("EnumExpModeFull", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string EnumExpModeNormal {
            get {
                return ResourceManager.GetString("EnumExpModeNormal", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PSCM.
        /// </summary>
        public static string EnumExpModePSCM {
            get {
                return ResourceManager.GetString("EnumExpModePSCM", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scaled.
        /// </summary>
        public static string EnumExpModeScaled {
            get {
                return ResourceManager.GetString("EnumExpModeScaled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor.
        /// </summary>
        public static string EnumExpModeSensor {
            get {
                return ResourceManager.GetString("EnumExpModeSensor", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unscaled.
        /// </summary>
        public static string EnumExpModeUnscaled {
            get {
                return ResourceManager.GetString("EnumExpModeUnscaled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF.
        /// </summary>
        public static string EnumFileTypePdf {
            get {
                return ResourceManager.GetString("EnumFileTypePdf", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PNG.
        /// </summary>
        public static string EnumFileTypePng {
            get {
                return ResourceManager.GetString("EnumFileTypePng", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TIFF.
        /// </summary>
        public static string EnumFileTypeTiff {
            get {
                return ResourceManager.GetString("EnumFileTypeTiff", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 10 MINUTES.
        /// </summary>
        public static string EnumFreqInt10mins {
            get {
                return ResourceManager.GetString("EnumFreqInt10mins", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 12 HOURS.
        /// </summary>
        public static string EnumFreqInt12Hrs {
            get {
                return ResourceManager.GetString("EnumFreqInt12Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 HOUR.
        /// </summary>
        public static string EnumFreqInt1Hr {
            get {
                return ResourceManager.GetString("EnumFreqInt1Hr", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 DAYS.
        /// </summary>
        public static string EnumFreqInt2Days {
            get {
                return ResourceManager.GetString("EnumFreqInt2Days", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 HOURS.
        /// </summary>
        public static string EnumFreqInt2Hrs {
            get {
                return ResourceManager.GetString("EnumFreqInt2Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 30 MINUTES.
        /// </summary>
        public static string EnumFreqInt30mins {
            get {
                return ResourceManager.GetString("EnumFreqInt30mins", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3 DAYS.
        /// </summary>
        public static string EnumFreqInt3Days {
            get {
                return ResourceManager.GetString("EnumFreqInt3Days", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4 DAYS.
        /// </summary>
        public static string EnumFreqInt4Days {
            get {
                return ResourceManager.GetString("EnumFreqInt4Days", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4 HOURS.
        /// </summary>
        public static string EnumFreqInt4Hrs {
            get {
                return ResourceManager.GetString("EnumFreqInt4Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5 DAYS.
        /// </summary>
        public static string EnumFreqInt5Days {
            get {
                return ResourceManager.GetString("EnumFreqInt5Days", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 6 DAYS.
        /// </summary>
        public static string EnumFreqInt6Days {
            get {
                return ResourceManager.GetString("EnumFreqInt6Days", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 6 HOURS.
        /// </summary>
        public static string EnumFreqInt6Hrs {
            get {
                return ResourceManager.GetString("EnumFreqInt6Hrs", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DAILY.
        /// </summary>
        public static string EnumFreqIntDaily {
            get {
                return ResourceManager.GetString("EnumFreqIntDaily", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DISABLED.
        /// </summary>
        public static string EnumFreqIntDisabled {
            get {
                return ResourceManager.GetString("EnumFreqIntDisabled", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WEEKLY.
        /// </summary>
        public static string EnumFreqIntWeekly {
            get {
                return ResourceManager.GetString("EnumFreqIntWeekly", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACCESS.
        /// </summary>
        public static string EnumIPackModelAccess {
            get {
                return ResourceManager.GetString("EnumIPackModelAccess", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LTE-FDD (power class 3, 250 mW).
        /// </summary>
        public static string EnumIPackModelAccessLteG {
            get {
                return ResourceManager.GetString("EnumIPackModelAccessLteG", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LTE-TDD (power class 3, 250 mW).
        /// </summary>
        public static string EnumIPackModelAccessTdd {
            get {
                return ResourceManager.GetString("EnumIPackModelAccessTdd", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CDMA1xRTT.
        /// </summary>
        public static string EnumIPackModelCDMA {
            get {
                return ResourceManager.GetString("EnumIPackModelCDMA", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CDMA1x EV-DO Rev.A.
        /// </summary>
        public static string EnumIPackModelCDMAC1 {
            get {
                return ResourceManager.GetString("EnumIPackModelCDMAC1", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct.
        /// </summary>
        public static string EnumIPackModelDirect {
            get {
                return ResourceManager.GetString("EnumIPackModelDirect", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DoCoMo.
        /// </summary>
        public static string EnumIPackModelDoCoMo {
            get {
                return ResourceManager.GetString("EnumIPackModelDoCoMo", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iGotUSBDoCoMo.
        /// </summary>
        public static string EnumIPackModelDoCoMoLte {
            get {
                return ResourceManager.GetString("EnumIPackModelDoCoMoLte", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GSM.
        /// </summary>
        public static string EnumIPackModelGSM {
            get {
                return ResourceManager.GetString("EnumIPackModelGSM", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GSM/GPRS.
        /// </summary>
        public static string EnumIPackModelGSM3G {
            get {
                return ResourceManager.GetString("EnumIPackModelGSM3G", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GSM-R1.
        /// </summary>
        public static string EnumIPackModelGSMR1 {
            get {
                return ResourceManager.GetString("EnumIPackModelGSMR1", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iridium.
        /// </summary>
        public static string EnumIPackModelIridium {
            get {
                return ResourceManager.GetString("EnumIPackModelIridium", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iGotUSB at&amp;t.
        /// </summary>
        public static string EnumIPackModelLteAtt {
            get {
                return ResourceManager.GetString("EnumIPackModelLteAtt", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iGotUSBLte.
        /// </summary>
        public static string EnumIPackModelLteG {
            get {
                return ResourceManager.GetString("EnumIPackModelLteG", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iGotUSB SoftBank.
        /// </summary>
        public static string EnumIPackModelLteTdd {
            get {
                return ResourceManager.GetString("EnumIPackModelLteTdd", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iGotUSB Verizon.
        /// </summary>
        public static string EnumIPackModelLteVzw {
            get {
                return ResourceManager.GetString("EnumIPackModelLteVzw", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string EnumIPackModelNone {
            get {
                return ResourceManager.GetString("EnumIPackModelNone", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string EnumIPackModelUnknown {
            get {
                return ResourceManager.GetString("EnumIPackModelUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  CDMA 1900.
        /// </summary>
        public static string EnumIPackModemBand3Cdma1900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3Cdma1900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CDMA 800.
        /// </summary>
        public static string EnumIPackModemBand3Cdma2020 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3Cdma2020", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) band1(2100MHz).
        /// </summary>
        public static string EnumIPackModemBand3G1900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G1900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) Band(1900MHz).
        /// </summary>
        public static string EnumIPackModemBand3G2100 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G2100", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) IMT-EU/UK Head.
        /// </summary>
        public static string EnumIPackModemBand3G2100IV {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G2100IV", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) band5(850MHz).
        /// </summary>
        public static string EnumIPackModemBand3G850 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G850", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) multi-band: 850/1900MHz.
        /// </summary>
        public static string EnumIPackModemBand3G8501900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G8501900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) band 5,4&amp;2 (850MHz,1900MHz, &amp;2100MHz).
        /// </summary>
        public static string EnumIPackModemBand3G85019002100 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G85019002100", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) band8(900MHz).
        /// </summary>
        public static string EnumIPackModemBand3G900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3G(W-CDMA) multi-band: 900/2100MHz.
        /// </summary>
        public static string EnumIPackModemBand3G9002100 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand3G9002100", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE) band 4(1800MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteAtt1800 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteAtt1800", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE) band 2(1900MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteAtt1900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteAtt1900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE) band 1(3G 2100MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteAtt2100 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteAtt2100", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE) band 7(2600MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteAtt2600 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteAtt2600", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE) band 8 (900MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteAtt900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteAtt900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE TDD) band 39(1900MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteTdd1900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteTdd1900", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE TDD) band 38(2300MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteTdd2300 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteTdd2300", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4G(LTE TDD) band 40(2600MHz).
        /// </summary>
        public static string EnumIPackModemBand4GLteTdd2600 {
            get {
                return ResourceManager.GetString("EnumIPackModemBand4GLteTdd2600", fa);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string EnumIPackModemBandAuto {
            get {
                return ResourceManager.GetString("EnumIPackModemBandAuto", fa);
            }
        }
    }
}
