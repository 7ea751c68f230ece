/*
 * Gives readable names to ushort command codes and shifts codes between the range 0 to 32767 and
 * the range 32768 to 65535. The named codes are public constants, and the static constructor fills
 * a private dictionary from code to text once, before any method of the class first runs. GetName
 * looks a code up directly. If that fails, it shifts the code by 32768 and, when that finds a key,
 * returns the stored text with " Resp" added; otherwise it returns "Command_" and the number.
 * ConvertToFlitCommand and ConvertFromFlitCommand apply the same 32768 shift, and
 * ConvertLegacyToFlitCommand applies it to an enum value.
 */
using System.Collections.Generic;

namespace Belmeto.Logger.Communication.SymphoniePro.Constants
{
    public static partial class FlitCommands
    {
        #region messageMapping

        /// <summary>
        /// Code-to-text table that GetName reads. It is assigned once, in the static constructor
        /// below; readonly fixes the reference, not the contents. Most values repeat the matching
        /// constant's name. Some keys with no constant carry a placeholder text such as "NOT
        /// DEFINED" or "UNUSED", and a few, 33 and 182, carry a name that has no matching constant.
        /// Every key is below 32768, and GetName relies on that split. Adding a constant below does
        /// not add an entry here, and without one GetName prints "Command_" and the number.
        /// </summary>
        private static readonly Dictionary<ushort, string> _messageMapping;
        /// <summary>
        /// Code 0 has an entry of its own, so GetName(0) gives "INVALID_CMD". GetName(32768) gives
        /// "INVALID_CMD Resp", because 32768 minus 32768 is 0.
        /// </summary>
        public const ushort INVALID_CMD = 0;
        /// <summary>
        /// Codes 1 through 19 follow one another without a gap, each with a constant and a table
        /// entry. Their shifted forms, 32769 through 32787, therefore all print as the stored name
        /// plus " Resp".
        /// </summary>
        public const ushort RESET = 1;
        /// <summary>
        /// The table text for code 2 is "ALLOW_RESTRICTED_COMMAND" without the trailing digit, so
        /// GetName prints something slightly different from this constant's name. The similarly
        /// named ALLOW_RESTRICTED_COMMAND2 further down has code 229.
        /// </summary>
        public const ushort ALLOW_RESTRICTED_COMMAND1 = 2;
        public const ushort GET_DEVICE_STATUS = 3;
        public const ushort RESET_TO_BOOTLOADER = 4;
        public const ushort READ_RAM_WIDE = 5;
        public const ushort WRITE_FW_IMAGE = 6;
        public const ushort READ_FW_IMAGE = 7;
        public const ushort GET_FW_IMAGE_MEM_LENGTH = 8;
        public const ushort WRITE_DATAFLASH = 9;
        public const ushort READ_DATAFLASH = 10;
        public const ushort WRITE_RAM = 11;
        public const ushort READ_RAM = 12;
        public const ushort WRITE_PROGRAM = 13;
        public const ushort READ_PROGRAM = 14;
        public const ushort ERASE_DATAFLASH = 15;
        public const ushort SET_TIME = 16;
        public const ushort GET_TIME = 17;
        public const ushort PAUSE_EVENT_LOGGING = 18;
        public const ushort RESUME_EVENT_LOGGING = 19;
        /// <summary>
        /// Codes 20 and 21 have neither a constant nor a table entry. GetName(20) falls through
        /// both lookups and returns "Command_20", and its shifted form 32788 returns
        /// "Command_32788".
        /// </summary>
        public const ushort GET_OLD_BOOT_REVISION_INFO = 22;
        public const ushort GET_OLD_APP_CODE_DESCRIPTOR = 23;
        /// <summary>
        /// Code 24 is skipped in both lists, so it prints as "Command_24" and its shifted form
        /// 32792 as "Command_32792".
        /// </summary>
        public const ushort GET_DEVICE_PARAM = 25;
        public const ushort GET_MOST_RECENT_EVENT_ADDR = 26;
        public const ushort SET_SLAVE_DEVICE_TIMES = 27;
        /// <summary>
        /// Code 28, just below this one, has no constant but is in the table, written as 0x1c, with
        /// the text "NOT DEFINED". GetName(28) returns that text rather than "Command_28", and
        /// GetName(32796) returns "NOT DEFINED Resp".
        /// </summary>
        public const ushort CLEAR_EVENT_DATA = 29;
        public const ushort FORMAT_DATA_FLASH_USER_MFG = 30;
        public const ushort GET_OLDEST_UNSENT_PACKAGE = 31;
        public const ushort GET_PACKAGE_BY_NUMBER = 32;
        /// <summary>
        /// Codes 33 and 34, between GET_PACKAGE_BY_NUMBER and this constant, have table entries but
        /// no constants. Code 33 maps to "GET_PACKAGE_PAGE" and code 34, written 0x22, maps to "NOT
        /// DEFINED". Anything that needs 33 must use the bare number, because no name here holds
        /// it.
        /// </summary>
        public const ushort MARK_PACKAGE_SENT = 35;
        public const ushort MARK_ALL_PACKAGES_SENT = 36;
        public const ushort START_PACKAGE_DOWNLOAD = 37;
        public const ushort PROGRAM_PACKAGE_DOWNLOAD = 38;
        public const ushort QUERY_PACKAGE_DOWNLOAD = 39;
        public const ushort QUERY_PACKAGE_DOWNLOAD_NOM = 40;
        public const ushort PROGRAM_PACKAGE_PERIOD = 41;
        /// <summary>
        /// Codes 42 and 43 have no constant and no entry, so they print as "Command_42" and
        /// "Command_43".
        /// </summary>
        public const ushort WRITE_DATA_TO_PACKAGE = 44;
        public const ushort CLOSE_OPEN_PACKAGE = 45;
        public const ushort GENERATE_PACKAGES_START = 46;
        public const ushort REQUEST_CONNECT = 47;
        public const ushort REQUEST_ID = 48;
        public const ushort ENABLE_REQUEST_ID_RESPONSE = 49;
        public const ushort DISABLE_REQUEST_ID_RESPONSE = 50;
        public const ushort GET_INDEX_NEXT_COMPONENT = 51;
        public const ushort START_WIRE_INDEX_BUILD = 52;
        public const ushort QUERY_RADIO_STATE = 53;
        /// <summary>
        /// From here on, many settings come as PROGRAM_, QUERY_ and QUERY_..._NOM constants on
        /// three consecutive codes, here 54, 55 and 56, each with its own table text. Nothing in
        /// the code enforces that pattern. Several such sets further down are split across
        /// non-adjacent codes, so take values from the constants rather than computing them by
        /// offset.
        /// </summary>
        public const ushort PROGRAM_CMD_RETRY = 54;
        public const ushort QUERY_CMD_RETRY = 55;
        public const ushort QUERY_CMD_RETRY_NOM = 56;
        public const ushort GET_RSSI = 57;
        public const ushort PING = 58;
        public const ushort START_CALIBRATION_MODE = 59;
        public const ushort PROGRAM_GSCLASS1_PERIOD = 60;
        public const ushort QUERY_GSCLASS1_PERIOD = 61;
        public const ushort QUERY_GSCLASS1_PERIOD_NOM = 62;
        /// <summary>
        /// Codes 63 through 66 are absent from both the constants and the table, so each prints as
        /// "Command_" followed by its number.
        /// </summary>
        public const ushort STOP_ACTIVE_PROCESSES = 67;
        public const ushort START_SEND_COMMAND = 68;
        public const ushort STOP_SEND_COMMAND = 69;
        public const ushort LOAD_PARAMETER_NOMINALS = 70;
        public const ushort PARAMETER_NOMINALS_LOADED = 71;
        public const ushort FORCE_MEASUREMENT = 72;
        public const ushort GET_MOST_RECENT_MEASUREMENT = 73;
        public const ushort GET_REAL_TIME_ASCII_DEV_ONLY = 74;
        public const ushort PROGRAM_VANE_OFFSET = 75;
        public const ushort START_RECORDING_MEASUREMENTS = 76;
        /// <summary>
        /// Code 77, between START_RECORDING_MEASUREMENTS and this constant, has no constant and no
        /// entry, so it prints as "Command_77".
        /// </summary>
        public const ushort STOP_RECORDING_MEASUREMENTS = 78;
        public const ushort POR_NOTIFY_MASTER_BI = 79;
        /// <summary>
        /// Code 80 is in the table as 0x50 with the text "NOT DEFINED", and the "//80" note beside
        /// it gives the decimal value. GetName therefore returns that text for 80 and "NOT DEFINED
        /// Resp" for 32848.
        /// </summary>
        public const ushort START_FLUSH = 81;
        public const ushort CANCEL_ALL_COMMANDS = 82;
        public const ushort PROGRAM_GSVANE_PERIOD = 83;
        public const ushort QUERY_GSVANE_PERIOD = 84;
        public const ushort QUERY_GSVANE_PERIOD_NOM = 85;
        public const ushort START_FIRMWARE_UPLOAD = 86;
        public const ushort REQUEST_DISCONNECT = 87;
        public const ushort PROGRAM_RADIO_SLAVE = 88;
        public const ushort QUERY_RADIO_SLAVE = 89;
        public const ushort QUERY_RADIO_SLAVE_NOM = 90;
        public const ushort PROGRAM_RADIO_MASTER = 91;
        public const ushort QUERY_RADIO_MASTER = 92;
        public const ushort QUERY_RADIO_MASTER_NOM = 93;
        public const ushort PROGRAM_GSTH_PERIOD = 94;
        public const ushort QUERY_GSTH_PERIOD = 95;
        public const ushort QUERY_GSTH_PERIOD_NOM = 96;
        public const ushort SESSION_ACTIVITY = 97;
        public const ushort START_RADIO_SESSION = 98;
        public const ushort END_RADIO_SESSION = 99;
        /// <summary>
        /// Code 100 is absent from both lists, so GetName(100) gives "Command_100".
        /// </summary>
        public const ushort DISABLE_PORTS = 101;
        public const ushort ENABLE_PORTS = 102;
        public const ushort SET_PORTS = 103;
        public const ushort GET_PORTS = 104;
        public const ushort START_WIRE_SESSION = 105;
        public const ushort END_WIRE_SESSION = 106;
        public const ushort START_TOWER_SESSION = 107;
        public const ushort END_TOWER_SESSION = 108;
        public const ushort PROGRAM_WIRE_MASTER = 109;
        public const ushort QUERY_WIRE_MASTER = 110;
        public const ushort QUERY_WIRE_MASTER_NOM = 111;
        public const ushort PROGRAM_WIRE_SLAVE = 112;
        public const ushort QUERY_WIRE_SLAVE = 113;
        public const ushort QUERY_WIRE_SLAVE_NOM = 114;
        public const ushort SET_SECURITY_BIT = 115;
        public const ushort GET_SECURITY_BIT = 116;
        public const ushort ENABLE_BOOTLOADER_PROTECT = 117;
        public const ushort IS_BOOTLOADER_PROTECT_ENABLED = 118;
        /// <summary>
        /// Code 119 has only a table entry, "NOT DEFINED", so its shifted form 32887 prints as "NOT
        /// DEFINED Resp".
        /// </summary>
        public const ushort GET_GPS_CURR_LOCATION = 120;
        public const ushort SET_GPS_BEARING_LOCATION = 121;
        public const ushort GET_GPS_BEARING_LOCATION = 122;
        public const ushort GET_TASK_STATISTICS = 123;
        public const ushort GET_RECENT_TASK_QUEUE_DESC = 124;
        public const ushort RESET_RECENT_TASK_QUEUE = 125;
        public const ushort GPACK_CALL_NOW = 126;
        public const ushort GPACK_CANCEL_CALL = 127;
        public const ushort REMOTE_SEND_FLIT = 128;
        public const ushort PROGRAM_GPACK_CALL = 129;
        public const ushort QUERY_GPACK_CALL = 130;
        public const ushort QUERY_GPACK_CALL_NOM = 131;
        public const ushort STORE_PACKAGE_TO_SD_CARD = 132;
        public const ushort STORE_UNSENT_PKGS_TO_SD_CARD = 133;
        /// <summary>
        /// Code 134, just below this one, is mapped to "NOT DEFINED" without a constant.
        /// </summary>
        public const ushort FORMAT_SD_CARD = 135;
        public const ushort WRITE_DATAFLASH_WIDE = 136;
        public const ushort READ_DATAFLASH_WIDE = 137;
        public const ushort GET_GPACK_CALL_STATUS = 138;
        public const ushort GPACK_WRITE_EEPROM = 139;
        public const ushort GPACK_READ_EEPROM = 140;
        public const ushort GET_GPACK_DIAL_NUMBER = 141;
        public const ushort GET_GPACK_APN = 142;
        public const ushort GET_GPACK_PIN = 143;
        public const ushort GET_GPACK_ACCOUNT_NAME = 144;
        public const ushort GET_GPACK_ACCOUNT_PASSWORD = 145;
        public const ushort GET_GPACK_PRIMARY_DNS = 146;
        public const ushort GET_GPACK_SECONDARY_DNS = 147;
        public const ushort SET_GPACK_DIAL_NUMBER = 148;
        public const ushort SET_GPACK_APN = 149;
        public const ushort SET_GPACK_PIN = 150;
        public const ushort SET_GPACK_ACCOUNT_NAME = 151;
        public const ushort SET_GPACK_ACCOUNT_PASSWORD = 152;
        public const ushort SET_GPACK_PRIMARY_DNS = 153;
        public const ushort SET_GPACK_SECONDARY_DNS = 154;
        /// <summary>
        /// Code 155 has a "NOT DEFINED" entry but no constant; the "//155" note beside it in the
        /// table gives its value.
        /// </summary>
        public const ushort SET_DEVICE_MFG_INFO = 156;
        public const ushort GET_GPACK_DEVICE_MFG_INFO = 157;
        public const ushort SET_GPACK_DEVICE_MFG_INFO = 158;
        public const ushort GET_GPACK_TIMERS = 159;
        public const ushort GPACK_RESET_TIMERS = 160;
        public const ushort GPACK_RESET_TIMERS_LIFETIME = 161;
        public const ushort GPACK_GET_CALL_LOG_ELEMENT = 162;
        public const ushort GPACK_RESET_CALL_LOG = 163;
        public const ushort GET_CHRG_CTRLR_STATUS = 164;
        public const ushort WRITE_FW_IMAGE_WIDE = 165;
        public const ushort READ_FW_IMAGE_WIDE = 166;
        public const ushort GET_APP_CODE_DESCRIPTOR = 167;
        /// <summary>
        /// Codes 168 and 169 have no constant and no entry, so they print as "Command_168" and
        /// "Command_169". In both lists, GET_APP_CODE_DESCRIPTOR at 167 is followed directly by
        /// this constant at 170.
        /// </summary>
        public const ushort GET_BOOT_REVISION_INFO = 170;
        public const ushort PING_WIDE = 171;
        /// <summary>
        /// Code 172 has only a "NOT DEFINED" table entry, marked with a "//172" note there.
        /// </summary>
        public const ushort FORMAT_DATA_FLASH_USER_NUM = 173;
        public const ushort RESET_AFTER_GPPI_DISCONNECT = 174;
        public const ushort RESET_AFTER_GPPI_DISCNT_CANCEL = 175;
        public const ushort ERASE_FW_IMAGE_START = 176;
        public const ushort PROGRAM_GPACK_CALL_TIME = 177;
        public const ushort QUERY_GPACK_CALL_TIME = 178;
        public const ushort QUERY_GPACK_CALL_TIME_NOM = 179;
        public const ushort GET_GPACK_NEXT_CALL_TIME = 180;
        public const ushort MASTER_CONTROL_BI = 181;
        /// <summary>
        /// Codes 182 and 183 lie between MASTER_CONTROL_BI and this constant and have no constants
        /// of their own. The table still names them: 182 as "RETRY_PACKAGE_DOWNLOAND" and 183 as
        /// "NOT DEFINED". Codes from this constant up to 228 run without a gap in both lists.
        /// </summary>
        public const ushort START_COMM_LINK_TEST = 184;
        public const ushort GET_COMM_LINK_TEST_STATS = 185;
        public const ushort REQUEST_ID_NO_DELAY = 186;
        public const ushort GET_REAL_TIME_ASCII_SI = 187;
        public const ushort GET_REAL_TIME_ASCII_EN = 188;
        public const ushort PROGRAM_RADIO_COMM = 189;
        public const ushort QUERY_RADIO_COMM = 190;
        public const ushort QUERY_RADIO_COMM_NOM = 191;
        public const ushort SET_RADIO_COMM_TEMP = 192;
        public const ushort COMMIT_RADIO_COMM_TEMP = 193;
        public const ushort GET_INDEX_WIRE_CMPT_BY_ID = 194;
        public const ushort REQUEST_CONNECT_OVERRIDE = 195;
        public const ushort REQUEST_ID_OVERRIDE = 196;
        public const ushort SET_ASSOCIATION_OVERRIDE = 197;
        public const ushort SET_ASSOCIATION = 198;
        public const ushort ENABLE_RQST_ID_RESP_OVERRIDE = 199;
        public const ushort DISABLE_RQST_ID_RESP_OVERRIDE = 200;
        public const ushort PROGRAM_DIAGNOSTIC_MODE = 201;
        public const ushort QUERY_DIAGNOSTIC_MODE = 202;
        public const ushort QUERY_DIAGNOSTIC_MODE_NOM = 203;
        public const ushort PROGRAM_DIAGNOSTIC_SETTINGS = 204;
        public const ushort QUERY_DIAGNOSTIC_SETTINGS = 205;
        public const ushort QUERY_DIAGNOSTIC_SETTINGS_NOM = 206;
        public const ushort PROGRAM_DISPLAY_UNITS = 207;
        public const ushort QUERY_DISPLAY_UNITS = 208;
        public const ushort QUERY_DISPLAY_UNITS_NOM = 209;
        public const ushort PROGRAM_TIME_ZONE = 210;
        public const ushort QUERY_TIME_ZONE = 211;
        public const ushort QUERY_TIME_ZONE_NOM = 212;
        public const ushort PROGRAM_PORT_ENABLE = 213;
        public const ushort QUERY_PORT_ENABLE = 214;
        public const ushort QUERY_PORT_ENABLE_NOM = 215;
        public const ushort PC_APP_ATTACH = 216;
        public const ushort PC_APP_DETACH = 217;
        public const ushort GET_RADIO_VERSION_INFO = 218;
        public const ushort GET_INDEX_NEXT_RADIO_COMPONENT = 219;
        public const ushort SESSION_ACTIVITY_OVERRIDE = 220;
        public const ushort START_RADIO_OVERRIDE_SESSION = 221;
        public const ushort PROGRAM_RADIO_COMM_OVERRIDE = 222;
        public const ushort QUERY_RADIO_COMM_OVERRIDE = 223;
        public const ushort REQUEST_DISCONNECT_OVERRIDE = 224;
        public const ushort END_RADIO_OVERRIDE_SESSION = 225;
        public const ushort GET_IDX_NEXT_RADIO_SRCH_CMPT = 226;
        public const ushort START_ASSC_REMOTE_RADIO_CMPT = 227;
        public const ushort START_UNASSC_REMOTE_RADIO_CMPT = 228;
        public const ushort ALLOW_RESTRICTED_COMMAND2 = 229;
        public const ushort GET_RADIO_PING_RX_COUNT = 230;
        public const ushort PING_RADIO_WITH_RSSI = 231;
        public const ushort START_RADIO_LINK_TEST = 232;
        public const ushort GET_RADIO_LINK_TEST_STATS = 233;
        public const ushort RESET_RADIO_PING_RX_COUNT = 234;
        public const ushort GET_GS_VANE_CAL_MODE_DATA = 235;
        public const ushort START_SENSOR_CALIBRATION = 236;
        /// <summary>
        /// Codes 237 through 281 run without a gap, each with a constant and a table entry.
        /// </summary>
        public const ushort ENABLE_GSSI_BUS_SNOOPER = 237;
        public const ushort DISABLE_GSSI_BUS_SNOOPER = 238;
        public const ushort DISABLE_GSSI_BUS = 239;
        public const ushort PROGRAM_ASIM_PERIOD = 240;
        public const ushort QUERY_ASIM_PERIOD = 241;
        public const ushort QUERY_ASIM_PERIOD_NOM = 242;
        public const ushort SET_CHRG_CTRLR_FORCE_ON = 243;
        public const ushort GET_BATT_HEALTH_INFO = 244;
        public const ushort GET_GPACK_SESSION_INFO = 245;
        public const ushort AUTHENTICATE_SESSION = 246;
        public const ushort GPACK_MFG_TEST_CALL = 247;
        public const ushort GPACK_USER_TEST_CALL = 248;
        public const ushort GPACK_UPDATE_WP_CALL_STATUS = 249;
        public const ushort GPACK_GET_WP_CALL_STATUS = 250;
        public const ushort GPACK_SET_WP_TEST_CALL_RESULT = 251;
        public const ushort FORMAT_FW_FILE_SYSTEM = 252;
        public const ushort PROGRAM_SENSOR_CAL = 253;
        public const ushort QUERY_SENSOR_CAL = 254;
        public const ushort QUERY_SENSOR_CAL_NOM = 255;
        public const ushort WRITE_FW_SCRIPT_RULES = 256;
        public const ushort START_FW_SCRIPT_TOWER_EVAL = 257;
        public const ushort GET_FW_SCRIPT_TOWER_EVAL = 258;
        public const ushort ENTER_LOW_POWER_TEST_MODE = 259;
        public const ushort GPACK_TURN_ON = 260;
        public const ushort GPACK_TURN_OFF = 261;
        public const ushort GPACK_GET_MODEM_VERSION = 262;
        public const ushort GPACK_GET_MODEM_IDENT = 263;
        public const ushort GPACK_GET_MODEM_ANT_STRENGTH = 264;
        public const ushort GPACK_GET_WP_TEST_CALL_RESULT = 265;
        public const ushort GPACK_SEND_MODEM_ATCMD_SHORT = 266;
        public const ushort GPACK_PROVISION_MODEM = 267;
        public const ushort IDENTIFY_YOURSELF = 268;
        public const ushort PROGRAM_PRESSURE_ENABLE = 269;
        public const ushort QUERY_PRESSURE_ENABLE = 270;
        public const ushort QUERY_PRESSURE_ENABLE_NOM = 271;
        public const ushort PROGRAM_PRESSURE_PERIOD = 272;
        public const ushort QUERY_PRESSURE_PERIOD = 273;
        public const ushort QUERY_PRESSURE_PERIOD_NOM = 274;
        public const ushort ENTER_CRYSTAL_TEST_MODE = 275;
        public const ushort GET_FW_UPLOAD_STATE = 276;
        public const ushort SET_FW_UPLOAD_STATE = 277;
        public const ushort XL_START_CAPTURE = 278;
        public const ushort XL_STOP_CAPTURE = 279;
        public const ushort XL_GET_ORIENTATION = 280;
        public const ushort PROGRAM_ACCEL_CAL = 281;
        /// <summary>
        /// QUERY_ACCEL_CAL is 288, not 282. PROGRAM_ACCEL_CAL is 281, and codes 282 through 287
        /// have no constant and no entry, so they print as "Command_282" and so on. Code that found
        /// the query by adding one to the program code would land on an unnamed code here. From 288
        /// up to 331 the codes are again contiguous.
        /// </summary>
        public const ushort QUERY_ACCEL_CAL = 288;
        public const ushort QUERY_ACCEL_CAL_NOM = 289;
        public const ushort XL_START_STREAMING = 290;
        public const ushort XL_STOP_STREAMING = 291;
        public const ushort GET_GPS_VERSION_INFO = 292;
        public const ushort GPS_SHUT_DOWN = 293;
        public const ushort GET_MOST_RECENT_PRESSURE = 294;
        public const ushort PROGRAM_AUTO_BEARING = 295;
        public const ushort QUERY_AUTO_BEARING = 296;
        public const ushort QUERY_AUTO_BEARING_NOM = 297;
        public const ushort PROGRAM_AUTO_HEIGHT = 298;
        public const ushort QUERY_AUTO_HEIGHT = 299;
        public const ushort QUERY_AUTO_HEIGHT_NOM = 300;
        public const ushort PROGRAM_HEIGHT_OFFSET = 301;
        public const ushort QUERY_HEIGHT_OFFSET = 302;
        public const ushort QUERY_HEIGHT_OFFSET_NOM = 303;
        public const ushort RECORD_HEIGHT_PRESSURE = 304;
        public const ushort GET_HEIGHT_PRESSURE = 305;
        public const ushort START_RECORD_XL_ORIENTATION = 306;
        public const ushort GET_RECORDED_XL_ORIENTATION = 307;
        public const ushort PROGRAM_MANUAL_HEIGHT = 308;
        public const ushort QUERY_MANUAL_HEIGHT = 309;
        public const ushort QUERY_MANUAL_HEIGHT_NOM = 310;
        public const ushort PROGRAM_ACTIVE_HEIGHT = 311;
        public const ushort QUERY_ACTIVE_HEIGHT = 312;
        public const ushort QUERY_ACTIVE_HEIGHT_NOM = 313;
        public const ushort PROGRAM_MANUAL_BEARING = 314;
        public const ushort QUERY_MANUAL_BEARING = 315;
        public const ushort QUERY_MANUAL_BEARING_NOM = 316;
        public const ushort PROGRAM_ACTIVE_BEARING = 317;
        public const ushort QUERY_ACTIVE_BEARING = 318;
        public const ushort QUERY_ACTIVE_BEARING_NOM = 319;
        public const ushort XL_READ_STREAMING_BUFFER = 320;
        public const ushort PROGRAM_VANE_FACTORY_OFFSET = 321;
        public const ushort QUERY_VANE_FACTORY_OFFSET = 322;
        public const ushort QUERY_VANE_FACTORY_OFFSET_NOM = 323;
        public const ushort ENTER_32KHZ_CRYSTAL_TEST_MODE = 324;
        public const ushort GET_REAL_TIME_ASCII_SHORT_SI = 325;
        public const ushort GET_REAL_TIME_ASCII_SHORT_EN = 326;
        public const ushort GET_REAL_TIME_ASCII_SHORT_DE = 327;
        public const ushort PROGRAM_PRESSURE_CAL = 328;
        public const ushort QUERY_PRESSURE_CAL = 329;
        public const ushort AUTHENTICATE_GPPI_SESSION1 = 330;
        public const ushort AUTHENTICATE_GPPI_SESSION2 = 331;
        /// <summary>
        /// Codes 332 and 333 are "NOT DEFINED" table entries with no constants. Codes from this
        /// constant up to 351 follow one another without a gap.
        /// </summary>
        public const ushort GPIO_ACTION = 334;
        public const ushort LINK_TEST = 335;
        /// <summary>
        /// The nominal query for pressure calibration is 336, while PROGRAM_PRESSURE_CAL and
        /// QUERY_PRESSURE_CAL are 328 and 329. The codes in between belong to other constants or to
        /// the "NOT DEFINED" entries 332 and 333.
        /// </summary>
        public const ushort QUERY_PRESSURE_CAL_NOM = 336;
        public const ushort TEST_EXTERNAL_RAM = 337;
        public const ushort PROGRAM_POWER_FAULT_PARAM = 338;
        public const ushort QUERY_POWER_FAULT_PARAM = 339;
        public const ushort QUERY_POWER_FAULT_PARAM_NOM = 340;
        public const ushort GET_PORT_FAULT_STATUS = 341;
        public const ushort GET_ALL_PORTS_MASK = 342;
        public const ushort IS_GPACK_PRESENT = 343;
        public const ushort START_TOWER_TILT_ANALYSIS = 344;
        public const ushort STOP_TOWER_TILT_ANALYSIS = 345;
        public const ushort GET_LINK_STATUS = 346;
        public const ushort START_CRYSTAL_COMPARE_TEST = 347;
        public const ushort GET_CRYSTAL_COMPARE_RESULTS = 348;
        public const ushort STOP_SENSOR_CALIBRATION = 349;
        public const ushort GET_COMPONENT_DESCRIPTOR = 350;
        public const ushort CANCEL_FIRMWARE_UPLOAD = 351;
        /// <summary>
        /// Code 352 has only a "NOT DEFINED" entry. Codes from this constant up to 392 run without
        /// a gap.
        /// </summary>
        public const ushort GPACK_CHECK_SIM = 353;
        public const ushort PROGRAM_RADIO_POWER_LEVEL = 354;
        public const ushort QUERY_RADIO_POWER_LEVEL = 355;
        public const ushort START_RECORD_RAW_DATA = 356;
        public const ushort STOP_RECORD_RAW_DATA = 357;
        public const ushort DISABLE_LOW_POWER_TIMER = 358;
        public const ushort GET_GSSI_VERSION = 359;
        public const ushort REMOTE_CONTROL = 360;
        public const ushort START_RADIO_SITE_SURVEY = 361;
        public const ushort GET_RADIO_SITE_SURVEY_RESULTS = 362;
        /// <summary>
        /// This nominal query is 363, eight above QUERY_RADIO_POWER_LEVEL at 355, rather than the
        /// next code, so it does not follow the three-in-a-row pattern.
        /// </summary>
        public const ushort QUERY_RADIO_POWER_LEVEL_NOM = 363;
        public const ushort GET_REAL_TIME_DATA_STREAM = 364;
        public const ushort START_RTD_STREAMING = 365;
        public const ushort STOP_RTD_STREAMING = 366;
        public const ushort SEND_REAL_TIME_DATA_STREAM_HUB = 367;
        public const ushort CANCEL_FLUSH = 368;
        public const ushort REMOTE_CONTROL_OVERRIDE = 369;
        public const ushort START_RADIO_SEARCH = 370;
        public const ushort GET_SESSION_JOB_ERROR_CODE = 371;
        public const ushort SET_CONTROL_CLEANUP_PROXY = 372;
        public const ushort MASTER_CONTROL_VICTORY = 373;
        public const ushort READ_ODOMETER = 374;
        public const ushort RESET_ODOMETER = 375;
        public const ushort PROGRAM_BSIM_PERIOD = 376;
        public const ushort QUERY_BSIM_PERIOD = 377;
        public const ushort QUERY_BSIM_PERIOD_NOM = 378;
        public const ushort GET_PACKAGE_INDEX = 379;
        public const ushort PREPARE_PACKAGE_FILE_BY_ADDR = 380;
        public const ushort GET_CPU_CONFIG = 381;
        public const ushort CLEAR_RADIO_INDEX = 382;
        public const ushort TEST_VOLT_METER = 383;
        public const ushort GPACK_SEND_MODEM_ATCMD = 384;
        public const ushort GPACK_RECV_MODEM_ATCMD = 385;
        public const ushort SET_DEVICE_MFG_INFO_SAFE = 386;
        public const ushort WRITE_PACKAGE_TO_SD_CARD_TEST = 387;
        public const ushort START_PACKAGE_VALIDATION = 388;
        public const ushort CANCEL_SD_CARD_OPERATION = 389;
        public const ushort XL_SET_SELF_TEST_MODE = 390;
        public const ushort XL_START_SELF_TEST = 391;
        public const ushort XL_GET_SELF_TEST_REPORT = 392;
        /// <summary>
        /// Codes 393 and 394 are "NOT DEFINED" entries, and 396, just after this constant, is an
        /// entry with the text "UNUSED". None of the three has a constant, yet GetName returns a
        /// stored text for each of them instead of "Command_N".
        /// </summary>
        public const ushort QUERY_SV_CHANNEL_RATES_NOM = 395;
        public const ushort SPECIAL = 397;
        public const ushort GET_ANALOG = 398;
        public const ushort GET_AVG_ANALOG = 399;
        public const ushort TEST_SERIAL_SENSOR_INTERFACE = 400;
        /// <summary>
        /// Codes 401 and 402 are mapped to "NOT DEFINED" without constants.
        /// </summary>
        public const ushort QUERY_SV_CHANNEL_CONFIG_NOM = 403;
        public const ushort GET_SCM_STATUS = 404;
        public const ushort PROGRAM_SV_CURR_METER_CAL = 405;
        public const ushort QUERY_SV_CURR_METER_CAL = 406;
        public const ushort QUERY_SV_CURR_METER_CAL_NOM = 407;
        public const ushort CALIBRATE_CURR_METERS = 408;
        public const ushort START_HIGH_SPEED_DATA_ACQ = 409;
        public const ushort GET_HIGH_SPEED_DATA_DESC = 410;
        public const ushort PAUSE_SAMPLE_TASK = 411;
        /// <summary>
        /// Codes 412 and 413, and 415 and 416 after this constant, are "NOT DEFINED" table entries
        /// without constants.
        /// </summary>
        public const ushort GET_CHANNEL_DESC_NOM = 414;
        public const ushort GET_SV_SITE_DESC_NOM = 417;
        public const ushort GET_SVC_APP_CODE_DESCRIPTOR = 418;
        /// <summary>
        /// The SYM_ constants run from 419 to 454. Inside that block, 439 and 449 through 452 are
        /// "NOT DEFINED" entries with no constant, and SYM_SYM_BOOT_STATUS picks up again at 453.
        /// </summary>
        public const ushort SYM_LEGACY_CMD_START = 419;
        public const ushort SYM_EEPROM_READ = 420;
        public const ushort SYM_EEPROM_WRITE = 421;
        public const ushort SYM_CHECK_ID = 422;
        public const ushort SYM_GET_AMPS = 423;
        public const ushort SYM_SET_AMPS = 424;
        public const ushort SYM_CONNECT_MODEM = 425;
        public const ushort SYM_GET_VOLTAGE = 426;
        public const ushort SYM_DFLASH_READ = 427;
        public const ushort SYM_DFLASH_WRITE = 428;
        public const ushort SYM_ACKNOWLEDGE_RSP = 429;
        public const ushort SYM_GET_ANALOG = 430;
        public const ushort SYM_REBOOT = 431;
        public const ushort SYM_GET_GPS = 432;
        public const ushort SYM_SPECIAL = 433;
        public const ushort SYM_GET_MODEM_INFO = 434;
        public const ushort SYM_UPDATE_READ = 435;
        public const ushort SYM_UPDATE_WRITE = 436;
        public const ushort SYM_MFGINFO_READ = 437;
        public const ushort SYM_MFGINFO_WRITE = 438;
        public const ushort SYM_GET_RAW_DATA = 440;
        public const ushort SYM_MODBUS_ENABLE = 441;
        public const ushort SYM_MODBUS_DISABLE = 442;
        public const ushort SYM_SYM_UPDATE_READ = 443;
        public const ushort SYM_SYM_UPDATE_WRITE = 444;
        public const ushort SYM_SYM_BOOT_UPGRADE = 445;
        public const ushort SYM_GET_BAND = 446;
        public const ushort SYM_SET_BAND = 447;
        public const ushort SYM_SET_SERIAL_BAUD = 448;
        public const ushort SYM_SYM_BOOT_STATUS = 453;
        public const ushort SYM_GET_VERSION = 454;
        /// <summary>
        /// Code 455 is a "NOT DEFINED" entry only. From this constant up to 470 the codes are
        /// contiguous in both lists.
        /// </summary>
        public const ushort RECV_IPACK_REMOTE_CMD = 456;
        public const ushort SEND_IPACK_REMOTE_RSP = 457;
        public const ushort SEND_IPACK_REMOTE_ERR_RSP = 458;
        public const ushort GET_SV_MEASUREMENTS = 459;
        public const ushort PROGRAM_SV_SECURITY = 460;
        public const ushort QUERY_SV_SECURITY = 461;
        public const ushort QUERY_SV_SECURITY_NOM = 462;
        public const ushort SET_IPACK_MODE = 463;
        public const ushort GET_IPACK_MODE = 464;
        public const ushort GET_EQUIP_INFO = 465;
        public const ushort SET_EQUIP_INFO = 466;
        public const ushort PROGRAM_DISPLAY_CONTRAST = 467;
        public const ushort QUERY_DISPLAY_CONTRAST = 468;
        public const ushort QUERY_DISPLAY_CONTRAST_NOM = 469;
        public const ushort GET_TIME_EXTERNAL = 470;
        /// <summary>
        /// Code 471 is a "NOT DEFINED" entry only.
        /// </summary>
        public const ushort GET_ETHERNET_INFO_NOM = 472;
        /// <summary>
        /// Between 472 and this constant, codes 473, 474 and 476 are "NOT DEFINED" entries, while
        /// 475 has no entry at all. So GetName(475) returns "Command_475" and GetName(476) returns
        /// "NOT DEFINED".
        /// </summary>
        public const ushort GET_SNTP_INFO = 477;
        public const ushort GET_SNTP_INFO_NOM = 478;
        public const ushort SET_SNTP_INFO = 479;
        /// <summary>
        /// Codes 480 through 483 are "NOT DEFINED" entries with no constants.
        /// </summary>
        public const ushort GET_RCP_DESC_NOM = 484;
        /// <summary>
        /// Codes 485 and 486 are "NOT DEFINED" entries, and so is 488, just after this constant.
        /// </summary>
        public const ushort GET_SMTP_DESC_NOM = 487;
        public const ushort GET_FTP_DESC = 489;
        public const ushort GET_FTP_DESC_NOM = 490;
        public const ushort SET_FTP_DESC = 491;
        public const ushort GET_TCP_INFO = 492;
        public const ushort GET_TCP_CLIENT_LIST = 493;
        public const ushort GET_COM_STATS = 494;
        /// <summary>
        /// Codes 495 through 498 are "NOT DEFINED" entries with no constants.
        /// </summary>
        public const ushort PROGRAM_SV_PIN = 499;
        public const ushort PROGRAM_SV_ENCRYPTION_KEY = 500;
        public const ushort GET_SNTP_TIME = 501;
        public const ushort WRITE_FILE_TRANSFER_BUFFER = 502;
        public const ushort READ_FILE_TRANSFER_BUFFER = 503;
        public const ushort PROGRAM_SV_TIME_SYNC = 504;
        public const ushort QUERY_SV_TIME_SYNC = 505;
        public const ushort QUERY_SV_TIME_SYNC_NOM = 506;
        /// <summary>
        /// Codes 507, 509 and 511 around here are "NOT DEFINED" entries without constants. They sit
        /// between GET_TIME_DESC_NOM, TEST_IPACK and SET_USER_MESSAGE.
        /// </summary>
        public const ushort GET_TIME_DESC_NOM = 508;
        public const ushort TEST_IPACK = 510;
        public const ushort SET_USER_MESSAGE = 512;
        public const ushort GET_CONSTANTS = 513;
        public const ushort GET_SESSION_TRIGGER_TIME = 514;
        /// <summary>
        /// Code 515 is a "NOT DEFINED" entry only.
        /// </summary>
        public const ushort RENEW_PACKAGE_FILE_LOCK = 516;
        public const ushort RELEASE_PACKAGE_FILE_LOCK = 517;
        /// <summary>
        /// Codes 518 and 519 are "NOT DEFINED" entries only.
        /// </summary>
        public const ushort GET_MODBUS_INFO_NOM = 520;
        public const ushort SET_BGAN_ENABLE = 521;
        public const ushort GET_BGAN_ENABLE = 522;
        public const ushort GET_ETHERNET_STATE = 523;
        public const ushort SET_IPACK_CONFIG_PARAM = 524;
        /// <summary>
        /// 525 is the top of the dense range of keys. Codes 526 through 2047 have neither constants
        /// nor entries, so they print as "Command_526" and so on.
        /// </summary>
        public const ushort GET_IPACK_CONFIG_PARAM = 525;
        /// <summary>
        /// TEST_MODULE, TEST_GPS_PARSE and NUM_GSSI_COMMANDS sit at 2048, 2049 and 2050, far above
        /// the rest. All three have table entries, so their shifted forms 34816, 34817 and 34818
        /// print with " Resp".
        /// </summary>
        public const ushort TEST_MODULE = 2048;
        public const ushort TEST_GPS_PARSE = 2049;
        /// <summary>
        /// This is a fixed value of 2050 and is not computed from the constants or the table, so
        /// adding commands leaves it unchanged.
        /// </summary>
        public const ushort NUM_GSSI_COMMANDS = 2050;
        /// <summary>
        /// 32767 is the largest ushort whose top bit is clear. The methods below add or subtract
        /// MAX_CMD + 1, which is 32768, pairing each code from 0 to 32767 with one from 32768 to
        /// 65535. MAX_CMD is itself a table key, so GetName(32767) is "MAX_CMD" and GetName(65535)
        /// is "MAX_CMD Resp".
        /// </summary>
        public const ushort MAX_CMD = 32767;

