using System;

namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// Members have implicit values from 0, with None as 0, so a default value means no error.
    /// </summary>
    [Serializable]
    public enum ResponseError
    {
        /// <summary>
        /// There's no error
        /// </summary>
        None,

        /// <summary>
        /// Valid serial number format, but probidly a digit is off
        /// </summary>
        DeviceNotFound,

        /// <summary>
        /// App Req/Resp could not complete
        /// </summary>
        SendCommandError,

        /// <summary>
        /// TYPICALLY only hit by coding error
        /// </summary>
        UnknownTunnelCommand,

        /// <summary>
        /// The device being requested is w/in metlinx already in use by another client
        /// </summary>
        DeviceInUse,

        /// <summary>
        /// This error states that our response was found, but it was unexpected
        /// and contains NO data payload. The returned Result should have a `Message`
        /// field that explains the error that was received and the NextAction should
        /// be set to `ReloadClient`
        /// </summary>
        InvalidResponseReceived,

        /// <summary>
        /// The connected logger is already in use
        /// </summary>
        LoggerInUse,

        /// <summary>
        /// The logger answered the passed-through command with an error status
        /// </summary>
        MetlinkError
    }
}
