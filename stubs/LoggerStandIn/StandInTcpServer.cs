// Part of the logger stand-in: what its two TCP servers (LoggerStandInServer for the device
// library, ModbusListener for the iPack's Modbus TCP) share: listening on 127.0.0.1, a thread for
// each connection, and closing every connection on Stop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Belmeto.Stubs.LoggerStandIn
{
    public abstract class StandInTcpServer : IDisposable
    {
        private readonly string _threadName;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;
        private volatile bool _running;

        protected StandInTcpServer(string threadName)
        {
            _threadName = threadName;
        }

        public int Port { get; private set; }

        /// <summary>True from Start to Stop; a connection is served while it is.</summary>
        protected bool Running => _running;

        /// <summary>Listens on 127.0.0.1; port 0 takes a free one (see Port).</summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = _threadName }.Start();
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

            lock (_clients)
            {
                foreach (var client in _clients)
                    client.Close();
                _clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Answers one connection's requests while Running; a closed connection ends it.</summary>
        protected abstract void Serve(NetworkStream stream);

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

                client.NoDelay = true;
                lock (_clients)
                    _clients.Add(client);
                new Thread(() => ServeClient(client)) { IsBackground = true, Name = _threadName + " client" }.Start();
            }
        }

        private void ServeClient(TcpClient client)
        {
            try
            {
                using (var stream = client.GetStream())
                    Serve(stream);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (_clients)
                    _clients.Remove(client);
                client.Close();
            }
        }
    }
}
