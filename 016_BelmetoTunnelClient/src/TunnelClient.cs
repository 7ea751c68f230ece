using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Belmeto.Common;
using Belmeto.Common.Network;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Tunnel;

namespace Belmeto.Tunnel.Client
{
    /// <summary>
    /// Reaches loggers through a tunnel server over TCP. Each ClientRequest and TunnelResponse
    /// travels with a two-byte length ahead of it, as ExtensionMethods.SendBytesIncludeLength
    /// writes it. Login takes two steps: AuthOne fetches a challenge, AuthTwo answers it keyed with
    /// the tunnel token, and the server replies with an AuthAcknowledgment.
    /// </summary>
    public class TunnelClient : ITunnelClient
    {
        private readonly string _tunnelToken;
        private readonly object _sendLock = new object();
        private readonly Dictionary<Guid, TaskCompletionSource<TunnelResponse>> _pendingCommands = new Dictionary<Guid, TaskCompletionSource<TunnelResponse>>();
        private readonly Dictionary<Guid, (string DeviceName, TaskCompletionSource<bool> Granted)> _pendingUseRequests = new Dictionary<Guid, (string, TaskCompletionSource<bool>)>();
        private ITcpClientAdapter _tcpClient;
        private Stream _stream;
        private List<LoggerInfo> _connectedLoggers = new List<LoggerInfo>();

        public TunnelClient(string serverAddress, int serverPort, string tunnelToken)
        {
            ServerAddress = serverAddress;
            ServerPort = serverPort;
            _tunnelToken = tunnelToken;
            CommandTimeout = 10000;
        }

        #region Properties

        public string ServerAddress { get; set; }

        public int ServerPort { get; set; }

        public bool IsAuthenticated { get; set; }

        public bool ProcessingCommand { get; set; }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public int CommandTimeout { get; set; }

        public List<LoggerInfo> ConnectedLoggers
        {
            get { return _connectedLoggers; }
        }

        #endregion

        #region Methods

        public void Connect(int timeoutSeconds)
        {
            try
            {
                _tcpClient = new TcpClientAdapter();
                _tcpClient.Connect(ServerAddress, ServerPort);
                _tcpClient.ReceiveTimeout = timeoutSeconds * 1000;
                _stream = _tcpClient.GetStream();

                ProcessTunnelCommand(new ClientRequest { RequestType = ClientRequestType.AuthOne });
                var challenge = ReadResponse(_stream);
                using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_tunnelToken ?? string.Empty)))
                {
                    ProcessTunnelCommand(new ClientRequest { RequestType = ClientRequestType.AuthTwo, RequestPayload = hmac.ComputeHash(challenge.ResponseBytes) });
                }
                var answer = ReadResponse(_stream);
                var acknowledgment = answer.ResponseType == TunnelResponseType.AuthAcknowledgment
                    ? AuthAcknowledgment.Deserialize(answer.ResponseBytes)
                    : new AuthAcknowledgment();
                if (!acknowledgment.Successful)
                {
                    CloseConnection();
                    RaiseConnectionState(ConnectionState.Disconnected, answer.ErrorMessage);
                    return;
                }

