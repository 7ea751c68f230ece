using System;
using System.Linq;
using System.Threading;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.Stubs.LoggerStandIn;
using Belmeto.Stubs.TunnelServer;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.Tunnel
{
    /// <summary>
    /// A logger stand-in behind a tunnel server stand-in, both on free 127.0.0.1 ports; the
    /// tunnel lists the logger as TUNNEL#1 and takes the token Token.
    /// </summary>
    internal sealed class StandInTunnel : IDisposable
    {
        public const string Token = "token-16";
        public const string DeviceName = "TUNNEL#1";

        public StandInTunnel()
        {
            Logger = new LoggerStandInServer();
            Logger.Start(0);
            Server = new TunnelServer(new TunnelServerSettings { TunnelToken = Token, LoggerPort = Logger.Port, LoggerDeviceName = DeviceName });
            Server.Start(0);
        }

        public LoggerStandInServer Logger { get; }

        public TunnelServer Server { get; }

        public TunnelSiteConnectorsCollection Collection(string token = Token)
        {
            return new TunnelSiteConnectorsCollection("Stand-in tunnel", "127.0.0.1", token, (ushort)Server.Port);
        }

        /// <summary>Adds a tunnel to the gateway, which connects it; waits until it lists the logger.</summary>
        public TunnelSiteConnectorsCollection AddTo(ConnectorsGateway gateway)
        {
            var collection = Collection();
            var connected = new ManualResetEventSlim();
            collection.ConnectionStateChanged += (sender, args) =>
            {
                if (args.State == SiteConnectorCollectionState.Connected)
                    connected.Set();
            };
            gateway.SiteConnectorCollections.Add(collection);
            Assert.True(connected.Wait(10000));
            // The client reports the connection before it hands on the logger list.
            Assert.True(SpinWait.SpinUntil(() => collection.SiteConnectors.Count > 0, 10000));
            return collection;
        }

        /// <summary>
        /// Connects a tunnel through a gateway, lists its site with MonitorWithTunnel and requests
        /// use of the logger; waits until the tunnel reports it active.
        /// </summary>
        public Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo UsedSite(out TunnelSiteConnectorsCollection collection)
        {
            var gateway = new ConnectorsGateway();
            collection = AddTo(gateway);
            var site = new MonitorWithTunnel(gateway, string.Empty).GetSiteInfoList().Single(s => s.Info.Protocol == ConnectionProtocol.Tunnel);
            var active = new ManualResetEventSlim();
            collection.SiteConnectorActive += (sender, connector) => active.Set();
            site.Info.OpenConnectionAsync().Wait();
            Assert.True(active.Wait(5000));
            return site;
        }

        public void Dispose()
        {
            Server.Stop();
            Logger.Stop();
        }
    }
}