        #endregion
        #region static static Dictionary

        /// <summary>
        /// Runs once, before the first call to any method of this class. Reading one of the const
        /// fields does not trigger it, because const values are compiled into the code that uses
        /// them. If it throws, for example on a duplicate key, the type stays uninitialized, and
        /// every later call into the class fails with a TypeInitializationException.
        /// </summary>
        static FlitCommands()
        {
            // The collection initializer calls Add for each pair, so each key may appear only
            // once; a second pair for a code already listed throws an ArgumentException here. The
            // pairs follow rising code order, but lookups do not depend on that order. Most keys
            // are written through the constants, and gaps are filled with bare numbers; the hex
            // keys 0x1c, 0x22 and 0x50 are 28, 34 and 80. Keep every key below 32768, or GetName's
            // first lookup would return a plain name for what its second lookup would otherwise
            // label " Resp".
            _messageMapping = new Dictionary<ushort, string>
            {
                {INVALID_CMD,"INVALID_CMD"},
                {RESET,"RESET"},
                {ALLOW_RESTRICTED_COMMAND1,"ALLOW_RESTRICTED_COMMAND"},
                {GET_DEVICE_STATUS,"GET_DEVICE_STATUS"},
                {RESET_TO_BOOTLOADER,"RESET_TO_BOOTLOADER"},
                {READ_RAM_WIDE,"READ_RAM_WIDE"},
                {WRITE_FW_IMAGE,"WRITE_FW_IMAGE"},
                {READ_FW_IMAGE,"READ_FW_IMAGE"},
                {GET_FW_IMAGE_MEM_LENGTH,"GET_FW_IMAGE_MEM_LENGTH"},
                {WRITE_DATAFLASH,"WRITE_DATAFLASH"},
                {READ_DATAFLASH,"READ_DATAFLASH"},
                {WRITE_RAM,"WRITE_RAM"},
                {READ_RAM,"READ_RAM"},
                {WRITE_PROGRAM,"WRITE_PROGRAM"},
                {READ_PROGRAM,"READ_PROGRAM"},
                {ERASE_DATAFLASH,"ERASE_DATAFLASH"},
                {SET_TIME,"SET_TIME"},
                {GET_TIME,"GET_TIME"},
                {PAUSE_EVENT_LOGGING,"PAUSE_EVENT_LOGGING"},
                {RESUME_EVENT_LOGGING,"RESUME_EVENT_LOGGING"},
                {GET_OLD_BOOT_REVISION_INFO,"GET_OLD_BOOT_REVISION_INFO"},
                {GET_OLD_APP_CODE_DESCRIPTOR,"GET_OLD_APP_CODE_DESCRIPTOR"},
                {GET_DEVICE_PARAM,"GET_DEVICE_PARAM"},
                {GET_MOST_RECENT_EVENT_ADDR,"GET_MOST_RECENT_EVENT_ADDR"},
                {SET_SLAVE_DEVICE_TIMES,"SET_SLAVE_DEVICE_TIMES"},
                {0x1c,"NOT DEFINED"},
                {CLEAR_EVENT_DATA,"CLEAR_EVENT_DATA"},
                {FORMAT_DATA_FLASH_USER_MFG,"FORMAT_DATA_FLASH_USER_MFG"},
                {GET_OLDEST_UNSENT_PACKAGE,"GET_OLDEST_UNSENT_PACKAGE"},
                {GET_PACKAGE_BY_NUMBER,"GET_PACKAGE_BY_NUMBER"},
                {33,"GET_PACKAGE_PAGE"},
                {0x22,"NOT DEFINED"},
                {MARK_PACKAGE_SENT,"MARK_PACKAGE_SENT"},
                {MARK_ALL_PACKAGES_SENT,"MARK_ALL_PACKAGES_SENT"},
                {START_PACKAGE_DOWNLOAD,"START_PACKAGE_DOWNLOAD"},
                {PROGRAM_PACKAGE_DOWNLOAD,"PROGRAM_PACKAGE_DOWNLOAD"},
                {QUERY_PACKAGE_DOWNLOAD,"QUERY_PACKAGE_DOWNLOAD"},
                {QUERY_PACKAGE_DOWNLOAD_NOM,"QUERY_PACKAGE_DOWNLOAD_NOM"},
                {PROGRAM_PACKAGE_PERIOD,"PROGRAM_PACKAGE_PERIOD"},
                {WRITE_DATA_TO_PACKAGE,"WRITE_DATA_TO_PACKAGE"},
                {CLOSE_OPEN_PACKAGE,"CLOSE_OPEN_PACKAGE"},
                {GENERATE_PACKAGES_START,"GENERATE_PACKAGES_START"},
                {REQUEST_CONNECT,"REQUEST_CONNECT"},
                {REQUEST_ID,"REQUEST_ID"},
                {ENABLE_REQUEST_ID_RESPONSE,"ENABLE_REQUEST_ID_RESPONSE"},
                {DISABLE_REQUEST_ID_RESPONSE,"DISABLE_REQUEST_ID_RESPONSE"},
                {GET_INDEX_NEXT_COMPONENT,"GET_INDEX_NEXT_COMPONENT"},
                {START_WIRE_INDEX_BUILD,"START_WIRE_INDEX_BUILD"},
                {QUERY_RADIO_STATE,"QUERY_RADIO_STATE"},
                {PROGRAM_CMD_RETRY,"PROGRAM_CMD_RETRY"},
                {QUERY_CMD_RETRY,"QUERY_CMD_RETRY"},
                {QUERY_CMD_RETRY_NOM,"QUERY_CMD_RETRY_NOM"},
                {GET_RSSI,"GET_RSSI"},
                {PING,"PING"},
                {START_CALIBRATION_MODE,"START_CALIBRATION_MODE"},
                {PROGRAM_GSCLASS1_PERIOD,"PROGRAM_GSCLASS1_PERIOD"},
                {QUERY_GSCLASS1_PERIOD,"QUERY_GSCLASS1_PERIOD"},
                {QUERY_GSCLASS1_PERIOD_NOM,"QUERY_GSCLASS1_PERIOD_NOM"},
                {STOP_ACTIVE_PROCESSES,"STOP_ACTIVE_PROCESSES"},
                {START_SEND_COMMAND,"START_SEND_COMMAND"},
                {STOP_SEND_COMMAND,"STOP_SEND_COMMAND"},
                {LOAD_PARAMETER_NOMINALS,"LOAD_PARAMETER_NOMINALS"},
                {PARAMETER_NOMINALS_LOADED,"PARAMETER_NOMINALS_LOADED"},
                {FORCE_MEASUREMENT,"FORCE_MEASUREMENT"},
                {GET_MOST_RECENT_MEASUREMENT,"GET_MOST_RECENT_MEASUREMENT"},
                {GET_REAL_TIME_ASCII_DEV_ONLY,"GET_REAL_TIME_ASCII_DEV_ONLY"},
                {PROGRAM_VANE_OFFSET,"PROGRAM_VANE_OFFSET"},
                {START_RECORDING_MEASUREMENTS,"START_RECORDING_MEASUREMENTS"},
                {STOP_RECORDING_MEASUREMENTS,"STOP_RECORDING_MEASUREMENTS"},
                {POR_NOTIFY_MASTER_BI,"POR_NOTIFY_MASTER_BI"},
                //80
                {0x50, "NOT DEFINED"},
                {START_FLUSH,"START_FLUSH"},
                {CANCEL_ALL_COMMANDS,"CANCEL_ALL_COMMANDS"},
                {PROGRAM_GSVANE_PERIOD,"PROGRAM_GSVANE_PERIOD"},
                {QUERY_GSVANE_PERIOD,"QUERY_GSVANE_PERIOD"},
                {QUERY_GSVANE_PERIOD_NOM,"QUERY_GSVANE_PERIOD_NOM"},
                {START_FIRMWARE_UPLOAD,"START_FIRMWARE_UPLOAD"},
                {REQUEST_DISCONNECT,"REQUEST_DISCONNECT"},
                {PROGRAM_RADIO_SLAVE,"PROGRAM_RADIO_SLAVE"},
                {QUERY_RADIO_SLAVE,"QUERY_RADIO_SLAVE"},
                {QUERY_RADIO_SLAVE_NOM,"QUERY_RADIO_SLAVE_NOM"},
                {PROGRAM_RADIO_MASTER,"PROGRAM_RADIO_MASTER"},
                {QUERY_RADIO_MASTER,"QUERY_RADIO_MASTER"},
                {QUERY_RADIO_MASTER_NOM,"QUERY_RADIO_MASTER_NOM"},
                {PROGRAM_GSTH_PERIOD,"PROGRAM_GSTH_PERIOD"},
                {QUERY_GSTH_PERIOD,"QUERY_GSTH_PERIOD"},
                {QUERY_GSTH_PERIOD_NOM,"QUERY_GSTH_PERIOD_NOM"},
                {SESSION_ACTIVITY,"SESSION_ACTIVITY"},
                {START_RADIO_SESSION,"START_RADIO_SESSION"},
                {END_RADIO_SESSION,"END_RADIO_SESSION"},
                {DISABLE_PORTS,"DISABLE_PORTS"},
                {ENABLE_PORTS,"ENABLE_PORTS"},
                {SET_PORTS,"SET_PORTS"},
                {GET_PORTS,"GET_PORTS"},
                {START_WIRE_SESSION,"START_WIRE_SESSION"},
                {END_WIRE_SESSION,"END_WIRE_SESSION"},
                {START_TOWER_SESSION,"START_TOWER_SESSION"},
                {END_TOWER_SESSION,"END_TOWER_SESSION"},
                {PROGRAM_WIRE_MASTER,"PROGRAM_WIRE_MASTER"},
                {QUERY_WIRE_MASTER,"QUERY_WIRE_MASTER"},
                {QUERY_WIRE_MASTER_NOM,"QUERY_WIRE_MASTER_NOM"},
                {PROGRAM_WIRE_SLAVE,"PROGRAM_WIRE_SLAVE"},
                {QUERY_WIRE_SLAVE,"QUERY_WIRE_SLAVE"},
                {QUERY_WIRE_SLAVE_NOM,"QUERY_WIRE_SLAVE_NOM"},
                {SET_SECURITY_BIT,"SET_SECURITY_BIT"},
                {GET_SECURITY_BIT,"GET_SECURITY_BIT"},
                {ENABLE_BOOTLOADER_PROTECT,"ENABLE_BOOTLOADER_PROTECT"},
                {IS_BOOTLOADER_PROTECT_ENABLED,"IS_BOOTLOADER_PROTECT_ENABLED"},
                {119, "NOT DEFINED"},
                {GET_GPS_CURR_LOCATION,"GET_GPS_CURR_LOCATION"},
                {SET_GPS_BEARING_LOCATION,"SET_GPS_BEARING_LOCATION"},
                {GET_GPS_BEARING_LOCATION,"GET_GPS_BEARING_LOCATION"},
                {GET_TASK_STATISTICS,"GET_TASK_STATISTICS"},
                {GET_RECENT_TASK_QUEUE_DESC,"GET_RECENT_TASK_QUEUE_DESC"},
                {RESET_RECENT_TASK_QUEUE,"RESET_RECENT_TASK_QUEUE"},
                {GPACK_CALL_NOW,"GPACK_CALL_NOW"},
                {GPACK_CANCEL_CALL,"GPACK_CANCEL_CALL"},
                {REMOTE_SEND_FLIT,"REMOTE_SEND_FLIT"},
                {PROGRAM_GPACK_CALL,"PROGRAM_GPACK_CALL"},
                {QUERY_GPACK_CALL,"QUERY_GPACK_CALL"},
                {QUERY_GPACK_CALL_NOM,"QUERY_GPACK_CALL_NOM"},
                {STORE_PACKAGE_TO_SD_CARD,"STORE_PACKAGE_TO_SD_CARD"},
                {STORE_UNSENT_PKGS_TO_SD_CARD,"STORE_UNSENT_PKGS_TO_SD_CARD"},
                {134,"NOT DEFINED"},
                {FORMAT_SD_CARD,"FORMAT_SD_CARD"},
                {WRITE_DATAFLASH_WIDE,"WRITE_DATAFLASH_WIDE"},
                {READ_DATAFLASH_WIDE,"READ_DATAFLASH_WIDE"},
                {GET_GPACK_CALL_STATUS,"GET_GPACK_CALL_STATUS"},
                {GPACK_WRITE_EEPROM,"GPACK_WRITE_EEPROM"},
                {GPACK_READ_EEPROM,"GPACK_READ_EEPROM"},
                {GET_GPACK_DIAL_NUMBER,"GET_GPACK_DIAL_NUMBER"},
                {GET_GPACK_APN,"GET_GPACK_APN"},
                {GET_GPACK_PIN,"GET_GPACK_PIN"},
                {GET_GPACK_ACCOUNT_NAME,"GET_GPACK_ACCOUNT_NAME"},
                {GET_GPACK_ACCOUNT_PASSWORD,"GET_GPACK_ACCOUNT_PASSWORD"},
                {GET_GPACK_PRIMARY_DNS,"GET_GPACK_PRIMARY_DNS"},
                {GET_GPACK_SECONDARY_DNS,"GET_GPACK_SECONDARY_DNS"},
                {SET_GPACK_DIAL_NUMBER,"SET_GPACK_DIAL_NUMBER"},
                {SET_GPACK_APN,"SET_GPACK_APN"},
                {SET_GPACK_PIN,"SET_GPACK_PIN"},
                {SET_GPACK_ACCOUNT_NAME,"SET_GPACK_ACCOUNT_NAME"},
                {SET_GPACK_ACCOUNT_PASSWORD,"SET_GPACK_ACCOUNT_PASSWORD"},
                {SET_GPACK_PRIMARY_DNS,"SET_GPACK_PRIMARY_DNS"},
                {SET_GPACK_SECONDARY_DNS,"SET_GPACK_SECONDARY_DNS"},
                //155
                {155,"NOT DEFINED"},
                {SET_DEVICE_MFG_INFO,"SET_DEVICE_MFG_INFO"},
                {GET_GPACK_DEVICE_MFG_INFO,"GET_GPACK_DEVICE_MFG_INFO"},
                {SET_GPACK_DEVICE_MFG_INFO,"SET_GPACK_DEVICE_MFG_INFO"},
                {GET_GPACK_TIMERS,"GET_GPACK_TIMERS"},
                {GPACK_RESET_TIMERS,"GPACK_RESET_TIMERS"},
                {GPACK_RESET_TIMERS_LIFETIME,"GPACK_RESET_TIMERS_LIFETIME"},
                {GPACK_GET_CALL_LOG_ELEMENT,"GPACK_GET_CALL_LOG_ELEMENT"},
                {GPACK_RESET_CALL_LOG,"GPACK_RESET_CALL_LOG"},
                {GET_CHRG_CTRLR_STATUS,"GET_CHRG_CTRLR_STATUS"},
                {WRITE_FW_IMAGE_WIDE,"WRITE_FW_IMAGE_WIDE"},
                {READ_FW_IMAGE_WIDE,"READ_FW_IMAGE_WIDE"},
                {GET_APP_CODE_DESCRIPTOR,"GET_APP_CODE_DESCRIPTOR"},
                {GET_BOOT_REVISION_INFO,"GET_BOOT_REVISION_INFO"},
                {PING_WIDE,"PING_WIDE"},
                //172
                {172,"NOT DEFINED"},
                {FORMAT_DATA_FLASH_USER_NUM,"FORMAT_DATA_FLASH_USER_NUM"},
                {RESET_AFTER_GPPI_DISCONNECT,"RESET_AFTER_GPPI_DISCONNECT"},
                {RESET_AFTER_GPPI_DISCNT_CANCEL,"RESET_AFTER_GPPI_DISCNT_CANCEL"},
                {ERASE_FW_IMAGE_START,"ERASE_FW_IMAGE_START"},
                {PROGRAM_GPACK_CALL_TIME,"PROGRAM_GPACK_CALL_TIME"},
                {QUERY_GPACK_CALL_TIME,"QUERY_GPACK_CALL_TIME"},
                {QUERY_GPACK_CALL_TIME_NOM,"QUERY_GPACK_CALL_TIME_NOM"},
                {GET_GPACK_NEXT_CALL_TIME,"GET_GPACK_NEXT_CALL_TIME"},
                {MASTER_CONTROL_BI,"MASTER_CONTROL_BI"},
                {182,"RETRY_PACKAGE_DOWNLOAND"},
                {183,"NOT DEFINED"},
                {START_COMM_LINK_TEST,"START_COMM_LINK_TEST"},
                {GET_COMM_LINK_TEST_STATS,"GET_COMM_LINK_TEST_STATS"},
                {REQUEST_ID_NO_DELAY,"REQUEST_ID_NO_DELAY"},
                {GET_REAL_TIME_ASCII_SI,"GET_REAL_TIME_ASCII_SI"},
                {GET_REAL_TIME_ASCII_EN,"GET_REAL_TIME_ASCII_EN"},
                {PROGRAM_RADIO_COMM,"PROGRAM_RADIO_COMM"},
                {QUERY_RADIO_COMM,"QUERY_RADIO_COMM"},
                {QUERY_RADIO_COMM_NOM,"QUERY_RADIO_COMM_NOM"},
                {SET_RADIO_COMM_TEMP,"SET_RADIO_COMM_TEMP"},
                {COMMIT_RADIO_COMM_TEMP,"COMMIT_RADIO_COMM_TEMP"},
                {GET_INDEX_WIRE_CMPT_BY_ID,"GET_INDEX_WIRE_CMPT_BY_ID"},
                {REQUEST_CONNECT_OVERRIDE,"REQUEST_CONNECT_OVERRIDE"},
                {REQUEST_ID_OVERRIDE,"REQUEST_ID_OVERRIDE"},
                {SET_ASSOCIATION_OVERRIDE,"SET_ASSOCIATION_OVERRIDE"},
                {SET_ASSOCIATION,"SET_ASSOCIATION"},
                {ENABLE_RQST_ID_RESP_OVERRIDE,"ENABLE_RQST_ID_RESP_OVERRIDE"},
                {DISABLE_RQST_ID_RESP_OVERRIDE,"DISABLE_RQST_ID_RESP_OVERRIDE"},
                {PROGRAM_DIAGNOSTIC_MODE,"PROGRAM_DIAGNOSTIC_MODE"},
                {QUERY_DIAGNOSTIC_MODE,"QUERY_DIAGNOSTIC_MODE"},
                {QUERY_DIAGNOSTIC_MODE_NOM,"QUERY_DIAGNOSTIC_MODE_NOM"},
                {PROGRAM_DIAGNOSTIC_SETTINGS,"PROGRAM_DIAGNOSTIC_SETTINGS"},
                {QUERY_DIAGNOSTIC_SETTINGS,"QUERY_DIAGNOSTIC_SETTINGS"},
                {QUERY_DIAGNOSTIC_SETTINGS_NOM,"QUERY_DIAGNOSTIC_SETTINGS_NOM"},
                {PROGRAM_DISPLAY_UNITS,"PROGRAM_DISPLAY_UNITS"},
                {QUERY_DISPLAY_UNITS,"QUERY_DISPLAY_UNITS"},
                {QUERY_DISPLAY_UNITS_NOM,"QUERY_DISPLAY_UNITS_NOM"},
                {PROGRAM_TIME_ZONE,"PROGRAM_TIME_ZONE"},
                {QUERY_TIME_ZONE,"QUERY_TIME_ZONE"},
                {QUERY_TIME_ZONE_NOM,"QUERY_TIME_ZONE_NOM"},
                {PROGRAM_PORT_ENABLE,"PROGRAM_PORT_ENABLE"},
                {QUERY_PORT_ENABLE,"QUERY_PORT_ENABLE"},
                {QUERY_PORT_ENABLE_NOM,"QUERY_PORT_ENABLE_NOM"},
                {PC_APP_ATTACH,"PC_APP_ATTACH"},
                {PC_APP_DETACH,"PC_APP_DETACH"},
                {GET_RADIO_VERSION_INFO,"GET_RADIO_VERSION_INFO"},
                {GET_INDEX_NEXT_RADIO_COMPONENT,"GET_INDEX_NEXT_RADIO_COMPONENT"},
                {SESSION_ACTIVITY_OVERRIDE,"SESSION_ACTIVITY_OVERRIDE"},
                {START_RADIO_OVERRIDE_SESSION,"START_RADIO_OVERRIDE_SESSION"},
                {PROGRAM_RADIO_COMM_OVERRIDE,"PROGRAM_RADIO_COMM_OVERRIDE"},
                {QUERY_RADIO_COMM_OVERRIDE,"QUERY_RADIO_COMM_OVERRIDE"},
                {REQUEST_DISCONNECT_OVERRIDE,"REQUEST_DISCONNECT_OVERRIDE"},
                {END_RADIO_OVERRIDE_SESSION,"END_RADIO_OVERRIDE_SESSION"},
                {GET_IDX_NEXT_RADIO_SRCH_CMPT,"GET_IDX_NEXT_RADIO_SRCH_CMPT"},
                {START_ASSC_REMOTE_RADIO_CMPT,"START_ASSC_REMOTE_RADIO_CMPT"},
                {START_UNASSC_REMOTE_RADIO_CMPT,"START_UNASSC_REMOTE_RADIO_CMPT"},
                {229,"NOT DEFINED"},
                {GET_RADIO_PING_RX_COUNT,"GET_RADIO_PING_RX_COUNT"},
                {PING_RADIO_WITH_RSSI,"PING_RADIO_WITH_RSSI"},
                {START_RADIO_LINK_TEST,"START_RADIO_LINK_TEST"},
                {GET_RADIO_LINK_TEST_STATS,"GET_RADIO_LINK_TEST_STATS"},
                {RESET_RADIO_PING_RX_COUNT,"RESET_RADIO_PING_RX_COUNT"},
                {GET_GS_VANE_CAL_MODE_DATA,"GET_GS_VANE_CAL_MODE_DATA"},
                {236,"NOT DEFINED"},
                {ENABLE_GSSI_BUS_SNOOPER,"ENABLE_GSSI_BUS_SNOOPER"},
                {DISABLE_GSSI_BUS_SNOOPER,"DISABLE_GSSI_BUS_SNOOPER"},
                {DISABLE_GSSI_BUS,"DISABLE_GSSI_BUS"},
                {PROGRAM_ASIM_PERIOD,"PROGRAM_ASIM_PERIOD"},
                {QUERY_ASIM_PERIOD,"QUERY_ASIM_PERIOD"},
                {QUERY_ASIM_PERIOD_NOM,"QUERY_ASIM_PERIOD_NOM"},
                {SET_CHRG_CTRLR_FORCE_ON,"SET_CHRG_CTRLR_FORCE_ON"},
                {GET_BATT_HEALTH_INFO,"GET_BATT_HEALTH_INFO"},
                {GET_GPACK_SESSION_INFO,"GET_GPACK_SESSION_INFO"},
                {AUTHENTICATE_SESSION,"AUTHENTICATE_SESSION"},
                {GPACK_MFG_TEST_CALL,"GPACK_MFG_TEST_CALL"},
                {GPACK_USER_TEST_CALL,"GPACK_USER_TEST_CALL"},
                {GPACK_UPDATE_WP_CALL_STATUS,"GPACK_UPDATE_WP_CALL_STATUS"},
                {GPACK_GET_WP_CALL_STATUS,"GPACK_GET_WP_CALL_STATUS"},
                {GPACK_SET_WP_TEST_CALL_RESULT,"GPACK_SET_WP_TEST_CALL_RESULT"},
                {FORMAT_FW_FILE_SYSTEM,"FORMAT_FW_FILE_SYSTEM"},
                {PROGRAM_SENSOR_CAL,"PROGRAM_SENSOR_CAL"},
                {QUERY_SENSOR_CAL,"QUERY_SENSOR_CAL"},
                {QUERY_SENSOR_CAL_NOM,"QUERY_SENSOR_CAL_NOM"},
                {WRITE_FW_SCRIPT_RULES,"WRITE_FW_SCRIPT_RULES"},
                {START_FW_SCRIPT_TOWER_EVAL,"START_FW_SCRIPT_TOWER_EVAL"},
                {GET_FW_SCRIPT_TOWER_EVAL,"GET_FW_SCRIPT_TOWER_EVAL"},
                {ENTER_LOW_POWER_TEST_MODE,"ENTER_LOW_POWER_TEST_MODE"},
                {GPACK_TURN_ON,"GPACK_TURN_ON"},
                {GPACK_TURN_OFF,"GPACK_TURN_OFF"},
                {GPACK_GET_MODEM_VERSION,"GPACK_GET_MODEM_VERSION"},
                {GPACK_GET_MODEM_IDENT,"GPACK_GET_MODEM_IDENT"},
                {GPACK_GET_MODEM_ANT_STRENGTH,"GPACK_GET_MODEM_ANT_STRENGTH"},
                {GPACK_GET_WP_TEST_CALL_RESULT,"GPACK_GET_WP_TEST_CALL_RESULT"},
                {GPACK_SEND_MODEM_ATCMD_SHORT,"GPACK_SEND_MODEM_ATCMD_SHORT"},
                {GPACK_PROVISION_MODEM,"GPACK_PROVISION_MODEM"},
                {IDENTIFY_YOURSELF,"IDENTIFY_YOURSELF"},
                {PROGRAM_PRESSURE_ENABLE,"PROGRAM_PRESSURE_ENABLE"},
                {QUERY_PRESSURE_ENABLE,"QUERY_PRESSURE_ENABLE"},
                {QUERY_PRESSURE_ENABLE_NOM,"QUERY_PRESSURE_ENABLE_NOM"},
                {PROGRAM_PRESSURE_PERIOD,"PROGRAM_PRESSURE_PERIOD"},
                {QUERY_PRESSURE_PERIOD,"QUERY_PRESSURE_PERIOD"},
                {QUERY_PRESSURE_PERIOD_NOM,"QUERY_PRESSURE_PERIOD_NOM"},
                {ENTER_CRYSTAL_TEST_MODE,"ENTER_CRYSTAL_TEST_MODE"},
                {GET_FW_UPLOAD_STATE,"GET_FW_UPLOAD_STATE"},
                {SET_FW_UPLOAD_STATE,"SET_FW_UPLOAD_STATE"},
                {XL_START_CAPTURE,"XL_START_CAPTURE"},
                {XL_STOP_CAPTURE,"XL_STOP_CAPTURE"},
                {XL_GET_ORIENTATION,"XL_GET_ORIENTATION"},
                {PROGRAM_ACCEL_CAL,"PROGRAM_ACCEL_CAL"},
                {QUERY_ACCEL_CAL,"QUERY_ACCEL_CAL"},
                {QUERY_ACCEL_CAL_NOM,"QUERY_ACCEL_CAL_NOM"},
                {XL_START_STREAMING,"XL_START_STREAMING"},
                {XL_STOP_STREAMING,"XL_STOP_STREAMING"},
                {GET_GPS_VERSION_INFO,"GET_GPS_VERSION_INFO"},
                {GPS_SHUT_DOWN, "GPS_SHUT_DOWN"},
                {GET_MOST_RECENT_PRESSURE, "GET_MOST_RECENT_PRESSURE"},
                {PROGRAM_AUTO_BEARING, "PROGRAM_AUTO_BEARING"},
                {QUERY_AUTO_BEARING, "QUERY_AUTO_BEARING"},
                {QUERY_AUTO_BEARING_NOM, "QUERY_AUTO_BEARING_NOM"},
                {PROGRAM_AUTO_HEIGHT, "PROGRAM_AUTO_HEIGHT"},
                {QUERY_AUTO_HEIGHT, "QUERY_AUTO_HEIGHT"},
                {QUERY_AUTO_HEIGHT_NOM, "QUERY_AUTO_HEIGHT_NOM"},
                {PROGRAM_HEIGHT_OFFSET, "PROGRAM_HEIGHT_OFFSET"},
                {QUERY_HEIGHT_OFFSET, "QUERY_HEIGHT_OFFSET"},
                {QUERY_HEIGHT_OFFSET_NOM, "QUERY_HEIGHT_OFFSET_NOM"},
                {RECORD_HEIGHT_PRESSURE, "RECORD_HEIGHT_PRESSURE"},
                {GET_HEIGHT_PRESSURE, "GET_HEIGHT_PRESSURE"},
                {START_RECORD_XL_ORIENTATION, "START_RECORD_XL_ORIENTATION"},
                {GET_RECORDED_XL_ORIENTATION, "GET_RECORDED_XL_ORIENTATION"},
                {PROGRAM_MANUAL_HEIGHT, "PROGRAM_MANUAL_HEIGHT"},
                {QUERY_MANUAL_HEIGHT, "QUERY_MANUAL_HEIGHT"},
                {QUERY_MANUAL_HEIGHT_NOM, "QUERY_MANUAL_HEIGHT_NOM"},
                {PROGRAM_ACTIVE_HEIGHT, "PROGRAM_ACTIVE_HEIGHT"},
                {QUERY_ACTIVE_HEIGHT, "QUERY_ACTIVE_HEIGHT"},
                {QUERY_ACTIVE_HEIGHT_NOM, "QUERY_ACTIVE_HEIGHT_NOM"},
                {PROGRAM_MANUAL_BEARING, "PROGRAM_MANUAL_BEARING"},
                {QUERY_MANUAL_BEARING, "QUERY_MANUAL_BEARING"},
                {QUERY_MANUAL_BEARING_NOM, "QUERY_MANUAL_BEARING_NOM"},
                {PROGRAM_ACTIVE_BEARING, "PROGRAM_ACTIVE_BEARING"},
                {QUERY_ACTIVE_BEARING, "QUERY_ACTIVE_BEARING"},
                {QUERY_ACTIVE_BEARING_NOM, "QUERY_ACTIVE_BEARING_NOM"},
                {XL_READ_STREAMING_BUFFER, "XL_READ_STREAMING_BUFFER"},
                {PROGRAM_VANE_FACTORY_OFFSET, "PROGRAM_VANE_FACTORY_OFFSET"},
                {QUERY_VANE_FACTORY_OFFSET, "QUERY_VANE_FACTORY_OFFSET"},
                {QUERY_VANE_FACTORY_OFFSET_NOM, "QUERY_VANE_FACTORY_OFFSET_NOM"},
                {ENTER_32KHZ_CRYSTAL_TEST_MODE, "ENTER_32KHZ_CRYSTAL_TEST_MODE"},
                {GET_REAL_TIME_ASCII_SHORT_SI, "GET_REAL_TIME_ASCII_SHORT_SI"},
                {GET_REAL_TIME_ASCII_SHORT_EN, "GET_REAL_TIME_ASCII_SHORT_EN"},
                {GET_REAL_TIME_ASCII_SHORT_DE, "GET_REAL_TIME_ASCII_SHORT_DE"},
                {PROGRAM_PRESSURE_CAL, "PROGRAM_PRESSURE_CAL"},
                {QUERY_PRESSURE_CAL, "QUERY_PRESSURE_CAL"},
                {AUTHENTICATE_GPPI_SESSION1, "AUTHENTICATE_GPPI_SESSION1"},
                {AUTHENTICATE_GPPI_SESSION2, "AUTHENTICATE_GPPI_SESSION2"},
                {332,"NOT DEFINED"},
                {333,"NOT DEFINED"},
                {GPIO_ACTION, "GPIO_ACTION"},
                {LINK_TEST, "LINK_TEST"},
                {QUERY_PRESSURE_CAL_NOM, "QUERY_PRESSURE_CAL_NOM"},
                {TEST_EXTERNAL_RAM, "TEST_EXTERNAL_RAM"},
                {PROGRAM_POWER_FAULT_PARAM,"PROGRAM_POWER_FAULT_PARAM"},
                {QUERY_POWER_FAULT_PARAM, "QUERY_POWER_FAULT_PARAM"},
                {QUERY_POWER_FAULT_PARAM_NOM, "QUERY_POWER_FAULT_PARAM_NOM"},
                {GET_PORT_FAULT_STATUS, "GET_PORT_FAULT_STATUS"},
                {GET_ALL_PORTS_MASK, "GET_ALL_PORTS_MASK"},
                {IS_GPACK_PRESENT, "IS_GPACK_PRESENT"},
                {START_TOWER_TILT_ANALYSIS, "START_TOWER_TILT_ANALYSIS"},
                {STOP_TOWER_TILT_ANALYSIS, "STOP_TOWER_TILT_ANALYSIS"},
                {GET_LINK_STATUS, "GET_LINK_STATUS"},
                {START_CRYSTAL_COMPARE_TEST, "START_CRYSTAL_COMPARE_TEST"},
                {GET_CRYSTAL_COMPARE_RESULTS, "GET_CRYSTAL_COMPARE_RESULTS"},
                {STOP_SENSOR_CALIBRATION, "STOP_SENSOR_CALIBRATION"},
                {GET_COMPONENT_DESCRIPTOR, "GET_COMPONENT_DESCRIPTOR"},
                {CANCEL_FIRMWARE_UPLOAD, "CANCEL_FIRMWARE_UPLOAD"},
                {352,"NOT DEFINED"},
                {GPACK_CHECK_SIM, "GPACK_CHECK_SIM"},
                {PROGRAM_RADIO_POWER_LEVEL, "PROGRAM_RADIO_POWER_LEVEL"},
                {QUERY_RADIO_POWER_LEVEL, "QUERY_RADIO_POWER_LEVEL"},
                {START_RECORD_RAW_DATA, "START_RECORD_RAW_DATA"},
                {STOP_RECORD_RAW_DATA, "STOP_RECORD_RAW_DATA"},
                {DISABLE_LOW_POWER_TIMER, "DISABLE_LOW_POWER_TIMER"},
                {GET_GSSI_VERSION, "GET_GSSI_VERSION"},
                {REMOTE_CONTROL, "REMOTE_CONTROL"},
                {START_RADIO_SITE_SURVEY, "START_RADIO_SITE_SURVEY"},
                {GET_RADIO_SITE_SURVEY_RESULTS, "GET_RADIO_SITE_SURVEY_RESULTS"},
                {QUERY_RADIO_POWER_LEVEL_NOM, "QUERY_RADIO_POWER_LEVEL_NOM"},
                {GET_REAL_TIME_DATA_STREAM, "GET_REAL_TIME_DATA_STREAM"},
                {START_RTD_STREAMING, "START_RTD_STREAMING"},
                {STOP_RTD_STREAMING, "STOP_RTD_STREAMING"},
                {SEND_REAL_TIME_DATA_STREAM_HUB, "SEND_REAL_TIME_DATA_STREAM_HUB"},
                {CANCEL_FLUSH, "CANCEL_FLUSH"},
                {REMOTE_CONTROL_OVERRIDE, "REMOTE_CONTROL_OVERRIDE"},
                {START_RADIO_SEARCH, "START_RADIO_SEARCH"},
                {GET_SESSION_JOB_ERROR_CODE, "GET_SESSION_JOB_ERROR_CODE"},
                {SET_CONTROL_CLEANUP_PROXY, "SET_CONTROL_CLEANUP_PROXY"},
                {MASTER_CONTROL_VICTORY, "MASTER_CONTROL_VICTORY"},
                {READ_ODOMETER, "READ_ODOMETER"},
                {RESET_ODOMETER, "RESET_ODOMETER"},
                {PROGRAM_BSIM_PERIOD, "PROGRAM_BSIM_PERIOD"},
                {QUERY_BSIM_PERIOD, "QUERY_BSIM_PERIOD"},
                {QUERY_BSIM_PERIOD_NOM, "QUERY_BSIM_PERIOD_NOM"},
                {GET_PACKAGE_INDEX, "GET_PACKAGE_INDEX"},
                {PREPARE_PACKAGE_FILE_BY_ADDR, "PREPARE_PACKAGE_FILE_BY_ADDR"},
                {GET_CPU_CONFIG, "GET_CPU_CONFIG"},
                {CLEAR_RADIO_INDEX, "CLEAR_RADIO_INDEX"},
                {TEST_VOLT_METER, "TEST_VOLT_METER"},
                {GPACK_SEND_MODEM_ATCMD, "GPACK_SEND_MODEM_ATCMD"},
                {GPACK_RECV_MODEM_ATCMD, "GPACK_RECV_MODEM_ATCMD"},
                {SET_DEVICE_MFG_INFO_SAFE, "SET_DEVICE_MFG_INFO_SAFE"},
                {WRITE_PACKAGE_TO_SD_CARD_TEST, "WRITE_PACKAGE_TO_SD_CARD_TEST"},
                {START_PACKAGE_VALIDATION, "START_PACKAGE_VALIDATION"},
                {CANCEL_SD_CARD_OPERATION, "CANCEL_SD_CARD_OPERATION"},
                {XL_SET_SELF_TEST_MODE, "XL_SET_SELF_TEST_MODE"},
                {XL_START_SELF_TEST, "XL_START_SELF_TEST"},
                {XL_GET_SELF_TEST_REPORT, "XL_GET_SELF_TEST_REPORT"},
                {393,"NOT DEFINED"},
                {394,"NOT DEFINED"},
                {QUERY_SV_CHANNEL_RATES_NOM, "QUERY_SV_CHANNEL_RATES_NOM"},
                {396, "UNUSED"},
                {SPECIAL, "SPECIAL"},
                {GET_ANALOG, "GET_ANALOG"},
                {GET_AVG_ANALOG, "GET_AVG_ANALOG"},
                {TEST_SERIAL_SENSOR_INTERFACE, "TEST_SERIAL_SENSOR_INTERFACE"},
                {401,"NOT DEFINED"},
                {402,"NOT DEFINED"},
                {QUERY_SV_CHANNEL_CONFIG_NOM, "QUERY_SV_CHANNEL_CONFIG_NOM"},
                {GET_SCM_STATUS, "GET_SCM_STATUS"},
                {PROGRAM_SV_CURR_METER_CAL, "PROGRAM_SV_CURR_METER_CAL"},
                {QUERY_SV_CURR_METER_CAL, "QUERY_SV_CURR_METER_CAL"},
                {QUERY_SV_CURR_METER_CAL_NOM, "QUERY_SV_CURR_METER_CAL_NOM"},
                {CALIBRATE_CURR_METERS, "CALIBRATE_CURR_METERS"},
                {START_HIGH_SPEED_DATA_ACQ, "START_HIGH_SPEED_DATA_ACQ"},
                {GET_HIGH_SPEED_DATA_DESC, "GET_HIGH_SPEED_DATA_DESC"},
                {PAUSE_SAMPLE_TASK, "PAUSE_SAMPLE_TASK"},
                {412,"NOT DEFINED"},
                {413,"NOT DEFINED"},
                {GET_CHANNEL_DESC_NOM, "GET_CHANNEL_DESC_NOM"},
                {415,"NOT DEFINED"},
                {416,"NOT DEFINED"},
                {GET_SV_SITE_DESC_NOM, "GET_SV_SITE_DESC_NOM"},
                {GET_SVC_APP_CODE_DESCRIPTOR, "GET_SVC_APP_CODE_DESCRIPTOR"},
                {SYM_LEGACY_CMD_START, "SYM_LEGACY_CMD_START"},
                {SYM_EEPROM_READ, "SYM_EEPROM_READ"},
                {SYM_EEPROM_WRITE, "SYM_EEPROM_WRITE"},
                {SYM_CHECK_ID, "SYM_CHECK_ID"},
                {SYM_GET_AMPS, "SYM_GET_AMPS"},
                {SYM_SET_AMPS, "SYM_SET_AMPS"},
                {SYM_CONNECT_MODEM, "SYM_CONNECT_MODEM"},
                {SYM_GET_VOLTAGE, "SYM_GET_VOLTAGE"},
                {SYM_DFLASH_READ, "SYM_DFLASH_READ"},
                {SYM_DFLASH_WRITE, "SYM_DFLASH_WRITE"},
                {SYM_ACKNOWLEDGE_RSP, "SYM_ACKNOWLEDGE_RSP"},
                {SYM_GET_ANALOG, "SYM_GET_ANALOG"},
                {SYM_REBOOT, "SYM_REBOOT"},
                {SYM_GET_GPS, "SYM_GET_GPS"},
                {SYM_SPECIAL, "SYM_SPECIAL"},
                {SYM_GET_MODEM_INFO, "SYM_GET_MODEM_INFO"},
                {SYM_UPDATE_READ, "SYM_UPDATE_READ"},
                {SYM_UPDATE_WRITE, "SYM_UPDATE_WRITE"},
                {SYM_MFGINFO_READ, "SYM_MFGINFO_READ"},
                {SYM_MFGINFO_WRITE, "SYM_MFGINFO_WRITE"},
                {439,"NOT DEFINED"},
                {SYM_GET_RAW_DATA, "SYM_GET_RAW_DATA"},
                {SYM_MODBUS_ENABLE, "SYM_MODBUS_ENABLE"},
                {SYM_MODBUS_DISABLE, "SYM_MODBUS_DISABLE"},
                {SYM_SYM_UPDATE_READ, "SYM_SYM_UPDATE_READ"},
                {SYM_SYM_UPDATE_WRITE, "SYM_SYM_UPDATE_WRITE"},
                {SYM_SYM_BOOT_UPGRADE, "SYM_SYM_BOOT_UPGRADE"},
                {SYM_GET_BAND, "SYM_GET_BAND"},
                {SYM_SET_BAND, "SYM_SET_BAND"},
                {SYM_SET_SERIAL_BAUD, "SYM_SET_SERIAL_BAUD"},
                {449,"NOT DEFINED"},
                {450,"NOT DEFINED"},
                {451,"NOT DEFINED"},
                {452,"NOT DEFINED"},
                {SYM_SYM_BOOT_STATUS, "SYM_SYM_BOOT_STATUS"},
                {SYM_GET_VERSION, "SYM_GET_VERSION"},
                {455,"NOT DEFINED"},
                {RECV_IPACK_REMOTE_CMD, "RECV_IPACK_REMOTE_CMD"},
                {SEND_IPACK_REMOTE_RSP, "SEND_IPACK_REMOTE_RSP"},
                {SEND_IPACK_REMOTE_ERR_RSP, "SEND_IPACK_REMOTE_ERR_RSP"},
                {GET_SV_MEASUREMENTS, "GET_SV_MEASUREMENTS"},
                {PROGRAM_SV_SECURITY, "PROGRAM_SV_SECURITY"},
                {QUERY_SV_SECURITY, "QUERY_SV_SECURITY"},
                {QUERY_SV_SECURITY_NOM, "QUERY_SV_SECURITY_NOM"},
                {SET_IPACK_MODE, "SET_IPACK_MODE"},
                {GET_IPACK_MODE, "GET_IPACK_MODE"},
                {GET_EQUIP_INFO, "GET_EQUIP_INFO"},
                {SET_EQUIP_INFO, "SET_EQUIP_INFO"},
                {PROGRAM_DISPLAY_CONTRAST, "PROGRAM_DISPLAY_CONTRAST"},
                {QUERY_DISPLAY_CONTRAST, "QUERY_DISPLAY_CONTRAST"},
                {QUERY_DISPLAY_CONTRAST_NOM, "QUERY_DISPLAY_CONTRAST_NOM"},
                {GET_TIME_EXTERNAL, "GET_TIME_EXTERNAL"},
                {471,"NOT DEFINED"},
                {GET_ETHERNET_INFO_NOM, "GET_ETHERNET_INFO_NOM"},
                {473,"NOT DEFINED"},
                {474,"NOT DEFINED"},
                {476,"NOT DEFINED"},
                {GET_SNTP_INFO, "GET_SNTP_INFO"},
                {GET_SNTP_INFO_NOM, "GET_SNTP_INFO_NOM"},
                {SET_SNTP_INFO, "SET_SNTP_INFO"},
                {480,"NOT DEFINED"},
                {481,"NOT DEFINED"},
                {482,"NOT DEFINED"},
                {483,"NOT DEFINED"},
                {GET_RCP_DESC_NOM, "GET_RCP_DESC_NOM"},
                {485,"NOT DEFINED"},
                {486,"NOT DEFINED"},
                {GET_SMTP_DESC_NOM, "GET_SMTP_DESC_NOM"},
                {488,"NOT DEFINED"},
                {GET_FTP_DESC, "GET_FTP_DESC"},
                {GET_FTP_DESC_NOM, "GET_FTP_DESC_NOM"},
                {SET_FTP_DESC, "SET_FTP_DESC"},
                {GET_TCP_INFO, "GET_TCP_INFO"},
                {GET_TCP_CLIENT_LIST, "GET_TCP_CLIENT_LIST"},
                {GET_COM_STATS, "GET_COM_STATS"},
                {495,"NOT DEFINED"},
                {496,"NOT DEFINED"},
                {497,"NOT DEFINED"},
                {498,"NOT DEFINED"},
                {PROGRAM_SV_PIN, "PROGRAM_SV_PIN"},
                {PROGRAM_SV_ENCRYPTION_KEY, "PROGRAM_SV_ENCRYPTION_KEY"},
                {GET_SNTP_TIME, "GET_SNTP_TIME"},
                {WRITE_FILE_TRANSFER_BUFFER, "WRITE_FILE_TRANSFER_BUFFER"},
                {READ_FILE_TRANSFER_BUFFER, "READ_FILE_TRANSFER_BUFFER"},
                {PROGRAM_SV_TIME_SYNC, "PROGRAM_SV_TIME_SYNC"},
                {QUERY_SV_TIME_SYNC, "QUERY_SV_TIME_SYNC"},
                {QUERY_SV_TIME_SYNC_NOM, "QUERY_SV_TIME_SYNC_NOM"},
                {507,"NOT DEFINED"},
                {GET_TIME_DESC_NOM, "GET_TIME_DESC_NOM"},
                {509,"NOT DEFINED"},
                {TEST_IPACK, "TEST_IPACK"},
                {511,"NOT DEFINED"},
                {SET_USER_MESSAGE, "SET_USER_MESSAGE"},
                {GET_CONSTANTS, "GET_CONSTANTS"},
                {GET_SESSION_TRIGGER_TIME, "GET_SESSION_TRIGGER_TIME"},
                {515,"NOT DEFINED"},
                {RENEW_PACKAGE_FILE_LOCK, "RENEW_PACKAGE_FILE_LOCK"},
                {RELEASE_PACKAGE_FILE_LOCK, "RELEASE_PACKAGE_FILE_LOCK"},
                {518,"NOT DEFINED"},
                {519,"NOT DEFINED"},
                {GET_MODBUS_INFO_NOM, "GET_MODBUS_INFO_NOM"},
                {SET_BGAN_ENABLE, "SET_BGAN_ENABLE"},
                {GET_BGAN_ENABLE, "GET_BGAN_ENABLE"},
                {GET_ETHERNET_STATE, "GET_ETHERNET_STATE"},
                {SET_IPACK_CONFIG_PARAM, "SET_IPACK_CONFIG_PARAM"},
                {GET_IPACK_CONFIG_PARAM,"GET_IPACK_CONFIG_PARAM"},
                {TEST_MODULE,"TEST_MODULE"},
                {TEST_GPS_PARSE,"TEST_GPS_PARSE"},
                {NUM_GSSI_COMMANDS,"NUM_GSSI_COMMANDS"},
                {MAX_CMD,"MAX_CMD"}
            };
        }
        #endregion

