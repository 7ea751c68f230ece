namespace Belmeto.SymProCommon
{
    public static class Constants
    {
        /// <summary>
        /// One space, between the parts of a composed message.
        /// </summary>
        public const string Space = " ";

        /// <summary>
        /// 5 * 60 * 1000 is 300000, so this and the live data interval are in milliseconds.
        /// </summary>
        public const int SITE_REFRESH_INTERVAL = 5 * 60 * 1000; // 5 minutes
        public const int LIVE_DATA_INTERVAL = 5 * 60 * 1000; // 5 minutes

        /// <summary>
        /// The unit of this timeout is not stated here, so check each caller before changing it.
        /// </summary>
        public const int AUTOMATED_ACTIONS_TIMEOUT = 5;

        // WM_COPYDATA consts for messages sent between and processes that identify the data being sent.

        public const int WM_COPYDATA = 0x4A;

        public const string CHANNEL_COLOR_COUNTERS1_TO_12 = "#5CA1BE";   // rgb(92,161,190)
        public const string CHANNEL_COLOR_ANALOG13_TO_15 = "#A2A2A2";    // rgb(162,162,162)
        public const string CHANNEL_COLOR_ANALOG16_TO_19 = "#81821F";    // rgb(129,130,31)
        public const string CHANNEL_COLOR_ANALOG20_TO_26 = "#E0AF3C";    // rgb(224,175,60)
        public const string CHANNEL_COLOR_RS485 = "#5A5C66";             // rgb(90,92,102)
        public const string CHANNEL_COLOR_CALCULATED = "#FEDF00";        // rgb(254,223,0)

        public const string AUTO_IMPORT_DIR = "AutomatedImport";

        public const string CACHED_FILE_EXTN = "cached";

        public const double POST_AUTOMATION_BATTERY_DISCONNECT_THRESHOLD = 11.5;

        public const double TIMELINE_ITEM_ROW_HEADER_WIDTH = 115;

        public const string DEGREE_ABBREV = "Deg";

        // Used by 007's data point scaling: the first channel that can carry a P-SCM (the analog
        // channels start at 13, see the channel colours above), and the stored integer multipliers.
        public const int SENSOR_CHANNEL_MDCON = 13;
        public const double DIV_10 = 10.0;
        public const double DIV_100 = 100.0;

        /// <summary>
        /// Sensor data types that 007's scaling treats specially, valued as in SVDataType; PV has no
        /// SVDataType of its own, so no stored data type selects it.
        /// </summary>
        public enum SensorTypes : byte
        {
            CALCULATED = Enums.SVDataType.Calculated,
            MODBUS = Enums.SVDataType.ModbusRTU,
            PV = 0xFE
        }

        // Time stamp formats and column separator of the parser's XML (log) and column (file) output.
        public const string DATETIME_FORMAT_LOG = "yyyy-MM-dd HH:mm:ss";
        public const string DATETIME_FORMAT_FILE = "yyyy-MM-dd HH:mm:ss";
        public const string FILE_COLUMN_SEPARATOR = ",";

        #region Package Message Sizes
        // PacketHeader size is always 28 Bytes
        public const int PACKAGEHEADER_SIZE = 28;

        // Essentially, the payload
        public const int DAILY_DATA_SIZE = 5000;

        // These used to remove daily data from the calculated message sizes
        public const int FILE_HEADER_SIZE = 24;
        /// <summary>
        /// These per-statistic byte counts are used to take daily data out of calculated message
        /// sizes, so they must match the logger's record layout.
        /// </summary>
        public const int ANEMOMETER_STAT_SIZE = 20;
        public const int GENERIC_STAT_SIZE = 16;
        public const int VANE_STAT_SIZE = 14;
        public const int TOTALIZER_STAT_SIZE = 9;
        public const int SIMPLE_STAT_SIZE = 10;
        public const int DIAGNOSTIC_STAT_SIZE = 33;

        // Streaming raw data
        public const float ANEMOMETER_RAW_SIZE = 2.34f;
        /// <summary>
        /// Raw sizes are fractional bytes per sample, so any size built from them needs rounding to
        /// whole bytes.
        /// </summary>
        public const float GENERIC_RAW_SIZE = 2.075f;
        #endregion

        /// <summary>
        /// 24 * 60 gives 1440 minutes.
        /// </summary>
        public const int MINUTES_PER_DAY = 24 * 60;

        /// <summary>
        /// Firmware versions compare as plain integers, so 20600 reads as 2.6.0 and 30412 as
        /// 3.4.12; a feature is available when the logger version is at or above its threshold.
        /// </summary>
        public const uint SupportsExtendedAnalogFwThresholdVersion = 20600;
        public const uint SupportsModbusRtuFwThresholdVersion = 30100;
        public const uint SupportsCalclatedChannelsFwThresholdVersion = 30200;
        public const uint SupportsSerialInputsForDniFwThresholdVersion = 30301;
        public const uint SupportsCalculationTypeInsolationFwThresholdVersion = 30402;
        public const uint SupportsCalculationTypeDailySumFwThresholdVersion = 30404;
        public const uint SupportsMathTypeTotalFwThresholdVersion = 30407;
        public const uint SupportsLongControlStartAddressFwThresholdVersion = 30412;
        /// <summary>
        /// A raw built-in thermistor reading is multiplied by 0.01, so 2534 becomes 25.34.
        /// </summary>
        public const double ThermistorBuiltInScaleFactor = 0.01;

        /// <summary>
        /// Messages the logger manager logs about unlocking a logger; the attempts message takes the
        /// attempts remaining.
        /// </summary>
        public static class PortalApp
        {
            public const string UnlockDeviceSucceededMessage = "Logger unlocked.";
            public const string UnlockDeviceLockedMessage = "Logger unlock failed: the logger is locked out.";
            public const string UnlockDeviceAttemptFailedMessage = "Logger unlock failed: {0} attempts remaining.";
        }
    }
}
