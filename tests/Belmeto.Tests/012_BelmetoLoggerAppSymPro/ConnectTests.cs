using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.Tests.SymphoniePro;
using Belmeto.Tests.Tunnel;
using Xunit;
using static Belmeto.SymProCommon.Enums;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using Monitor = Belmeto.Logger.Communication.SymphoniePro.Monitor;
using SerialNumberHistory = Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory;
using SymComTunnel = Belmeto.Logger.Communication.SymphoniePro.Tunnel.SymComTunnel;

namespace Belmeto.Tests.LoggerApp
{
    /// <summary>
    /// A new folder that the site folder setting points at while it lasts, and a site manager made
    /// as 020's SymProAppContext makes it.
    /// </summary>
    internal class SiteFolder : IDisposable
    {
        private readonly string m_OldSiteFolder = UserSettings.SiteFilePath.Value;

        public SiteFolder()
        {
            Directory.CreateDirectory(Folder);
            UserSettings.SiteFilePath.SetAndSave(Folder);
            // As the options dialog does when the site folder changes: the cached device data of
            // the previous folder goes.
            App.CachedDataClear();
            Manager = new SymPROSiteManager(Monitor.GetInstance(Path.GetTempPath()), new List<ISymPROSite>(), new ConnectorsGateway());
        }

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "sites-" + Guid.NewGuid().ToString("N"));

        public SymPROSiteManager Manager { get; }

