using Belmeto.Logger.Communication.Connecting;
using Xunit;

namespace Belmeto.Tests.Tunnel
{
    public class TunnelLoginTests
    {
        [Fact]
        public void Tunnel_logs_in_with_its_token_and_a_wrong_token_is_reported_as_disconnected()
        {
            using (var tunnel = new StandInTunnel())
            {
                var collection = tunnel.Collection();
                collection.Connect();
                Assert.Equal(SiteConnectorCollectionState.Connected, collection.ConnectionState);
                Assert.Equal(StandInTunnel.DeviceName, Assert.Single(collection.SiteConnectors).Name);
                collection.Disconnect();
                Assert.Equal(SiteConnectorCollectionState.Disconnected, collection.ConnectionState);

                var refused = tunnel.Collection("wrong token");
                CollectionConnectionStateChangedEventArgs reported = null;
                refused.ConnectionStateChanged += (sender, args) => reported = args;
                refused.Connect();
                Assert.Equal(SiteConnectorCollectionState.Disconnected, reported.State);
                Assert.Equal("Authentication failed", reported.Message);
                Assert.Empty(refused.SiteConnectors);
            }
        }
    }
}
