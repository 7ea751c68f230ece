/*
 * Holds the library's shared limits, channel numbering, decimal counts, string length caps, format
 * strings and timeout values as constants or static read-only fields. Several channel numbers are
 * built from others at compile time, so changing a start value moves every range built on it. Each
 * decimal count and its numeric format string state the same precision in two forms, and nothing
 * here keeps such a pair in step, so editing one means editing the other.
 */
using System;

namespace Belmeto.SymProCommon
{
	public static class SVConstants
	{
		/// <summary>
		/// Counts of channels of each kind; they are separate from the channel numbers where each
		/// kind starts, which are set further down.
		/// </summary>
		public const ushort SV_NUM_ANALOG_CHANNELS = 14;
		public const ushort SV_NUM_START_DIGITAL_CHANNELS = 1;
		public const ushort SV_NUM_DIGITAL_CHANNELS = 12;
		public const ushort SV_NUM_SERIAL_CHANNELS = 24;
		public const ushort SV_NUM_CALCULATED_CHANNELS = 10;
		/// <summary>
		/// The small wiring panel stops the digital channels at 8, where starting at 1 with the
		/// count of 12 would run to 12.
		/// </summary>
		public const ushort SV_END_DIGITAL_CHANNELS_SMALL_WIRING_PANEL = 8;
		public const ushort SV_START_NON_VANE_ANALOG_CH = 16;
		public const ushort SV_START_SERIAL_CHANNEL = 27;
		public const ushort SV_START_CALCULATED_CHANNEL = 100;
		/// <summary>
		/// Derived at compile time: 16 + 3 = 19, so the non-vane analog range is 16 through 19; the
		/// small-panel variant below ends at 16 + 1 = 17.
		/// </summary>
		public const ushort SV_END_NON_VANE_ANALOG_CH = SV_START_NON_VANE_ANALOG_CH + 3;
		public const ushort SV_END_NON_VANE_ANALOG_CH_SMALL_WIRING_PANEL = SV_START_NON_VANE_ANALOG_CH + 1;
        /// <summary>
        /// SCM channels start right after the non-vane analog range (19 + 1 = 20) and end just
        /// before the first serial channel (27 - 1 = 26), so 20 through 26 covers seven channels,
        /// the same count SCMStatus decodes; the small panel ends them at 22 instead.
        /// </summary>
        public const ushort SV_STARTING_SCM_CHANNEL = SV_END_NON_VANE_ANALOG_CH + 1;
		public const ushort SV_ENDING_SCM_CHANNEL = SV_START_SERIAL_CHANNEL - 1;
        public const ushort SV_ENDING_SCM_CHANNEL_SMALL_WIRING_PANEL = 22;

	    /// <summary>
		/// Marker 
		/// </summary>
		public const double SV_UNSET_VALUE = 655.35;
		/// <summary>
		/// Loggers are the value 12
		/// </summary>
		public const byte SV_COMPONENT_TYPE_LOGGER = 12;

     
		/// <summary>
		/// Ten minutes expressed in seconds: 10 * 60 = 600.
		/// </summary>
		public const int SVDIAGNOSTIC_STATISTICAL_INTERVAL_SECONDS = 10 * 60;

		// Decimal counts for various properties
		public const int SV_LATLONG_DECIMALS = 7;
		/// <summary>
		/// A count of 0 means whole numbers, matching the "0" elevation format string below.
		/// </summary>
		public const int SV_ELVATION_DECIMALS = 0;
		public const int SV_SITENUMBER_DECIMALS = 0;
		public const int SV_HEIGHT_DECIMALS = 2;
		public const int SV_BOOMBEARING_DECIMALS = 1;
		/// <summary>
		/// Scale factors keep 5 decimals, the same precision as the "0.00000" scaling format
		/// string.
		/// </summary>
		public const int SV_SCALEFACTOR_DECIMALS = 5;
		public const int VANEWITHOFFSET_SCALEFACTOR_DECIMALS = 4;
		public const int SV_OFFSET_DECIMALS = 5;
		public const int SV_VANE_DECIMALS = 1;
		public const int VANEWITHOFFSET_OFFSET_DECIMALS = 4;
		public const int THERMISTER_COEFFICIENT_DECIMALS = 9;
		
		// Value limits
		public const double VANEWITHOFFSET_OFFSET_MIN = -3.2768;
		/// <summary>
		/// The offset limits equal the signed 16-bit range -32768 to 32767 divided by 10000, which
		/// fits the four offset decimals above.
		/// </summary>
		public const double VANEWITHOFFSET_OFFSET_MAX = 3.2767;
		public const double SV_SCALEFACTOR_MIN = -900000.0;
		public const double SV_SCALEFACTOR_MAX = 900000.0;
		public const double SV_OFFSET_MIN = -900000.0;
		public const double SV_OFFSET_MAX = 900000.0;
		public const double SV_HEIGHT_MIN = 0;
		public const double SV_HEIGHT_MAX = 500.0;
		public const double SV_DEADBAND_MAX = 25.5;
		public const double SV_BEARING_MIN = 0.0;
		/// <summary>
		/// With the single bearing decimal, 359.9 is the largest value below a full 360-degree
		/// turn.
		/// </summary>
		public const double SV_BEARING_MAX = 359.9;

