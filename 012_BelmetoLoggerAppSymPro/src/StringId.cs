namespace Belmeto.LoggerApp.SymPro
{
    /// <summary>
    /// Keys of the firmware update texts that App.GetUIString looks up.
    /// </summary>
    public static class StringId
    {
        public const string SP_FIRMWARE_UPGRADE = "SP_FIRMWARE_UPGRADE";
        public const string SP_FWUPD_FILENOTFOUND_FORMAT = "SP_FWUPD_FILENOTFOUND_FORMAT";
        public const string SP_FWUPD_INVALIDFIRMWARE_FORMAT = "SP_FWUPD_INVALIDFIRMWARE_FORMAT";
        public const string SP_FW_ALREADY_INSTALLED = "SP_FW_ALREADY_INSTALLED";
        public const string SP_FW_LOAD_CONTINUE = "SP_FW_LOAD_CONTINUE";
        public const string SP_FW_LOAD_RESUME_FORMAT = "SP_FW_LOAD_RESUME_FORMAT";
        public const string SP_FW_LOAD_START = "SP_FW_LOAD_START";
        public const string SP_FW_REBOOT_FORMAT = "SP_FW_REBOOT_FORMAT";
        public const string SP_FW_UPGRADE_FAILED_FORMAT = "SP_FW_UPGRADE_FAILED_FORMAT";
        public const string SP_FW_UPGRADE_FORMAT = "SP_FW_UPGRADE_FORMAT";
        public const string SP_FW_UPGRADE_IPACK_FORMAT = "SP_FW_UPGRADE_IPACK_FORMAT";
        public const string SP_FW_UPGRADE_START = "SP_FW_UPGRADE_START";
        public const string SP_INVALID_FILE_FORMAT = "SP_INVALID_FILE_FORMAT";
        public const string SP_IPACK_DISCONNECTING = "SP_IPACK_DISCONNECTING";
        public const string SP_IPACK_INITIALIZING = "SP_IPACK_INITIALIZING";
        public const string SP_IPACK_REBOOTING = "SP_IPACK_REBOOTING";
        public const string SP_IPACK_RECONNECTING = "SP_IPACK_RECONNECTING";
        public const string SP_IPACK_TIMEOUT_LOGGER = "SP_IPACK_TIMEOUT_LOGGER";
        public const string SP_IPACK_UPGRADE = "SP_IPACK_UPGRADE";
        public const string SP_IPACK_UPGRADING = "SP_IPACK_UPGRADING";
        public const string SP_REWRITE_FW_MESSAGE = "SP_REWRITE_FW_MESSAGE";
        public const string SP_SEND_FW_MSG = "SP_SEND_FW_MSG";
        public const string SP_STRING_ID = "SP_STRING_ID";
    }
}
