// Stand-in for the tunnel server that 016's TunnelClient reaches: a TCP server on 127.0.0.1.
// Each ClientRequest and TunnelResponse (015 wire classes) travels with a two-byte
// little-endian length ahead of it (the layout of 003's SendBytesIncludeLength). A client logs in
// with AuthOne (gets a random challenge) and AuthTwo (HMAC-SHA256 of the challenge keyed with the
// tunnel token from the settings); a wrong answer gets an unsuccessful AuthAcknowledgment and the
// connection is closed. The logger stand-in behind it is listed as the one connected logger; one
// client at a time may use it, and its GPPI frames are passed to the logger and back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Tunnel;

namespace Belmeto.Stubs.TunnelServer
{
    public sealed class TunnelServer : IDisposable
    {
        private readonly TunnelServerSettings _settings;
        private readonly List<Session> _sessions = new List<Session>();
        private readonly object _lock = new object();
        private TcpListener _listener;
        private LoggerLink _logger;
        private LoggerInfo _loggerInfo;
        private Session _loggerUser;
        private volatile bool _running;

        public TunnelServer(TunnelServerSettings settings)
        {
            _settings = settings;
        }

        public int Port { get; private set; }

        /// <summary>
        /// Opens the logger at the logger stand-in, reads its equipment record, then listens on
        /// 127.0.0.1; port 0 takes a free one (see Port).
        /// </summary>
        public void Start(int port)
        {
            _logger = new LoggerLink(_settings.LoggerPort, _settings.LoggerDeviceName);
            _loggerInfo = _logger.ReadLoggerInfo(_settings.LoggerDeviceName);
            _loggerInfo.EquipmentInformationRequestCount = 1;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "TunnelServer" }.Start();
        }

        public void Stop()
        {
            _running = false;
            try
            {
                _listener?.Stop();
            }
            catch (SocketException)
            {
            }

            lock (_lock)
            {
                foreach (var session in _sessions)
                    session.Client.Close();
                _sessions.Clear();
            }

            _logger?.Dispose();
        }

        public void Dispose()
        {
            Stop();
        }