		public const int MODBUS_SLAVE_MIN = 1;
		/// <summary>
		/// Matches the unicast address range the Modbus protocol allows for a slave device.
		/// </summary>
		public const int MODBUS_SLAVE_MAX = 247;
		
		// String length limits
		public const int SV_UNITS_MAX_LENGTH = 10;
		public const int SV_SITE_LOCATION_DESC_MAX_LENGTH = 20;
		public const int SV_SITE_DESC_MAX_LENGTH = 20;
		public const int SV_SITE_PROJECT_MAX_LENGTH = 20;
		public const int SV_CHANNEL_DESC_MAX_LENGTH = 20;
		public const int SV_CHANNEL_SERIAL_MAX_LENGTH = 15;
		public const int SV_IPACK_ISPUSERNAME_MAX_LENGTH = 64;
		public const int SV_IPACK_ISPPASSWORD_MAX_LENGTH = 64;
        public const int SV_IPACK_GSMAPN_MAX_LENGTH = 64;
		public const int SV_IPACK_PIN_MAX_LENGTH = 16;
		public const int SV_IPACK_DIALSTRING_MAX_LENGTH = 96;
		public const int SV_IPACK_IPADDRESS_MAX_LENGTH = 16;
		public const int SV_IPACK_PRIMDNS_MAX_LENGTH = 16;
		public const int SV_IPACK_SECDNS_MAX_LENGTH = 16;
		public const int SV_IPACK_GATEWAY_MAX_LENGTH = 16;
		public const int SV_IPACK_SUBNET_MAX_LENGTH = 16;
		public const int SV_LOGGER_SMTPSERVER_MAX_LENGTH = 64;
		public const int SV_LOGGER_SMTPUSERNAME_MAX_LENGTH = 64;
		public const int SV_LOGGER_SENDERSEMAIL_MAX_LENGTH = 64;
		public const int SV_LOGGER_SENDERSNAME_MAX_LENGTH = 64;
		public const int SV_LOGGER_RECIPIENTSEMAIL_MAX_LENGTH = 64;
		public const int SV_LOGGER_RECIPIENTSNAME_MAX_LENGTH = 96;
		public const int SV_LOGGER_CCEMAIL_MAX_LENGTH = 64;
		public const int SV_LOGGER_SUBJECT_MAX_LENGTH = 96;
		public const int SV_LOGGER_PASSWORD_MAX_LENGTH = 64;
		public const int SV_LOGGER_HOSTNAME_MAX_LENGTH = 64;
		public const int SV_LOGGER_SNTPSERVER_MAX_LENGTH = 64;

        /// <summary>
        /// Numeric export (CSV) String Format (currently 6 digits)
        /// </summary>
        public const string SV_EXPORT_NUMERIC_FORMAT = "0.000000";
        /// <summary>
        /// Numeric scaling String Format (currently 5 digits)
        /// </summary>
        public const string SV_SCALING_NUMERIC_FORMAT = "0.00000";
        /// <summary>
        /// Lat and Long String Format (currently 7 digits)
        /// </summary>
        public const string SV_LATLONG_NUMERIC_FORMAT = "0.0000000";
        /// <summary>
        /// Height String Format (currently 2 digits)
        /// </summary>
        public const string SV_HEIGHT_NUMERIC_FORMAT = "0.00";
        /// <summary>
        /// Degrees String Format (currently 2 digits)
        /// </summary>
        public const string SV_DEGREES_NUMERIC_FORMAT = "0.00";
        /// <summary>
        /// Elevation String Format (currently integer)
        /// </summary>
        public const string SV_ELEVATION_NUMERIC_FORMAT = "0";
        /// <summary>
        /// Date format for the API
        /// </summary>
        public const string API_DATE_FMT = "yyyy-MM-dd";
        /// <summary>
        /// Date Time format for the API
        /// </summary>
        public const string API_DATE_TIME_FMT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Time format for the API
        /// </summary>
        public const string API_TIME_FMT = "HH:mm:ss";

        /// <summary>
        /// Session time in seconds
        /// </summary>
        public const ushort SV_SESSION_TIMEOUT_MIN = 1 * 60;
        /// <summary>
        /// Session time Margin in seconds
        /// </summary>
        public const ushort SV_SESSION_TIMEOUT_MARGIN = 20;
        /// <summary>
        /// Idle time in minutes
        /// </summary>
        public const ushort SV_IDLE_TIMEOUT_DEFAULT = 10;

        /// <summary>
        /// Read-only fields rather than const because a DateTime cannot be a C# compile-time
        /// constant.
        /// </summary>
        public static readonly  DateTime MIN_DATE = new DateTime(1970, 1, 1);

        public static readonly DateTime MAX_DATE = new DateTime(2106, 1, 1);

        public static readonly int SV_MAX_PIN_ATTEMPTS = 8;
    }
}