                IsAuthenticated = true;
                _connectedLoggers = acknowledgment.ConnectedLoggers ?? new List<LoggerInfo>();
                _tcpClient.ReceiveTimeout = 0;
                new Thread(ReadResponses) { IsBackground = true, Name = "TunnelClient" }.Start();
                RaiseConnectionState(ConnectionState.Connected, string.Empty);
                LoggerListAvailable?.Invoke(this, _connectedLoggers);
                ProcessTunnelCommand(new ClientRequest { RequestType = ClientRequestType.GetTunnelInfo });
            }
            catch (Exception ex)
            {
                CloseConnection();
                DebugMessageAvailable?.Invoke(this, new LoggingEventArgs(ex.Message, ex));
                RaiseConnectionState(ConnectionState.Disconnected, ex.Message);
            }
        }

        public void Disconnect(string disconnectMessage = "")
        {
            if (_stream == null)
            {
                return;
            }
            try
            {
                ProcessTunnelCommand(new ClientRequest { RequestType = ClientRequestType.Disconnect, RequestPayload = Encoding.UTF8.GetBytes(disconnectMessage ?? string.Empty) });
            }
            catch (IOException)
            {
            }
            CloseConnection();
            RaiseConnectionState(ConnectionState.Disconnected, disconnectMessage);
        }

        public Task RequestUseAsync(string loggerDeviceName)
        {
            return Task.Run(() => SendUseRequest(loggerDeviceName));
        }

        public async Task<bool> RequestUseWaitForResponseAsync(string loggerDeviceName)
        {
            var granted = SendUseRequest(loggerDeviceName);
            var finished = await Task.WhenAny(granted, Task.Delay(CommandTimeout));
            return finished == granted && granted.Result;
        }

        public void ReleaseUse(string loggerDeviceName)
        {
            ProcessTunnelCommand(new ClientRequest { RequestType = ClientRequestType.ReleaseLoggerUse, RequestPayload = Encoding.UTF8.GetBytes(loggerDeviceName) });
        }

        public void DisconnectLogger(string deviceName)
        {
            ReleaseUse(deviceName);
        }

        /// <summary>
        /// The wire payload is always ExecuteRequest.PayloadSize bytes, so the payload goes in
        /// zero-padded. A command that gets no answer within CommandTimeout returns a
        /// SendCommandError response with no bytes.
        /// </summary>
        public TunnelResponse ProcessMetlinkCommand(string deviceName, ushort commandId, uint routeFlag, byte[] payload)
        {
            var executeRequest = new ExecuteRequest { DeviceName = deviceName, Command = commandId, RouteFlag = routeFlag, IsClientRequest = true };
            if (payload != null)
            {
                Array.Copy(payload, executeRequest.Payload, payload.Length);
            }
            var request = new ClientRequest { RequestType = ClientRequestType.ExecuteMetlinkCommand, LoggerExecuteRequest = executeRequest };
            var pending = new TaskCompletionSource<TunnelResponse>();
            lock (_pendingCommands)
            {
                _pendingCommands[request.CorrelationId] = pending;
            }
            ProcessingCommand = true;
            try
            {
                ProcessTunnelCommand(request);
                if (pending.Task.Wait(CommandTimeout))
                {
                    return pending.Task.Result;
                }
                return new TunnelResponse { ResponseType = TunnelResponseType.ExecuteMetlinkCommand, Error = ResponseError.SendCommandError, CorrelationId = request.CorrelationId };
            }
            finally
            {
                lock (_pendingCommands)
                {
                    _pendingCommands.Remove(request.CorrelationId);
                }
                ProcessingCommand = false;
            }
        }

        public void ProcessTunnelCommand(ClientRequest request)
        {
            var stream = _stream ?? throw new IOException("Tunnel is not connected");
            var bytes = request.Serialize(SymProConstants.API_VERSION);
            var frame = new byte[bytes.Length + 2];
            BitConverter.GetBytes((ushort)bytes.Length).CopyTo(frame, 0);
            bytes.CopyTo(frame, 2);
            lock (_sendLock)
            {
                stream.Write(frame, 0, frame.Length);
            }
        }

        private Task<bool> SendUseRequest(string loggerDeviceName)
        {
            var request = new ClientRequest { RequestType = ClientRequestType.RequestLoggerUse, RequestPayload = Encoding.UTF8.GetBytes(loggerDeviceName) };
            var granted = new TaskCompletionSource<bool>();
            lock (_pendingUseRequests)
            {
                _pendingUseRequests[request.CorrelationId] = (loggerDeviceName, granted);
            }
            ProcessTunnelCommand(request);
            return granted.Task;
        }

        private static TunnelResponse ReadResponse(Stream stream)
        {
            var length = new byte[2];
            stream.ReadExactly(length);
            var bytes = new byte[BitConverter.ToUInt16(length, 0)];
            stream.ReadExactly(bytes);
            return TunnelResponse.Deserialize(bytes);
        }

        private void ReadResponses()
        {
            var stream = _stream;
            try
            {
                while (true)
                {
                    HandleResponse(ReadResponse(stream));
                }
            }
            catch (Exception ex)
            {
                // A Disconnect of our own has already closed and reported the connection.
                if (stream == _stream)
                {
                    CloseConnection();
                    DebugMessageAvailable?.Invoke(this, new LoggingEventArgs(ex.Message, ex));
                    RaiseConnectionState(ConnectionState.Disconnected, ex.Message);
                }
            }
        }

        private void HandleResponse(TunnelResponse response)
        {
            TaskCompletionSource<TunnelResponse> pendingCommand;
            lock (_pendingCommands)
            {
                _pendingCommands.TryGetValue(response.CorrelationId, out pendingCommand);
            }
            if (pendingCommand != null)
            {
                pendingCommand.TrySetResult(response);
                return;
            }

            (string DeviceName, TaskCompletionSource<bool> Granted) useRequest;
            lock (_pendingUseRequests)
            {
                if (_pendingUseRequests.TryGetValue(response.CorrelationId, out useRequest))
                {
                    _pendingUseRequests.Remove(response.CorrelationId);
                }
            }

            switch (response.ResponseType)
            {
                case TunnelResponseType.ConnectedLoggers:
                    _connectedLoggers = LoggerInfoList.Deserialize(response.ResponseBytes).LoggerInfos ?? new List<LoggerInfo>();
                    LoggerListAvailable?.Invoke(this, _connectedLoggers);
                    break;
                case TunnelResponseType.TunnelInfo:
                    TunnelVersionAvailable?.Invoke(this, TunnelInfo.Deserialize(response.ResponseBytes).TunnelVersion);
                    break;
                case TunnelResponseType.LoggerConnected:
                    LoggerConnected?.Invoke(this, new LoggerConnectionEventArgs { Logger = UpdateLogger(response, false) });
                    break;
                case TunnelResponseType.LoggerDisconnected:
                    LoggerDisconnected?.Invoke(this, new LoggerConnectionEventArgs { Logger = UpdateLogger(response, true) });
                    break;
                case TunnelResponseType.LoggerConnectionAvailable:
                    LoggerConnectionAvailable?.Invoke(this, new LoggerConnectionEventArgs { Logger = UpdateLogger(response, false) });
                    break;
                case TunnelResponseType.LoggerConnectionActive:
                    LoggerConnectionActive?.Invoke(this, new LoggerConnectionEventArgs { Logger = UpdateLogger(response, false) });
                    useRequest.Granted?.TrySetResult(true);
                    break;
                case TunnelResponseType.LoggerConnectionInUse:
                    LoggerConnectionInUse?.Invoke(this, new LoggerConnectionEventArgs { Logger = UpdateLogger(response, false) });
                    useRequest.Granted?.TrySetResult(false);
                    break;
                default:
                    if (useRequest.Granted != null)
                    {
                        RequestInUseError?.Invoke(this, new RequestInUseErrorEventArgs { DeviceName = useRequest.DeviceName, Message = response.ErrorMessage });
                        useRequest.Granted.TrySetResult(false);
                    }
                    else
                    {
                        ErrorMessageAvailable?.Invoke(this, response.ErrorMessage);
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts the logger carried by the response into ConnectedLoggers in place of the entry of
        /// the same device name, or only takes that entry out when the logger has gone.
        /// </summary>
        private LoggerInfo UpdateLogger(TunnelResponse response, bool remove)
        {
            var logger = LoggerInfo.Deserialize(response.ResponseBytes, SymProConstants.API_VERSION);
            var index = _connectedLoggers.FindIndex(l => l.DeviceName == logger.DeviceName);
            if (index >= 0)
            {
                _connectedLoggers.RemoveAt(index);
            }
            if (!remove)
            {
                _connectedLoggers.Insert(index >= 0 ? index : _connectedLoggers.Count, logger);
            }
            return logger;
        }

        private void CloseConnection()
        {
            IsAuthenticated = false;
            _stream = null;
            _tcpClient?.Close();
            _tcpClient = null;
        }

        private void RaiseConnectionState(ConnectionState state, string message)
        {
            TunnelConnectionStateChanged?.Invoke(this, new TunnelConnectionEventArgs { State = state, Message = message });
        }

        #endregion

        #region Events

        public event EventHandler<TunnelConnectionEventArgs> TunnelConnectionStateChanged;
        public event EventHandler<List<ConnectionInfo>> ConnectionHistoryAvailable;
        public event EventHandler<string> ErrorMessageAvailable;
        public event EventHandler<List<LoggerInfo>> LoggerListAvailable;
        public event EventHandler<string> LogMessageAvailable;
        public event EventHandler<LoggingEventArgs> DebugMessageAvailable;
        public event EventHandler<string> TunnelVersionAvailable;
        public event EventHandler<LoggerConnectionEventArgs> LoggerConnected;
        public event EventHandler<LoggerConnectionEventArgs> LoggerDisconnected;
        public event EventHandler<LoggerConnectionEventArgs> LoggerConnectionInUse;
        public event EventHandler<LoggerConnectionEventArgs> LoggerConnectionAvailable;
        public event EventHandler<LoggerConnectionEventArgs> LoggerConnectionActive;
        public event EventHandler<RequestInUseErrorEventArgs> RequestInUseError;

        #endregion
    }
}
