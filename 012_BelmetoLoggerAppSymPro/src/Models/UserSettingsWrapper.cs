/*
 * Exposes the application's settings through an instance that implements IUserSettingsWrapper,
 * while every value actually lives in the static UserSettings type. The wrapper keeps no fields of
 * its own, so any number of instances read and write the same shared values. Most properties
 * follow one pattern: the getter returns the entry's Value, and the setter hands the new value to
 * SetAndSave. DefaultPath is the one property that reads and assigns its UserSettings member
 * directly. The two methods forward their arguments to UserSettings formatting helpers unchanged.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <seealso cref="Belmeto.LoggerApp.SymPro.Interfaces.IUserSettingsWrapper" />
    public class UserSettingsWrapper : IUserSettingsWrapper
    {
        #region Public Constructors

        /// <summary>
        /// Does no work; with no instance state there is nothing to initialise, and the settings
        /// are available as soon as UserSettings itself is.
        /// </summary>
        public UserSettingsWrapper()
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Template for the setting-backed properties below: there is no cache, so a change made
        /// elsewhere through UserSettings is seen on the next get.
        /// </summary>
        public string CalibrationReportsPath
        {
            get
            {
                return UserSettings.CalibrationReportsPath.Value;
            }
            set
            {
                // No validation happens here, so null or empty strings reach SetAndSave as given.
                // Every setter of this form persists through that call rather than through any
                // separate save step.
                UserSettings.CalibrationReportsPath.SetAndSave(value);
            }
        }

        public bool CommunicationTimingLogIsEnabled
        {
            get
            {
                return UserSettings.CommunicationTimingLogIsEnabled.Value;
            }
            set
            {
                UserSettings.CommunicationTimingLogIsEnabled.SetAndSave(value);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this member has no Value or SetAndSave. The getter and setter
        /// read and assign the UserSettings member as it stands, so a set here does not pass
        /// through the save call the other properties use.
        /// </summary>
        public string DefaultPath
        {
            get
            {
                return UserSettings.DefaultPath;
            }
            set
            {
                UserSettings.DefaultPath = value;
            }
        }

        public bool DoNotRetrieveExistingFiles
        {
            get
            {
                return UserSettings.DoNotRetrieveExistingFiles.Value;
            }
            set
            {
                UserSettings.DoNotRetrieveExistingFiles.SetAndSave(value);
            }
        }

        public string ExportFilePath
        {
            get
            {
                return UserSettings.ExportFilePath.Value;
            }
            set
            {
                UserSettings.ExportFilePath.SetAndSave(value);
            }
        }

        /// <summary>
        /// UpdateItem's download action reads UserSettings.FirmwareFilePath.Value directly and
        /// combines it with the download's file name. Changing this value therefore moves where
        /// later firmware downloads are saved.
        /// </summary>
        public string FirmwareFilePath
        {
            get
            {
                return UserSettings.FirmwareFilePath.Value;
            }
            set
            {
                UserSettings.FirmwareFilePath.SetAndSave(value);
            }
        }

        public bool ImportAfterRetrieve
        {
            get
            {
                return UserSettings.ImportAfterRetrieve.Value;
            }
            set
            {
                UserSettings.ImportAfterRetrieve.SetAndSave(value);
            }
        }

        public bool IsDeleteMeasurementDataEnabled
        {
            get
            {
                return UserSettings.IsDeleteMeasurementDataEnabled.Value;
            }
            set
            {
                UserSettings.IsDeleteMeasurementDataEnabled.SetAndSave(value);
            }
        }

        public string Language
        {
            get
            {
                return UserSettings.Language.Value;
            }
            set
            {
                UserSettings.Language.SetAndSave(value);
            }
        }

        public string LastConfigFilePath
        {
            get
            {
                return UserSettings.LastConfigFilePath.Value;
            }
            set
            {
                UserSettings.LastConfigFilePath.SetAndSave(value);
            }
        }

        /// <summary>
        /// UpdateItem writes this setting straight to UserSettings when a desktop application
        /// download completes. A read here returns that folder even though the write never went
        /// through this wrapper.
        /// </summary>
        public string LastSoftwareUpdateDownloadFilePath
        {
            get
            {
                return UserSettings.LastSoftwareUpdateDownloadFilePath.Value;
            }
            set
            {
                UserSettings.LastSoftwareUpdateDownloadFilePath.SetAndSave(value);
            }
        }

        public string LogFilePath
        {
            get
            {
                return UserSettings.LogFilePath.Value;
            }
            set
            {
                UserSettings.LogFilePath.SetAndSave(value);
            }
        }

        public bool MapVisible
        {
            get
            {
                return UserSettings.MapVisible.Value;
            }
            set
            {
                UserSettings.MapVisible.SetAndSave(value);
            }
        }

        public string BelmetoExportConfigFilePath
        {
            get
            {
                return UserSettings.BelmetoExportConfigFilePath.Value;
            }
            set
            {
                UserSettings.BelmetoExportConfigFilePath.SetAndSave(value);
            }
        }

        public string RawDataPath
        {
            get
            {
                return UserSettings.RawDataPath.Value;
            }
            set
            {
                UserSettings.RawDataPath.SetAndSave(value);
            }
        }

        public string ReportFilePath
        {
            get
            {
                return UserSettings.ReportFilePath.Value;
            }
            set
            {
                UserSettings.ReportFilePath.SetAndSave(value);
            }
        }

        public bool RoundDataPointsOnImport
        {
            get
            {
                return UserSettings.RoundDataPointsOnImport.Value;
            }
            set
            {
                UserSettings.RoundDataPointsOnImport.SetAndSave(value);
            }
        }

        public bool ShowAdditionalChannelDetails
        {
            get
            {
                return UserSettings.ShowAdditionalChannelDetails.Value;
            }
            set
            {
                UserSettings.ShowAdditionalChannelDetails.SetAndSave(value);
            }
        }

        /// <summary>
        /// This setting is kept separate from OfflineModeEnabled below. Each one is read and saved
        /// through its own UserSettings entry, and nothing here links the two.
        /// </summary>
        public bool OfflineFeature
        {
            get
            {
                return UserSettings.OfflineFeature.Value;
            }

            set
            {
                UserSettings.OfflineFeature.SetAndSave(value);
            }
        }

        public bool OfflineModeEnabled
        {
            get
            {
                return UserSettings.OfflineModeEnabled.Value;
            }
            set
            {
                UserSettings.OfflineModeEnabled.SetAndSave(value);
            }
        }

        public string SiteFilePath
        {
            get
            {
                return UserSettings.SiteFilePath.Value;
            }
            set
            {
                UserSettings.SiteFilePath.SetAndSave(value);
            }
        }

        public string UpdateServer
        {
            get
            {
                return UserSettings.UpdateServer.Value;
            }
            set
            {
                UserSettings.UpdateServer.SetAndSave(value);
            }
        }

        public string UtilitiesPath
        {
            get
            {
                return UserSettings.UtilitiesPath.Value;
            }
            set
            {
                UserSettings.UtilitiesPath.SetAndSave(value);
            }
        }

        public bool TunnelFeatureEnabled
        {
            get
            {
                return UserSettings.TunnelFeatureEnabled.Value;
            }
            set
            {
                UserSettings.TunnelFeatureEnabled.SetAndSave(value);
            }
        }

        public bool CommunicationLoggingIsEnabled
        {
            get
            {
                return UserSettings.CommunicationLoggingIsEnabled.Value;
            }
            set
            {
                UserSettings.CommunicationLoggingIsEnabled.SetAndSave(value);
            }
        }

        public string SensorConfigurationsPath
        {
            get
            {
                return UserSettings.SensorConfigurationsPath.Value;
            }
            set
            {
                UserSettings.SensorConfigurationsPath.SetAndSave(value);
            }
        }

        public bool CommandRetryDisabled
        {
            get
            {
                return UserSettings.CommandRetryDisabled.Value;
            }
            set
            {
                UserSettings.CommandRetryDisabled.SetAndSave(value);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The site number is passed through unchanged. How the cached-data path is built, and what
        /// an unknown site yields, is decided by UserSettings.FormatCachedDataPath.
        /// </summary>
        public string FormatCachedDataPath(int site)
        {
            return UserSettings.FormatCachedDataPath(site);
        }

        /// <summary>
        /// Both arguments are forwarded as given, including a null or empty extension. The
        /// resulting database path format comes entirely from UserSettings.FormatDBPath.
        /// </summary>
        public string FormatDBPath(int site, string databaseExtension)
        {
            return UserSettings.FormatDBPath(site, databaseExtension);
        }

        #endregion Public Methods
    }
}
