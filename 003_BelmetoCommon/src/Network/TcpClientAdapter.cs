/*
 * Wraps one TcpClient behind ITcpClientAdapter. Every constructor chains to the one taking a
 * TcpClient, and all members forward to that single instance, so connects, the stream and socket
 * options all act on the same connection. Socket access crosses through SocketAdapter, which wraps
 * the socket on get and unwraps it on set.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Belmeto.Common.Network
{
    public class TcpClientAdapter : ITcpClientAdapter
    {
        /// <summary>
        /// Set once by the TcpClient constructor and never replaced, so after Close the adapter
        /// cannot connect again.
        /// </summary>
        private readonly TcpClient _tcpClient;

        public TcpClientAdapter()
            : this(new TcpClient())
        { }

        /// <summary>
        /// TcpClient(hostname, port) connects during construction, so this constructor blocks and
        /// throws SocketException if the host cannot be reached.
        /// </summary>
        public TcpClientAdapter(string hostname, int port)
            : this(new TcpClient(hostname, port))
        { }

        public TcpClientAdapter(IPEndPoint localEP)
            : this(new TcpClient(localEP))
        { }

        public TcpClientAdapter(AddressFamily family)
            : this(new TcpClient(family))
        { }

        /// <summary>
        /// A null argument falls back to a new unconnected TcpClient, so _tcpClient is never null.
        /// </summary>
        public TcpClientAdapter(TcpClient tcpClient)
        {
            _tcpClient = tcpClient ?? new TcpClient();
        }

        public IAsyncResult BeginConnect(string host, int port, AsyncCallback requestCallback, object state)
        {
            return _tcpClient.BeginConnect(host, port, requestCallback, state);
        }

        public IAsyncResult BeginConnect(IPAddress address, int port, AsyncCallback requestCallback, object state)
        {
            return _tcpClient.BeginConnect(address, port, requestCallback, state);
        }

        public IAsyncResult BeginConnect(IPAddress[] addresses, int port, AsyncCallback requestCallback, object state)
        {
            return _tcpClient.BeginConnect(addresses, port, requestCallback, state);
        }

        public void Close()
        {
            _tcpClient.Close();
        }

        public void Connect(string hostname, int port)
        {
            _tcpClient.Connect(hostname, port);
        }

        public void Connect(IPAddress address, int port)
        {
            _tcpClient.Connect(address, port);
        }

        public void Connect(IPAddress[] ipAddresses, int port)
        {
            _tcpClient.Connect(ipAddresses, port);
        }

        public void Connect(IPEndPoint remoteEP)
        {
            _tcpClient.Connect(remoteEP);
        }

        /// <summary>
        /// Only starts the connection and returns; the Task from TcpClient.ConnectAsync is not
        /// passed back to the caller.
        /// </summary>
        public void ConnectAsync(string hostname, int port)
        {
            _tcpClient.ConnectAsync(hostname, port);
        }

        public void ConnectAsync(IPAddress address, int port)
        {
            _tcpClient.ConnectAsync(address, port);
        }

        public void ConnectAsync(IPAddress[] ipAddresses, int port)
        {
            _tcpClient.ConnectAsync(ipAddresses, port);
        }

        /// <summary>
        /// Takes the IAsyncResult from a BeginConnect call and throws here if that connection
        /// attempt failed.
        /// </summary>
        public void EndConnect(IAsyncResult asyncResult)
        {
            _tcpClient.EndConnect(asyncResult);
        }

        /// <summary>
        /// TcpClient.GetStream throws InvalidOperationException when the client is not connected.
        /// </summary>
        public Stream GetStream()
        {
            return _tcpClient.GetStream();
        }

        /// <summary>
        /// Virtual, like the properties below, so a subclass can override it; the setter throws
        /// because the available byte count comes from the socket.
        /// </summary>
        public virtual int Available
        {
            get => _tcpClient.Available;

            // ReSharper disable once ValueParameterNotUsed
            // ReSharper disable once UnusedParameter.Local
            set => throw new NotSupportedException("Setter is not supported");
        }

        /// <summary>
        /// Each read wraps the socket in a new SocketAdapter. A set only takes effect for a
        /// SocketAdapter; null or any other ISocketAdapter is ignored.
        /// </summary>
        public virtual ISocketAdapter Client
        {
            get => new SocketAdapter(_tcpClient.Client);

            set
            {
                if (value is SocketAdapter adapter)
                {
                    _tcpClient.Client = adapter.GetWrappedSocket();
                }
            }
        }

        /// <summary>
        /// Reports the state as of the last socket operation, not a live check of the remote end.
        /// </summary>
        public virtual bool Connected
        {
            get => _tcpClient.Connected;

            // ReSharper disable once ValueParameterNotUsed
            // ReSharper disable once UnusedParameter.Local
            set => throw new NotSupportedException("Setter is not supported");
        }

        public virtual bool ExclusiveAddressUse
        {
            get => _tcpClient.ExclusiveAddressUse;
            set => _tcpClient.ExclusiveAddressUse = value;
        }

        public virtual LingerOption LingerState
        {
            get => _tcpClient.LingerState;
            set => _tcpClient.LingerState = value;
        }

        public virtual bool NoDelay
        {
            get => _tcpClient.NoDelay;
            set => _tcpClient.NoDelay = value;
        }

        public virtual int ReceiveBufferSize
        {
            get => _tcpClient.ReceiveBufferSize;
            set => _tcpClient.ReceiveBufferSize = value;
        }

        /// <summary>
        /// Timeouts are in milliseconds; 0 or -1 means no timeout.
        /// </summary>
        public virtual int ReceiveTimeout
        {
            get => _tcpClient.ReceiveTimeout;
            set => _tcpClient.ReceiveTimeout = value;
        }

        public virtual int SendBufferSize
        {
            get => _tcpClient.SendBufferSize;
            set => _tcpClient.SendBufferSize = value;
        }

        public virtual int SendTimeout
        {
            get => _tcpClient.SendTimeout;
            set => _tcpClient.SendTimeout = value;
        }
    }
}