        /// <summary>
        /// Tries three cases in order: the code as a table key, then the code shifted by 32768 and
        /// wrapped to ushort as a key with " Resp" appended, then "Command_" followed by the
        /// decimal number. For example, 58 gives "PING", and 32826 gives "PING Resp" because 32826
        /// - 32768 = 58. The code 600 gives "Command_600" because neither 600 nor its wrapped
        /// partner 33368 is a key. Every value the initializer stores is a string literal.
        /// </summary>
        public static string GetName(ushort code)
        {
            // First lookup: a code that is itself a key returns its stored text unchanged. Because
            // all keys are below 32768, only codes in that lower range can match here.
            if (_messageMapping.ContainsKey(code))
                return _messageMapping[code];
            // The expression code - MAX_CMD - 1 is computed in int and then cut to 16 bits, which
            // flips the top bit. The code 32771 becomes 3, while a small code such as 600 becomes
            // -32168 and wraps to 33368, which no key equals. This depends on the conversion being
            // unchecked, which is the C# default. With overflow checking turned on for the build,
            // a code below 32768 that is missing from the table would throw OverflowException
            // here.
            return _messageMapping.ContainsKey((ushort) (code - MAX_CMD - 1)) ? _messageMapping[(ushort) (code - MAX_CMD - 1)] + " Resp" : "Command_" + code;
        }
        