        private void AcceptLoop()
        {
            while (_running)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                var session = new Session { Client = client, Stream = client.GetStream(), Name = client.Client.RemoteEndPoint.ToString() };
                lock (_lock)
                    _sessions.Add(session);
                new Thread(() => Serve(session)) { IsBackground = true, Name = "TunnelServer client" }.Start();
            }
        }

        private void Serve(Session session)
        {
            try
            {
                while (_running)
                {
                    var head = new byte[2];
                    session.Stream.ReadExactly(head);
                    var bytes = new byte[BitConverter.ToUInt16(head, 0)];
                    session.Stream.ReadExactly(bytes);
                    var request = ClientRequest.Deserialize(bytes);
                    if (!Handle(session, request))
                        break;
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (_lock)
                    _sessions.Remove(session);
                Release(session);
                session.Client.Close();
            }
        }

        /// <summary>Answers one request; false ends the session.</summary>
        private bool Handle(Session session, ClientRequest request)
        {
            var response = new TunnelResponse { CorrelationId = request.CorrelationId };
            if (!session.Authenticated && request.RequestType != ClientRequestType.AuthOne && request.RequestType != ClientRequestType.AuthTwo)
            {
                Send(session, Error(response, ResponseError.UnknownTunnelCommand, "Not logged in"));
                return false;
            }

            switch (request.RequestType)
            {
                case ClientRequestType.AuthOne:
                    session.Challenge = RandomNumberGenerator.GetBytes(16);
                    response.ResponseType = TunnelResponseType.AuthOne;
                    response.ResponseBytes = session.Challenge;
                    Send(session, response);
                    return true;
                case ClientRequestType.AuthTwo:
                    var acknowledgment = new AuthAcknowledgment();
                    if (session.Challenge != null && request.RequestPayload != null)
                    {
                        using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_settings.TunnelToken)))
                            acknowledgment.Successful = CryptographicOperations.FixedTimeEquals(hmac.ComputeHash(session.Challenge), request.RequestPayload);
                    }

                    session.Authenticated = acknowledgment.Successful;
                    response.ResponseType = TunnelResponseType.AuthAcknowledgment;
                    if (acknowledgment.Successful)
                        acknowledgment.ConnectedLoggers = Loggers();
                    else
                        response.ErrorMessage = "Authentication failed";
                    response.ResponseBytes = acknowledgment.Serialize(SymProConstants.API_VERSION);
                    Send(session, response);
                    return acknowledgment.Successful;
                case ClientRequestType.ConnectedLoggers:
                    response.ResponseType = TunnelResponseType.ConnectedLoggers;
                    response.ResponseBytes = new LoggerInfoList(Loggers()).Serialize(SymProConstants.API_VERSION);
                    Send(session, response);
                    return true;
                case ClientRequestType.GetTunnelInfo:
                    response.ResponseType = TunnelResponseType.TunnelInfo;
                    response.ResponseBytes = new TunnelInfo { TunnelVersion = SymProConstants.API_VERSION }.Serialize();
                    Send(session, response);
                    return true;
                case ClientRequestType.RequestLoggerUse:
                    RequestUse(session, request, response);
                    return true;
                case ClientRequestType.ReleaseLoggerUse:
                    if (IsLogger(request.RequestPayload))
                        Release(session);
                    return true;
                case ClientRequestType.ExecuteMetlinkCommand:
                    Send(session, Execute(session, request.LoggerExecuteRequest, response));
                    return true;
                case ClientRequestType.Disconnect:
                    return false;
                default:
                    Send(session, Error(response, ResponseError.UnknownTunnelCommand, "Unknown request " + request.RequestType));
                    return true;
            }
        }

        private void RequestUse(Session session, ClientRequest request, TunnelResponse response)
        {
            if (!IsLogger(request.RequestPayload))
            {
                Send(session, Error(response, ResponseError.DeviceNotFound, "No such logger"));
                return;
            }

            lock (_lock)
            {
                if (_loggerUser != null && _loggerUser != session)
                {
                    Send(session, Error(response, ResponseError.LoggerInUse, "Logger in use by " + _loggerUser.Name));
                    return;
                }

                _loggerUser = session;
                _loggerInfo.InUseByName = session.Name;
            }

            response.ResponseType = TunnelResponseType.LoggerConnectionActive;
            response.ResponseBytes = _loggerInfo.Serialize(SymProConstants.API_VERSION);
            Send(session, response);
            Broadcast(TunnelResponseType.LoggerConnectionInUse, session);
        }

        /// <summary>Frees the logger if this session holds it and tells every client.</summary>
        private void Release(Session session)
        {
            lock (_lock)
            {
                if (_loggerUser != session)
                    return;
                _loggerUser = null;
                _loggerInfo.InUseByName = null;
            }

            Broadcast(TunnelResponseType.LoggerConnectionAvailable, null);
        }

        /// <summary>
        /// Rebuilds the frame (the wire payload has no length, so it goes on zero-padded to the
        /// largest GPPI payload) and passes it to the logger. A nonzero logger status comes back as
        /// MetlinkError with the status at bytes 8-9, where SymComTunnel reads it.
        /// </summary>
        private TunnelResponse Execute(Session session, ExecuteRequest executeRequest, TunnelResponse response)
        {
            response.ResponseType = TunnelResponseType.ExecuteMetlinkCommand;
            if (executeRequest == null || !IsLogger(executeRequest.DeviceName))
                return Error(response, ResponseError.DeviceNotFound, "No such logger");
            if (_loggerUser != session)
                return Error(response, ResponseError.DeviceInUse, "Logger not requested for use");

            var frame = LoggerLink.BuildFrame(executeRequest.Command, (byte)executeRequest.RouteFlag, executeRequest.Payload, 1494);
            uint status;
            byte[] reply;
            try
            {
                reply = _logger.Execute(frame, out status);
            }
            catch (IOException ex)
            {
                return Error(response, ResponseError.SendCommandError, ex.Message);
            }

            lock (_lock)
            {
                _loggerInfo.MetLinkSendRequestCount++;
                if (executeRequest.Command == LoggerLink.RequestEquipmentInfo)
                    _loggerInfo.EquipmentInformationRequestCount++;
            }

            if (status != 0)
            {
                response.Error = ResponseError.MetlinkError;
                response.ErrorMessage = "Logger status " + status;
                response.ResponseBytes = new byte[10];
                Array.Copy(reply, response.ResponseBytes, Math.Min(8, reply.Length));
                BitConverter.GetBytes((ushort)status).CopyTo(response.ResponseBytes, 8);
                return response;
            }

            response.ResponseBytes = reply;
            return response;
        }

        private void Broadcast(TunnelResponseType type, Session except)
        {
            List<Session> sessions;
            lock (_lock)
                sessions = _sessions.Where(s => s.Authenticated && s != except).ToList();
            foreach (var session in sessions)
            {
                try
                {
                    Send(session, new TunnelResponse { ResponseType = type, CorrelationId = Guid.NewGuid(), ResponseBytes = _loggerInfo.Serialize(SymProConstants.API_VERSION) });
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private List<LoggerInfo> Loggers()
        {
            return new List<LoggerInfo> { _loggerInfo };
        }

        private bool IsLogger(byte[] deviceName)
        {
            return deviceName != null && IsLogger(Encoding.UTF8.GetString(deviceName));
        }

        private bool IsLogger(string deviceName)
        {
            return deviceName == _loggerInfo.DeviceName;
        }

        private static TunnelResponse Error(TunnelResponse response, ResponseError error, string message)
        {
            response.ResponseType = TunnelResponseType.Error;
            response.Error = error;
            response.ErrorMessage = message;
            return response;
        }

        private static void Send(Session session, TunnelResponse response)
        {
            var bytes = response.Serialize(SymProConstants.API_VERSION);
            var frame = new byte[bytes.Length + 2];
            BitConverter.GetBytes((ushort)bytes.Length).CopyTo(frame, 0);
            bytes.CopyTo(frame, 2);
            lock (session)
                session.Stream.Write(frame, 0, frame.Length);
        }

        private sealed class Session
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public string Name;
            public byte[] Challenge;
            public bool Authenticated;
        }
    }
}
