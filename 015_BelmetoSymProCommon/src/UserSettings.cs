/*
 * Holds the program's per-user settings as static fields, each backed by a named value under
 * HKEY_CURRENT_USER\Software\BELMETO SymPRO. Each setting reads its value once, in its
 * constructor, when the class is first used, and falls back to a default. SetAndSave writes the
 * registry and the cached Value together. Path settings extend string settings and also make sure
 * the folder exists, by creating it or by falling back to the default or the desktop. Later reads
 * return the cached Value, so registry changes made elsewhere are not seen.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Belmeto.SymProCommon
{
    public static class UserSettings
    {
        /// <summary>
        /// Static fields initialise in textual order, so this must stay above every field that uses
        /// it; moved lower, the defaults would be built from null, e.g. null + @"\exports" gives
        /// just "\exports".
        /// </summary>
        private static readonly string Defaultpath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}\BELMETO SymPRO";

        public static string DefaultPath = Defaultpath;
        public static UserSettingPath ExportFilePath = new UserSettingPath("ExportFilePath", Defaultpath + @"\exports");
        /// <summary>
        /// With saveToRegistryNotExist set, a first run writes this default path into the registry
        /// instead of only keeping it in memory.
        /// </summary>
        public static UserSettingPath RawDataPath = new UserSettingPath("RawDataPath", Defaultpath + @"\rawdata", false, true);
        public static UserSettingPath SiteFilePath = new UserSettingPath("SiteFilePath", Defaultpath + @"\Defaults");
        public static UserSettingPath ReportFilePath = new UserSettingPath("ReportFilePath", Defaultpath + @"\reports");
        public static UserSettingPath UtilitiesPath = new UserSettingPath("UtilitiesPath", Defaultpath + @"\utilities");
        public static UserSettingPath FirmwareFilePath = new UserSettingPath("FirmwareFilePath", Defaultpath + @"\firmware");
        public static UserSettingPath LogFilePath = new UserSettingPath("LogFilePath", Defaultpath + @"\logs");
        public static UserSettingPath CalibrationReportsPath = new UserSettingPath("CalibrationReportsPath", Defaultpath + @"\calibration", false);
        /// <summary>
        /// With fallbackIfNotExist set, a missing stored folder is replaced by the default before
        /// any attempt to create it.
        /// </summary>
        public static UserSettingPath LastConfigFilePath = new UserSettingPath("LastConfigFilePath", Defaultpath + @"\Defaults", true);
        public static UserSettingPath BelmetoExportConfigFilePath = new UserSettingPath("BelmetoExportConfigFilePath", Defaultpath + @"\ExportConfigs");
        public static UserSettingString LastSoftwareUpdateDownloadFilePath = new UserSettingString("lastSoftwareUpdateDownloadFilePath", string.Empty);

        public static UserSettingString UpdateServer = new UserSettingString("UpdateServer", string.Empty);

        //UserSetting for Language setting.
        public static UserSettingString Language = new UserSettingString("Language", "en-US");


        public static UserSettingBool MapVisible = new UserSettingBool("MapVisible", true);

        /// <summary>
        /// Setting to reduce misrecords to upload or to read firmware. Will log the connection times durin communication with a SymPRO.
        /// </summary>
        public static UserSettingBool CommunicationTimingLogIsEnabled = new UserSettingBool("CommunicationTimingLogIsEnabled", false);

        /// <summary>
        /// Setting which allows to import directly to SymPRO Analyze after retrieving log data.
        /// </summary>
        public static UserSettingBool ImportAfterRetrieve = new UserSettingBool("ImportAfterRetrieve", false);

        /// <summary>
        /// Setting to adjust the communication process with the sensor while retrieval of log data.
        /// </summary>
        public static UserSettingBool DoNotRetrieveExistingFiles = new UserSettingBool("DoNotRetrieveExistingFiles", false);

        /// <summary>
        /// Setting to show channel details in e.g. report view.
        /// </summary>
        public static UserSettingBool ShowAdditionalChannelDetails = new UserSettingBool("ShowAdditionalChannelDetails", false);

        /// <summary>
        /// Setting to round data points to two decimals on import
        /// </summary>
        public static UserSettingBool RoundDataPointsOnImport = new UserSettingBool("RoundDataPointsOnImport", true);

        public static UserSettingBool IsDeleteMeasurementDataEnabled = new UserSettingBool("IsDeleteMeasurementDataEnabled", false);

        public abstract class UserSetting
        {
            /// <summary>
            /// Each setting opens or creates the shared key for writing on its own, so every field
            /// holds its own key handle.
            /// </summary>
            protected RegistryKey SymPROSubKey;
            protected string KeyValueName;

            public UserSetting(string valueName)
            {
                SymPROSubKey = Registry.CurrentUser.CreateSubKey($@"Software\BELMETO SymPRO");
                KeyValueName = valueName;
            }
        }

        public class UserSettingBool : UserSetting
        {

            public UserSettingBool(string valueName, bool defaultValue) : base(valueName)
            {
                // GetValue returns the default only when the name is absent; the result is turned
                // to text and parsed, so stored text other than True or False (any case) yields
                // false rather than the default.
                bool.TryParse(SymPROSubKey.GetValue(KeyValueName, defaultValue).ToString(), out var value);
                Value = value;
            }

            public bool Value { get; protected set; }

            public void SetAndSave(bool value)
            {
                // A bool is stored as its text, True or False, which the constructor's TryParse
                // reads back.
                SymPROSubKey.SetValue(KeyValueName, value);
                Value = value;
            }
        }

        public class UserSettingPath : UserSettingString
        {
            /// <summary>
            /// The base constructor runs first, so Value already holds the stored path or the
            /// default.
            /// </summary>
            public UserSettingPath(string valueName, string defaultValue, bool fallbackIfNotExist = false, bool saveToRegistryNotExist = false): base(valueName, defaultValue, saveToRegistryNotExist)
            {
                // correct Value (path) if it's not existing
                if (Directory.Exists(Value)) return;

                // These corrections change only the cached Value and leave the registry alone, so
                // each start repeats the check.
                if (fallbackIfNotExist)
                    Value = defaultValue;

                // try to create Path, fallback to defaultValue if not possible
                try
                {
                    // Example: stored D:\old is missing and fallbackIfNotExist is false; D:\old is
                    // created, or, if that throws, the default folder is created and used, or, if
                    // that also fails, the desktop path becomes Value.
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

        public class UserSettingString : UserSetting
        {
            public UserSettingString(string valueName, string defaultValue, bool saveToRegistryNotExist = false): base (valueName)
            {
                // A missing name gives null here, which starts the default handling below.
                Value = (string)SymPROSubKey.GetValue(KeyValueName);
                if (Value == null)
                {
                    if (saveToRegistryNotExist)
                        SetAndSave(defaultValue);

                    // After the optional save the value is read again with the default as
                    // fallback, so Value ends up as the stored text or, with nothing saved, the
                    // default itself.
                    Value = (string)SymPROSubKey.GetValue(KeyValueName, defaultValue);
                }
            }

            public string Value { get; protected set; }

            public void SetAndSave(string value)
            {
                SymPROSubKey.SetValue(KeyValueName, value);
                Value = value;
            }

            public override string ToString()
            {
                return Value;
            }
        }

    }
}
