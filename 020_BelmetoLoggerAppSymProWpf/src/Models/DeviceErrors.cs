using Belmeto.Logger.Communication.SymphoniePro.Constants;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Statuses of the device library (SymComException.Error) that the iPack page tells apart.
    /// </summary>
    public enum SymComError : uint
    {
        /// <summary>No reply in time.</summary>
        TIME_OUT = ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR,
        RCV_TIME_OUT = ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR,
        TIME_OUT_EX = ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR,
        /// <summary>The iPack did not acknowledge (it is off).</summary>
        NO_ACK = ErrorCodes.SVCMDPR_IPACK_OFF_ERR,
        PORT_READ_TIMEOUT = ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR,
        /// <summary>The iPack is powered off.</summary>
        ERROR_RCV_POWERED_OFF_CUSTOM_MFG = 10045
    }

    /// <summary>
    /// Logger statuses (ErrorCodes) that the iPack page reports as firmware mismatches.
    /// </summary>
    public enum ErrorStatus : ushort
    {
        /// <summary>The iPack's firmware file format is newer than the logger reads.</summary>
        IPackFirmwareNewer = ErrorCodes.SRVIPACK_FILE_FORMAT_NOT_SUPPORTED_ERR,
        /// <summary>The device's firmware does not support the request.</summary>
        DeviceFwNotSupported = ErrorCodes.SRVINET_NOT_SUPPORTED_ERR
    }

    /// <summary>
    /// The error code of a GPS position (RealTimeGpsData.UtilityErrorCode); 0 is a good fix.
    /// </summary>
    public enum UtilityError : ushort
    {
        GPS_SIGNAL_LOST = 1
    }
}
