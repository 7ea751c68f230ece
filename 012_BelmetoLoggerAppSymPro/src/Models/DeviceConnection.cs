/*
 * Links one site's connection details to the communication object that talks to that site, and
 * logs how that object's command retries turn out. The constructor copies the device name,
 * connection id and device handle from SiteInfo, reads the protocol from the communication object,
 * and subscribes to its retry-failed and retry-succeeded events. Replacing SiteInfo or Protocol
 * later through their setters does not change the copied name, id or handle.
 */
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <summary>
    /// Encapsulates all the information required to determine the current connection 
    /// of Symphonie Data Collection System.
    /// </summary>
    public class DeviceConnection
    {
        private readonly string _deviceName;
        private readonly uint _connectionId;
        private readonly uint _deviceHandle;
        /// <summary>
        /// Created in MessageLogMode.Off and never replaced, so both retry handlers always write to
        /// a logger in that mode.
        /// </summary>
        private readonly IMessageLogger _messageLogger = new MessageLogger(MessageLogMode.Off);
        private readonly IGppiSV _gppisv;
        private Belmeto.SymProCommon.Enums.ConnectionProtocol _protocol;
        private SiteInfo _siteInfo;

        /// <summary>
        /// Leaves every field at its default, including a null communication object, and subscribes
        /// to no events.
        /// </summary>
        internal DeviceConnection() { }

        /// <summary>
        /// Creates a DeviceConnection object based on the provided SiteInfo object
        /// </summary>
        /// <param name="siteInfo"></param>
        internal DeviceConnection(SiteInfo siteInfo)
            : this(siteInfo, new GPPISV(siteInfo.SymCom))
        {
        }

        internal DeviceConnection(SiteInfo siteInfo, IGppiSV gppisv)
        {
            SiteInfo = siteInfo;
            _gppisv = gppisv;
            // Protocol starts as the communication object's connection type but can be changed
            // through its setter later.
            Protocol = _gppisv.ConnectionType;
            _deviceName = siteInfo.SymCom.DeviceName;
            _connectionId = siteInfo.Info.ConnectionId;
            _deviceHandle = siteInfo.Info.DeviceHandle;
            // From here on the communication object holds references to this instance through
            // these two handlers.
            _gppisv.CommandRetryFailed += OnCommandRetryFailed;
            _gppisv.CommandRetrySucceeded += OnCommandRetrySucceded;
        }

        /// <summary>
        /// Virtual, so a derived class can return values other than those copied in the
        /// constructor; the same holds for the id and handle below.
        /// </summary>
        internal virtual string _DeviceName
        {
            get { return _deviceName; }
        }

        internal virtual uint _ConnectionId
        {
            get { return _connectionId; }
        }

        internal virtual uint _DeviceHandle
        {
            get { return _deviceHandle; }
        }

        internal IGppiSV _GppiSV
        {
            get { return _gppisv; }
        }

        /// <summary>
        /// Represents the communication protocol to use for this connection.
        /// </summary>
        public Belmeto.SymProCommon.Enums.ConnectionProtocol Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        /// <summary>
        /// Represents the SiteInfo object that represents the information about this connection.
        /// </summary>
        public SiteInfo SiteInfo
        {
            get { return _siteInfo; }
            set { _siteInfo = value; }
        }
        private void OnCommandRetryFailed(object sender, CommandRetryEventArgs retryFailedEventArgs)
        {
            // Formats the failed command and route flag into a localized message. The succeeded
            // handler below also adds the number of attempts.
            var message = string.Format(Localization.SymphoniePro_DeviceConnection_CommandRetryFailed, retryFailedEventArgs.FlitCommand, retryFailedEventArgs.RouteFlag);
            _messageLogger.LogInfoMessage(message);
        }

        private void OnCommandRetrySucceded(object sender, CommandRetryEventArgs retrySucceededEventArgs)
        {
            var message = string.Format(Localization.SymphoniePro_DeviceConnection_CommandRetrySucceeded, retrySucceededEventArgs.FlitCommand, retrySucceededEventArgs.RouteFlag, retrySucceededEventArgs.NumberOfAttempts);
            _messageLogger.LogInfoMessage(message);
        }

    }
}
