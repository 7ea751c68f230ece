namespace Belmeto.Logger.Communication.SymphoniePro.Constants
{
    public static partial class FlitCommands
    {
        /// <summary>
        /// Command codes of the payload-carrying messages (the request classes name them). Get
        /// and set of one setting sit next to each other; the numbers are the ones the code sends.
        /// </summary>
        public enum LegacyCommand : ushort
        {
            LoggerReset = 172,
            LOGGER_STATUS_REQUEST = 183,
            SiteInfo = 134,
            HARDWARE_TARGET = 158,
            IPackConfig = 157,
            LoggerInfo = 332,
            LoggerStatus = 333,
            ChannelData = 352,
            SP_START2_CONFIG = 393,
            ChannelRates = 394,
            ChannelConfig = 402,
            ChannelDescriptors = 412,
            DEVICE_INFO = 416,
            IPackStatus = 434,
            IPackInfo = 449,
            IPackClock = 450,
            MOBILE_ACCESS = 451,
            ModemStatus = 452,
            Label = 471,
            LABELS = 473,
            PPP_SETTINGS = 476,
            LoggerConfig = 480,
            RCP_SOURCE = 485,
            SITE_INFO = 488,
            LOGGER_COMMAND_REQUEST = 496,
            DeviceRecord = 497,
            DEVICE_STATE = 509,
            IPACK_SETTINGS = 518,
            IPackAlarm = 523,
            Channels = 529,
            SerialChannelRates = 534,
            SP_PSD_PART_DATA = 535,
            GET_CHANNEL_TABLE = 537,
            SET_CHANNEL_TABLE = 539,
            CalculatedChannelRates = 543,
            SP_LOW_GAIN_OFFSETS = 544,
            PowerStatus = 545
        }
    }
}
