using System.Linq;
using Belmeto.Stubs.LoggerStandIn;
using Belmeto.Stubs.TunnelServer;
using Belmeto.Tunnel.Client;
using Xunit;

namespace Belmeto.Tests.Tunnel
{
    public class TunnelLoginTests
    {
        [Fact]
        public void LogsInWithTheTokenAndARefusedLoginIsReportedAsDisconnected()
        {
            using (var logger = new LoggerStandInServer())
            {
                logger.Start(0);
                using (var server = new TunnelServer(new TunnelServerSettings { TunnelToken = "token-16", LoggerPort = logger.Port, LoggerDeviceName = "TUNNEL#1" }))
                {
                    server.Start(0);

                    var client = new TunnelClient("127.0.0.1", server.Port, "token-16");
                    client.Connect(5);
                    Assert.True(client.IsAuthenticated);
                    Assert.Equal(logger.Device.State.LoggerSerial, client.ConnectedLoggers.Single().LoggerSerialNumber);
                    client.Disconnect();

                    var refused = new TunnelClient("127.0.0.1", server.Port, "wrong");
                    TunnelConnectionEventArgs reported = null;
                    refused.TunnelConnectionStateChanged += (sender, args) => reported = args;
                    refused.Connect(5);
                    Assert.False(refused.IsAuthenticated);
                    Assert.Equal(ConnectionState.Disconnected, reported.State);
                    Assert.Equal("Authentication failed", reported.Message);
                }
            }
        }
    }
}
