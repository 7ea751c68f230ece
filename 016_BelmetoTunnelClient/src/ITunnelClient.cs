using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belmeto.Common;
using Belmeto.SymProCommon.Tunnel;

namespace Belmeto.Tunnel.Client
{
    public interface ITunnelClient
    {
        #region Properties

        string ServerAddress { get; set; }

        int ServerPort { get; set; }

        bool IsAuthenticated { get; set; }

        /// <summary>
        /// Indicates whether a command is in progress, so callers can avoid overlapping requests.
        /// </summary>
        bool ProcessingCommand { get; set; }

        /// <summary>
        /// Bounds how long a passed-through command may wait for its response.
        /// </summary>
        int CommandTimeout { get; set; }

        /// <summary>
        /// Loggers currently connected to this client; the list is exposed directly rather than
        /// copied.
        /// </summary>
        List<LoggerInfo> ConnectedLoggers { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Only sends the request; the outcome arrives later through LoggerConnectionActive,
        /// LoggerConnectionInUse or RequestInUseError.
        /// </summary>
        Task RequestUseAsync(string loggerDeviceName);

        /// <summary>
        /// Unlike RequestUseAsync, this awaits the server's answer and reports whether the logger
        /// was granted.
        /// </summary>
        Task<bool> RequestUseWaitForResponseAsync(string loggerDeviceName);

        /// <summary>
        /// Gives up a claimed logger so other clients can request it.
        /// </summary>
        void ReleaseUse(string loggerDeviceName);

        /// <summary>
        /// Timeout is in seconds, unlike other timing values, which carry no unit in their names.
        /// </summary>
        void Connect(int timeoutSeconds);

        /// <summary>
        /// The message is optional and defaults to an empty string.
        /// </summary>
        void Disconnect(string disconnectMessage = "");

        void DisconnectLogger(string deviceName);

        /// <summary>
        /// Passes a device command for the named logger through the tunnel and returns the response
        /// synchronously.
        /// </summary>
        TunnelResponse ProcessMetlinkCommand(string deviceName, ushort commandId, uint routeFlag, byte[] payload);

        void ProcessTunnelCommand(ClientRequest request);

        #endregion

        #region Events

        // The TunnelConnectionStateChanged event is fired when the connection state
        //  of the client has changed (e.g. Connected, Disconnected, etc.)
        event EventHandler<TunnelConnectionEventArgs> TunnelConnectionStateChanged;

        // The ConnectionHistoryAvailable event is fired when the client receives connection
        //  history information when connecting to the server.
        event EventHandler<List<ConnectionInfo>> ConnectionHistoryAvailable;

        // The ErrorMessageAvailable event is fired when there is an error message available
        event EventHandler<string> ErrorMessageAvailable;

        // The LoggerListAvailable event is fired when the client recieves the list
        //  of all locaal dataloggers (e.g. LWtap)
        event EventHandler<List<LoggerInfo>> LoggerListAvailable;

        // The LogMessageAvailable event is fired when there is a log event from the client.
        event EventHandler<string> LogMessageAvailable;

        // The DebugMessageAvailable event is fired when there is a debug event from the client.
        event EventHandler<LoggingEventArgs> DebugMessageAvailable;

        // The TunnelVersionAvailable event is fired when the client receives the version
        //  of the tunneling protocol.
        event EventHandler<string> TunnelVersionAvailable;

        // The LoggerConnected event is fired when the client receives a connection from a
        //  logger.   It's a result of the client requesting it by DeviceName
        event EventHandler<LoggerConnectionEventArgs> LoggerConnected;

        // The LoggerDisconnected event is fired when the client receives a disconnection from a
        //  logger.   It's a result of the client requesting it by DeviceName
        event EventHandler<LoggerConnectionEventArgs> LoggerDisconnected;

        // The LoggerConnectionInUse event is fired when a request to use a logger is denied because the
        //  logger is already in use
        event EventHandler<LoggerConnectionEventArgs> LoggerConnectionInUse;

        // The LoggerConnectionAvailable event is fired when the logger is available for use
        event EventHandler<LoggerConnectionEventArgs> LoggerConnectionAvailable;

        // The LoggerConnectionActive event is fired when the logger is active for use
        event EventHandler<LoggerConnectionEventArgs> LoggerConnectionActive;

        // The RequestInUseError event is fired if a request to the client to use a logger fails.
        event EventHandler<RequestInUseErrorEventArgs> RequestInUseError;
        #endregion
    }
}
