/*
 * Holds application settings as static fields, each backed by a string or bool value under one
 * subkey of HKEY_CURRENT_USER. A setting reads its value once, in its constructor, when the static
 * fields are initialized. After that, SetAndSave writes both the registry and the in-memory Value.
 * Path settings also make sure their folder exists at that moment, with fallbacks, so initializing
 * the class can create folders on disk. Two helpers build per-site file names under the sites
 * folder.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace Belmeto.LoggerApp.SymPro
{
    public static class UserSettings
    {
        public abstract class UserSetting
        {
            /// <summary>
            /// Each setting opens its own handle to the subkey, and CreateSubKey creates the subkey
            /// when it is missing.
            /// </summary>
            protected RegistryKey SymPROSubKey;

            /// <summary>
            /// The registry value name is what is persisted, so changing the string loses access to
            /// any stored value.
            /// </summary>
            protected string KeyValueName;

            public UserSetting(string valueName)
            {
                // The registry exists only on Windows: elsewhere the key is null and each setting
                // keeps its default for the run.
                this.SymPROSubKey = Registry.CurrentUser?.CreateSubKey("SOFTWARE\\Nomad Ltd\\Logger 4 SymPRO");
                this.KeyValueName = valueName;
            }
        }

        public class UserSettingBool : UserSetting
        {
            public bool Value { get; protected set; }

            public UserSettingBool(string valueName, bool defaultValue) : base(valueName)
            {
                // SetValue stores a bool as the text True or False, which TryParse reads back; a
                // stored value that does not parse, such as 1, yields false rather than the
                // default.
                bool.TryParse((SymPROSubKey?.GetValue(KeyValueName, defaultValue) ?? defaultValue).ToString(), out var result);
                Value = result;
            }

            public void SetAndSave(bool value)
            {
                SymPROSubKey?.SetValue(KeyValueName, value);
                Value = value;
            }
        }

        public class UserSettingString : UserSetting
        {
            public string Value { get; protected set; }

            public UserSettingString(string valueName, string defaultValue, bool saveToRegistryNotExist = false) : base(valueName)
            {
                // Null means the value is absent or the key is null; a stored empty string stays
                // empty, and a non-string registry value makes this cast throw.
                Value = (string)SymPROSubKey?.GetValue(KeyValueName);
                if (Value == null)
                {
                    if (saveToRegistryNotExist)
                    {
                        // Writes the default first, so later runs read it from the registry
                        // instead of taking the default again.
                        SetAndSave(defaultValue);
                    }

                    Value = (string)(SymPROSubKey?.GetValue(KeyValueName, defaultValue) ?? defaultValue);
                }
            }

            public void SetAndSave(string value)
            {
                SymPROSubKey?.SetValue(KeyValueName, value);
                Value = value;
            }

            public override string ToString()
            {
                return Value;
            }
        }

        public class UserSettingPath : UserSettingString
        {
            public UserSettingPath(string valueName, string defaultValue, bool fallbackIfNotExist = false, bool saveToRegistryNotExist = false) : base(valueName, defaultValue, saveToRegistryNotExist)
            {
                // The fallback order is: the stored path, or the default when fallbackIfNotExist
                // is set; then the default if creating the folder throws; then the Desktop, which
                // is neither created nor checked. A fallback changes Value only in memory, never
                // in the registry.
                if (!Directory.Exists(Value))
                {
                    if (fallbackIfNotExist)
                    {
                        Value = defaultValue;
                    }

                    try
                    {
                        // Without fallbackIfNotExist, a stored folder that no longer exists is
                        // recreated; a stored folder on a missing drive throws here, and the
                        // default is used instead.
                        Directory.CreateDirectory(Value);
                    }
                    catch
                    {
                        try
                        {
                            Directory.CreateDirectory(defaultValue);
                            Value = defaultValue;
                        }
                        catch
                        {
                            Value = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Personal is the user's Documents folder. Static fields initialize in textual order, so
        /// this must stay above the settings whose defaults use it, or they would see null and
        /// start with a bare backslash.
        /// </summary>
        private static readonly string DefaultSymPROPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}";

        /// <summary>
        /// A mutable copy; reassigning it does not change defaults already built from
        /// DefaultSymPROPath.
        /// </summary>
        public static string DefaultPath = DefaultSymPROPath;


        public static UserSettingPath ExportFilePath = new UserSettingPath("SymPROExportFile", $"{DefaultSymPROPath}\\SymPRONRGExports");


        public static UserSettingPath RawDataPath = new UserSettingPath("SymPRORawData", $"{DefaultSymPROPath}\\SymPRORawData", fallbackIfNotExist: false, saveToRegistryNotExist: true);


        public static UserSettingPath SiteFilePath = new UserSettingPath("SymPROSiteFile", $"{DefaultSymPROPath}\\SymPROSites");


        public static UserSettingPath ReportFilePath = new UserSettingPath("SymPROReportFile", $"{DefaultSymPROPath}\\SymPROReports");


        /// <summary>
        /// UtilitiesPath and UtilitiesFilePath share a default folder but are stored under
        /// different value names.
        /// </summary>
        public static UserSettingPath UtilitiesPath = new UserSettingPath("SymPROUtilities", $"{DefaultSymPROPath}\\SymPROUtilities");


        public static UserSettingPath FirmwareFilePath = new UserSettingPath("SymPROFirmwareFile", $"{DefaultSymPROPath}\\SymPROFirmware");


        public static UserSettingPath UtilitiesFilePath = new UserSettingPath("SymPROUtilitiesFile", $"{DefaultSymPROPath}\\SymPROUtilities");


        public static UserSettingPath LogFilePath = new UserSettingPath("SymPROLogFile", $"{DefaultSymPROPath}\\SymPROLogs");


        public static UserSettingPath CalibrationReportsPath = new UserSettingPath("SymPROCalibrationReports", $"{DefaultSymPROPath}\\SymPROCalibrationReports");


        public static UserSettingPath SensorConfigurationsPath = new UserSettingPath("SymPROSensorConfigurations", $"{DefaultSymPROPath}\\SymPROSensorConfigurations");


        /// <summary>
        /// With fallbackIfNotExist, a stored folder that has vanished is replaced by the sites
        /// default rather than recreated.
        /// </summary>
        public static UserSettingPath LastConfigFilePath = new UserSettingPath("SymPROLastConfigFile", $"{DefaultSymPROPath}\\SymPROSites", fallbackIfNotExist: true);


        public static UserSettingPath BelmetoExportConfigFilePath = new UserSettingPath("SymPRONRGExportConfigFile", $"{DefaultSymPROPath}\\SymPRONRGExportSubmission");


        public static UserSettingString LastSoftwareUpdateDownloadFilePath = new UserSettingString("LastSoftwareUpdateDownloadFilePath", string.Empty);


        public static UserSettingString UpdateServer = new UserSettingString("UpdateServer", string.Empty);


        public static UserSettingString Language = new UserSettingString("Language", "en");


        public static UserSettingBool MapVisible = new UserSettingBool("MapVisible", defaultValue: true);


        public static UserSettingBool CommunicationTimingLogIsEnabled = new UserSettingBool("CommunicationTimingLogIsEnabled", defaultValue: false);


        public static UserSettingBool ImportAfterRetrieve = new UserSettingBool("ImportAfterRetrieve", defaultValue: false);

        public static UserSettingBool DoNotRetrieveExistingFiles = new UserSettingBool("DoNotRetrieveExistingFiles", defaultValue: false);


        public static UserSettingBool ShowAdditionalChannelDetails = new UserSettingBool("ShowAdditionalChannelDetails", defaultValue: false);


        public static UserSettingBool RoundDataPointsOnImport = new UserSettingBool("RoundDataPointsOnImport", defaultValue: true);


        public static UserSettingBool TunnelFeatureEnabled = new UserSettingBool("TunnelFeatureEnabled", defaultValue: false);


        public static UserSettingBool CommandRetryDisabled = new UserSettingBool("CommandRetryDisabled", defaultValue: false);


        public static UserSettingBool OfflineFeature = new UserSettingBool("OfflineFeature", defaultValue: false);


        public static UserSettingBool OfflineModeEnabled = new UserSettingBool("OfflineModeEnabled", defaultValue: false);


        public static UserSettingBool CommunicationLoggingIsEnabled = new UserSettingBool("CommunicationLoggingIsEnabled", defaultValue: false);


        public static UserSettingBool IsDeleteMeasurementDataEnabled = new UserSettingBool("IsDeleteMeasurementDataEnabled", defaultValue: false);


        /// <summary>
        /// A new GUID default is generated on every start, but saveToRegistryNotExist stores the
        /// first one, so later runs read that stored value.
        /// </summary>
        public static UserSettingString AnalyticsAppId = new UserSettingString("AnalyticsAppId", Guid.NewGuid().ToString(), saveToRegistryNotExist: true);

        public static string FormatCachedDataPath(int site)
        {
            string text = Path.Combine(SiteFilePath.Value, "Cached_Data");
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }

            // The site number is formatted invariantly and left-padded with zeros to six
            // characters, so site 42 gives Cached_Data\000042.dat; longer numbers are not cut, and
            // -5 becomes 0000-5.
            text = string.Format("{0}\\{1}.{2}", text, site.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0'), "dat");
            return text;
        }

        public static string FormatDBPath(int site, string databaseExtension)
        {
            // databaseExtension is given without a dot. Unlike the cached-data helper, this method
            // does not create the folder.
            string text = string.Format("{0}\\{1}.{2}", SiteFilePath.Value, site.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0'), databaseExtension);
            // Only paths containing .sdf get a free name, and Replace acts on every .sdf in the
            // full path. Any other extension returns the base path even if the file exists. With
            // 000042.sdf and 000042 (1).sdf present, the loop stops at i = 2 and returns 000042
            // (2).sdf.
            if (File.Exists(text) && text.Contains(".sdf"))
            {
                int i;
                for (i = 1; File.Exists(text.Replace(".sdf", " (" + i + ").sdf")); i++)
                {
                }

                text = text.Replace(".sdf", " (" + i + ").sdf");
            }

            return text;
        }
    }
}