        /// <summary>
        /// Casts a LegacyCommand value to its number and passes that to ConvertToFlitCommand,
        /// moving it into the shifted range. An enum value of 5, for instance, becomes 32773, which
        /// GetName prints as "READ_RAM_WIDE Resp".
        /// </summary>
        internal static ushort ConvertLegacyToFlitCommand(LegacyCommand e)
        {
            return ConvertToFlitCommand((ushort) e);
        }
        
        #region helper methods

        /// <summary>
        /// Adds 32768 to a code and wraps the sum to 16 bits. For 0 to 32767 the result is code +
        /// 32768, so 3 becomes 32771. For 32768 to 65535 the sum passes 65535 and wraps to code -
        /// 32768, so 32771 becomes 3. The method therefore toggles the top bit, and applying it
        /// twice returns the original code.
        /// </summary>
        public static ushort ConvertToFlitCommand(ushort command)
        {
            // The sum is an int and cannot overflow itself; the ushort cast does the wrapping. As
            // a non-constant conversion, that cast is unchecked unless the build enables overflow
            // checking, in which case inputs of 32768 or more would throw.
            return (ushort) (command + (MAX_CMD + 1));
        }
        
        /// <summary>
        /// Subtracts 32768 and wraps to 16 bits, taking 32768 to 65535 back to 0 to 32767: 32771
        /// becomes 3 and 65535 becomes 32767. An input below 32768 goes negative and wraps upward
        /// instead, so 3 becomes 32771. The method does not check which range its input came from.
        /// </summary>
        public static ushort ConvertFromFlitCommand(ushort command)
        {
            // Uses the same wrapping cast as ConvertToFlitCommand. Subtracting 32768 and adding
            // 32768 agree modulo 65536, so for every input this body gives the same value as
            // ConvertToFlitCommand.
            return (ushort) (command - (MAX_CMD + 1));
        }

        #endregion

    }
}
