using System;
using System.IO;
using System.Linq;
using System.Threading;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Tests.Parser;
using Belmeto.Tunnel.Client;
using Xunit;
using static Belmeto.SymProCommon.Enums;
using ConnectionStatus = Belmeto.Logger.Communication.ConnectionStatus;

namespace Belmeto.Tests.Tunnel
{
    [Collection("Logger stand-in")]
    public class TunnelSiteTests
    {
        [Fact]
        public void MonitorWithTunnel_lists_the_logger_behind_the_tunnel()
        {
            using (var tunnel = new StandInTunnel())
            {
                var gateway = new ConnectorsGateway();
                var collection = tunnel.AddTo(gateway);

                var site = new MonitorWithTunnel(gateway, string.Empty).GetSiteInfoList().Single(s => s.Info.Protocol == ConnectionProtocol.Tunnel);

                Assert.Equal(StandInTunnel.DeviceName, site.Info.Name);
                Assert.Equal(ConnectionStatus.Available, site.Info.Status);
                Assert.Equal(tunnel.Logger.Device.State.LoggerSerial, site.SymCom.EquipInfo.LoggerInfo.SerialNumber);
                collection.Disconnect();
            }
        }

        [Fact]
        public void A_used_tunnel_logger_gives_equipment_clock_and_a_package_and_refuses_a_second_user()
        {
            using (var tunnel = new StandInTunnel())
            {
                var state = tunnel.Logger.Device.State;
                var path = Path.GetTempFileName();
                var rld = File.ReadAllBytes(RldBuilder.Write(path, state.LoggerSerial, state.SiteNumber));
                File.Delete(path);
                tunnel.Logger.Device.AddPackage(1, RldBuilder.DefaultStart, rld);
                TunnelSiteConnectorsCollection collection;
                var site = tunnel.UsedSite(out collection);
                Assert.Equal(ConnectionStatus.InUse, site.Info.Status);

                var session = new GPPISV(site.SymCom);
                try
                {
                    Assert.Equal(state.SiteNumber, session.GetEquipInfo().SiteNumber);
                    Assert.InRange((session.GetTime() - state.Now).TotalSeconds, -5, 5);
                    var download = session.DownloadPackageAsync(1).Result;
                    Assert.Equal(DownloadPackageResult.Success, download.Item3);
                    Assert.Equal(rld, download.Item1.Take(rld.Length));
                    var read = new RawFileReader().ReadFile(download.Item1, false, false, null);
                    Assert.Empty(read.Errors);
                    Assert.Equal(state.SiteNumber, read.Header.SiteNumber);
                }
                finally
                {
                    session.Terminate();
                }

                var other = new TunnelClient("127.0.0.1", tunnel.Server.Port, StandInTunnel.Token);
                other.Connect(5);
                var refused = new ManualResetEventSlim();
                RequestInUseErrorEventArgs error = null;
                other.RequestInUseError += (sender, args) => { error = args; refused.Set(); };
                other.RequestUseAsync(StandInTunnel.DeviceName).Wait();
                Assert.True(refused.Wait(5000));
                Assert.Equal(StandInTunnel.DeviceName, error.DeviceName);
                other.Disconnect();

                site.Info.CloseConnection();
                collection.Disconnect();
            }
        }

        [Fact]
        public void A_status_the_logger_answers_comes_through_the_tunnel_as_the_SymComException_error()
        {
            using (var tunnel = new StandInTunnel())
            {
                TunnelSiteConnectorsCollection collection;
                var site = tunnel.UsedSite(out collection);

                var thrown = Assert.Throws<SymComException>(() => site.SymCom.SendCommand(new GPPIFlit(9999, new byte[0]).ToSymBytes(2)));
                Assert.Equal(20035u, thrown.Error);
                collection.Disconnect();
            }
        }
    }
}