        public virtual void Dispose()
        {
            foreach (var site in Manager.AllSites)
                site.Dispose();
            UserSettings.SiteFilePath.SetAndSave(m_OldSiteFolder);
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// A logger stand-in connected the way 020's SymProAppContext connects one: the connector's
    /// site info handed to SymPROSiteManager.OnNewDeviceConnectionAsync.
    /// </summary>
    internal sealed class ConnectedStandIn : SiteFolder
    {
        public StandInLogger Logger { get; } = new StandInLogger();

        public Monitor.SiteInfo SiteInfo { get; private set; }

        public async Task<ISymPROSite> ConnectAsync()
        {
            SiteInfo = StandInLogger.ListSites().Single();
            return await Manager.OnNewDeviceConnectionAsync(SiteInfo.Info.ConnectionId, SiteInfo.Info.Protocol, "*.rld", ".sdf", SiteInfo);
        }

        /// <summary>
        /// The connected logger's site file, made as FleetViewModel.CreateSiteAsync and
        /// SymProAppContext.CreateSiteFileAsync make it once the logger is unlocked.
        /// </summary>
        public async Task<string> CreateSiteFileAsync(ISymPROSite site)
        {
            if (site.AuthenticationRequired())
                site.ConnectedDevices.Logger.Unlock(Logger.State.Pin);
            await site.ConnectedDevices.Logger.QuerySiteDescriptorsAsync();
            await site.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();
            var path = Path.Combine(Folder, "004711.sdf");
            Assert.True(new DataStoreStorage().Create(path, site.ConnectedDevices.Logger.Descriptor, DataStoreUtilities.CURRENT_DATABASE_SPEC));
            Assert.Same(site, await Manager.AddDataStoreAsync(path));
            site.DataStore.Add(new SerialNumberHistory { TimeStamp = DateTime.Now, SerialNumber = (int)site.ConnectedDevices.Logger.QueryEquipInfo().LoggerInfo.SerialNumber });
            return path;
        }

        public override void Dispose()
        {
            base.Dispose();
            Logger.Dispose();
        }
    }

    [Collection("Logger stand-in")]
    public class ConnectTests
    {
        [Fact]
        public async Task A_new_connection_gives_a_site_whose_logger_reads_equipment_and_clock_and_disconnection_removes_it()
        {
            using (var connected = new ConnectedStandIn())
            {
                var site = await connected.ConnectAsync();

                Assert.True(site.IsConnected);
                Assert.Contains(site, connected.Manager.AllSites);
                Assert.Equal(ConnectionProtocol.Usb, site.ConnectedDevices.PrimaryConnectionType);
                Assert.Equal(ConnectionStatus.Active, site.ConnectedDevices.ConnectionStatus);
                Assert.Equal(connected.Logger.State.LoggerSerial, site.ConnectedDevices.Logger.QueryEquipInfo().LoggerInfo.SerialNumber);
                Assert.Equal(connected.Logger.State.LoggerSerial, site.ConnectedDevices.Logger.Descriptor.SerialNumber);
                var clock = await site.ConnectedDevices.Logger.QueryTimeAsync();
                Assert.InRange(clock, connected.Logger.State.Now.AddMinutes(-1), connected.Logger.State.Now.AddMinutes(1));
                Assert.Same(site, connected.Manager.GetSiteBySerialNumber(connected.Logger.State.LoggerSerial));

                var gone = await connected.Manager.OnDeviceDisconnectionAsync(connected.SiteInfo.Info.ConnectionId, connected.SiteInfo.Info.Protocol);

                Assert.Same(site, gone);
                Assert.False(site.IsConnected);
                Assert.Equal(ConnectionStatus.Disconnected, site.ConnectedDevices.ConnectionStatus);
                Assert.DoesNotContain(site, connected.Manager.AllSites);
            }
        }

        [Fact]
        public async Task A_connection_joins_the_site_database_that_recorded_its_logger_which_stays_listed_after_it()
        {
            using (var connected = new ConnectedStandIn())
            {
                var state = connected.Logger.State;
                var path = SiteListTests.CreateSite(connected.Folder, "004711.sdf", state.SiteNumber, (int)state.LoggerSerial);
                await connected.Manager.RefreshSiteListAsync(true, "*.sdf", ".sdf");

                var site = await connected.ConnectAsync();

                Assert.Equal(path, site.DataStore.Path);
                Assert.Single(connected.Manager.AllSites);
                Assert.Equal((int)state.LoggerSerial, site.DataStore.GetLastConnection().LastLoggerSerialNumber);

                await connected.Manager.OnDeviceDisconnectionAsync(connected.SiteInfo.Info.ConnectionId, connected.SiteInfo.Info.Protocol);
                Assert.False(site.IsConnected);
                Assert.Contains(site, connected.Manager.AllSites);
            }
        }

        [Fact]
        public async Task A_tunnel_site_connects_through_the_gateway_and_its_logger_answers_once_its_use_is_claimed()
        {
            using (var tunnel = new StandInTunnel())
            {
                // As SymProAppContext loads its tunnels: the gateway is shared with every site's
                // connected devices, and an available site becomes a new connection.
                var gateway = new ConnectorsGateway();
                ConnectedDevicesManager.Gateways = gateway;
                Monitor.SiteInfo available = null;
                var listed = new ManualResetEventSlim();
                gateway.SiteConnectionAvailable += (sender, info) => { available = info; listed.Set(); };
                var collection = tunnel.AddTo(gateway);
                Assert.True(listed.Wait(5000));
                var manager = new SymPROSiteManager(Monitor.GetInstance(Path.GetTempPath()), new List<ISymPROSite>(), gateway);
                try
                {
                    var site = await manager.OnNewDeviceConnectionAsync(available.Info.ConnectionId, available.Info.Protocol, "*.rld", ".sdf", available);

                    Assert.IsType<SymComTunnel>(available.SymCom);
                    Assert.Equal(ConnectionProtocol.Tunnel, site.ConnectedDevices.PrimaryConnectionType);
                    Assert.Equal("Stand-in tunnel", ((ConnectedDevicesManager)site.ConnectedDevices).TunnelSourceName);
                    // Waited for here: an await would go on in the tunnel client's reader thread,
                    // which grants the use (the program goes on in its UI thread).
                    Assert.True(site.ConnectedDevices.ClaimConnectionUseAsync().Result);
                    var state = tunnel.Logger.Device.State;
                    Assert.True(SpinWait.SpinUntil(() => available.Info.Status == Belmeto.Logger.Communication.ConnectionStatus.InUse, 5000));
                    Assert.Equal(state.LoggerSerial, site.ConnectedDevices.Logger.QueryEquipInfo().LoggerInfo.SerialNumber);
                    Assert.InRange(await site.ConnectedDevices.Logger.QueryTimeAsync(), state.Now.AddMinutes(-1), state.Now.AddMinutes(1));
                    site.ConnectedDevices.ReleaseConnectionUse();

                    Assert.Same(site, await manager.OnDeviceDisconnectionAsync(available.Info.ConnectionId, ConnectionProtocol.Tunnel));
                    Assert.Empty(manager.AllSites);
                }
                finally
                {
                    ConnectedDevicesManager.Gateways = null;
                    collection.Disconnect();
                }
            }
        }
    }
}
