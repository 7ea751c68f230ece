using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.Common;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Tunnel;
using Belmeto.SymProCommon.Tunnel;
using Belmeto.Tunnel.Client;

namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    /// <summary>
    /// The loggers one tunnel server lists, each as a TunnelSiteConnector over this collection's
    /// tunnel client. The list follows the client's logger events; the collection's state
    /// follows the client's connection state.
    /// </summary>
    public class TunnelSiteConnectorsCollection : ISiteConnectorCollection
    {
        /// <summary>
        /// Port used when the tunnel configuration names none.
        /// </summary>
        public const ushort DefaultPort = 47100;

        private const int ConnectTimeoutSeconds = 30;

        internal readonly ITunnelClient tunnelClient;

        private readonly List<ISiteConnector> _siteConnectors = new List<ISiteConnector>();

        public TunnelSiteConnectorsCollection(string name, string server, string tunnelToken)
            : this(name, server, tunnelToken, (ushort?)null)
        {
        }

        public TunnelSiteConnectorsCollection(string name, string server, string tunnelToken, ushort port)
            : this(name, server, tunnelToken, (ushort?)port)
        {
        }

        private TunnelSiteConnectorsCollection(string name, string server, string tunnelToken, ushort? port)
        {
            Name = name;
            Server = server;
            TunnelToken = tunnelToken;
            Port = port;
            tunnelClient = new TunnelClient(server, port ?? DefaultPort, tunnelToken);
            tunnelClient.TunnelConnectionStateChanged += OnTunnelConnectionStateChanged;
            tunnelClient.TunnelVersionAvailable += (sender, version) => Version = version;
            tunnelClient.DebugMessageAvailable += (sender, args) => DebugMessageAvailable?.Invoke(this, args);
            tunnelClient.LoggerListAvailable += (sender, loggers) => BuildSiteConnectors(loggers);
            tunnelClient.LoggerConnected += (sender, args) => BuildSiteConnectors(tunnelClient.ConnectedLoggers);
            tunnelClient.LoggerDisconnected += (sender, args) => BuildSiteConnectors(tunnelClient.ConnectedLoggers);
            tunnelClient.LoggerConnectionAvailable += (sender, args) => RaiseForLogger(SiteConnectorAvailable, args.Logger);
            tunnelClient.LoggerConnectionActive += (sender, args) => RaiseForLogger(SiteConnectorActive, args.Logger);
            tunnelClient.LoggerConnectionInUse += (sender, args) => RaiseForLogger(SiteConnectorInUse, args.Logger);
        }

        #region Properties

        public string Name { get; set; }

        public string Server { get; }

        public string TunnelToken { get; }

        public ushort? Port { get; }

        public string Version { get; private set; }

        public IList<ISiteConnector> SiteConnectors
        {
            get { return _siteConnectors; }
        }

        public SiteConnectorCollectionState ConnectionState { get; set; }

        #endregion

        #region Methods

        public void Connect()
        {
            SetState(SiteConnectorCollectionState.Connecting, string.Empty);
            tunnelClient.Connect(ConnectTimeoutSeconds);
        }

        public void Disconnect()
        {
            SetState(SiteConnectorCollectionState.Disconnecting, string.Empty);
            tunnelClient.Disconnect();
        }

        private void OnTunnelConnectionStateChanged(object sender, TunnelConnectionEventArgs args)
        {
            if (args.State == Belmeto.Tunnel.Client.ConnectionState.Disconnected)
            {
                BuildSiteConnectors(new List<LoggerInfo>());
                SetState(SiteConnectorCollectionState.Disconnected, args.Message);
            }
            else if (args.State == Belmeto.Tunnel.Client.ConnectionState.Connected)
            {
                SetState(SiteConnectorCollectionState.Connected, args.Message);
            }
        }

        /// <summary>
        /// Keeps one connector per listed logger: connectors of loggers no longer listed are
        /// dropped (SiteConnectorDisconnected), new loggers get one (SiteConnectorAvailable).
        /// </summary>
        private void BuildSiteConnectors(List<LoggerInfo> loggers)
        {
            foreach (var gone in _siteConnectors.Where(c => loggers.All(l => l.DeviceName != c.Name)).ToList())
            {
                _siteConnectors.Remove(gone);
                SiteConnectorDisconnected?.Invoke(this, gone);
            }

            foreach (var logger in loggers.Where(l => _siteConnectors.All(c => c.Name != l.DeviceName)).ToList())
            {
                var connector = new TunnelSiteConnector(logger.DeviceName, tunnelClient)
                {
                    EquipmentInfo = new SymComTunnel(logger.DeviceName, tunnelClient).EquipInfo,
                    InUseBy = logger.InUseByName,
                    Status = string.IsNullOrEmpty(logger.InUseByName) ? ConnectionStatus.Available : ConnectionStatus.InUseByOther
                };
                _siteConnectors.Add(connector);
                SiteConnectorAvailable?.Invoke(this, connector);
            }
        }

        private void RaiseForLogger(EventHandler<ISiteConnector> handler, LoggerInfo logger)
        {
            var connector = _siteConnectors.FirstOrDefault(c => c.Name == logger.DeviceName);
            if (connector == null)
            {
                return;
            }
            connector.InUseBy = logger.InUseByName;
            handler?.Invoke(this, connector);
        }

        private void SetState(SiteConnectorCollectionState state, string message)
        {
            ConnectionState = state;
            ConnectionStateChanged?.Invoke(this, new CollectionConnectionStateChangedEventArgs { State = state, Message = message });
        }

        #endregion

        #region Events

        public event EventHandler<CollectionConnectionStateChangedEventArgs> ConnectionStateChanged;
        public event EventHandler<ISiteConnector> SiteConnectorEquipmentChanged;
        public event EventHandler<ISiteConnector> SiteConnectorAvailable;
        public event EventHandler<ISiteConnector> SiteConnectorActive;
        public event EventHandler<ISiteConnector> SiteConnectorInUse;
        public event EventHandler<ISiteConnector> SiteConnectorDisconnected;
        public event EventHandler<LoggingEventArgs> DebugMessageAvailable;

        #endregion
    }
}
