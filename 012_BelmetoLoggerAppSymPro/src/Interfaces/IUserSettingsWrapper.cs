namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface IUserSettingsWrapper
    {
        /// <summary>
        /// Each path setting here is stored as entered; the interface itself does not check that
        /// the folder exists.
        /// </summary>
        string CalibrationReportsPath { get; set; }

        bool CommunicationTimingLogIsEnabled { get; set; }

        /// <summary>
        /// Base path for the 'Open/Save' dialog support
        /// </summary>
        string DefaultPath { get; set; }

        /// <summary>
        /// Controls whether or not to grab a fresh copy of the datastore, or use the existing data store
        /// This is used during communication so that the data store doesn't get overwritten
        /// </summary>
        bool DoNotRetrieveExistingFiles { get; set; }

        /// <summary>
        /// Path to export the csv file
        /// </summary>
        string ExportFilePath { get; set; }

        string FirmwareFilePath { get; set; }

        /// <summary>
        /// Controls whether or not to extract all of the files in a package file
        /// and import them into the datastore
        /// </summary>
        bool ImportAfterRetrieve { get; set; }

        bool IsDeleteMeasurementDataEnabled { get; set; }

        string Language { get; set; }

        /// <summary>
        /// Full path to datastore to 'open' when opening log tools. 
        /// </summary>
        string LastConfigFilePath { get; set; }

        /// <summary>
        /// Last path that was used for the SymphoniePRO software update.
        /// Also defaults to the App's path where symautoupdate.exe was downloaded.
        /// </summary>
        string LastSoftwareUpdateDownloadFilePath { get; set; }

        /// <summary>
        /// Path where log files are saved, if logging to file is selected
        /// </summary>
        string LogFilePath { get; set; }

        /// <summary>
        ///     Controls the visibility map in the status bar
        /// </summary>
        bool MapVisible { get; set; }

        /// <summary>
        /// Path where the Belmeto export json config file is located
        /// </summary>
        string BelmetoExportConfigFilePath { get; set; }

        /// <summary>
        /// Typically where the raw data gets stored.
        /// </summary>
        string RawDataPath { get; set; }

        /// <summary>
        /// Non-Edit: set by the data import wizard. The most recently created 
        /// progress report file. After import, typically used to set the 
        /// export wizard default data file.
        /// </summary>
        string ReportFilePath { get; set; }

        /// <summary>
        /// Controls whether or not data imported to the Raw folder will have
        /// any averages rounded.
        /// </summary>
        bool RoundDataPointsOnImport { get; set; }

        /// <summary>
        /// Controls showing additional channel details such as A,B,C thermistor coefficients
        /// </summary>
        bool ShowAdditionalChannelDetails { get; set; }

        /// <summary>
        /// Feature flag (UI visual) for offline feature
        /// </summary>
        bool OfflineFeature { get; set; }

        /// <summary>
        /// If set to true, causes the app to skip the connect and scan stage
        /// Mainly used for troubleshooting field issues, NOT when datalogger is connected.
        /// </summary>
        bool OfflineModeEnabled { get; set; }

        /// <summary>
        /// Full path for the 'last' site db file.
        /// </summary>
        string SiteFilePath { get; set; }

        /// <summary>
        /// Both the update server and the utilities path feed the software update process.
        /// </summary>
        string UpdateServer { get; set; }

        /// <summary>
        /// If not blank, and it points to a legit directory, forces the save for 
        /// automated update process (file in symconverter) to a fixed bucket of 
        /// MFG tools w/ auto update bat and PDB.
        /// </summary>
        string UtilitiesPath { get; set; }

        /// <summary>
        /// Any text passed to this method where the format {0} is used will
        /// be replaced by the DB ID.
        /// 
        /// Tests for a site set to zero (0), and if found tries to insert the ACTUAL site
        /// number. 
        /// 
        /// This is to handle a new logger which has no serial number configured -
        /// at that point the site number is simply a dummy number until it can
        /// get updated (typically on first calibration) and then confirmed
        /// overnight.
        /// </summary>
        string FormatDBPath(int site, string databaseExtension);

        /// <summary>
        /// Unlike FormatDBPath this takes no extension, so the cached data path is built from the
        /// site number alone.
        /// </summary>
        string FormatCachedDataPath(int site);

        /// <summary>
        /// This flag is separate from CommunicationTimingLogIsEnabled; each one switches its own
        /// log.
        /// </summary>
        bool CommunicationLoggingIsEnabled { get; set; }

        /// <summary>
        /// The tunnel feature is switched by its own flag, apart from OfflineFeature.
        /// </summary>
        bool TunnelFeatureEnabled { get; set; }

        /// <summary>
        /// When set, commands are sent only once and are not retried.
        /// </summary>
        bool CommandRetryDisabled { get; set; }
        /// <summary>
        /// Folder where sensor configuration files are read and written.
        /// </summary>
        string SensorConfigurationsPath { get; set; }

    }
}
