using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.Tests.LoggerApp;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.MainProgram
{
    /// <summary>
    /// The logger page of 020's site view: DeviceViewModel's save and load of the site
    /// descriptors (with the time zone and the location lock), its encryption key, delete data and
    /// the memory chart's package status, through the calls it makes on the site's LoggerManager
    /// (012) for the connected logger stand-in. The view model itself holds WPF-bound settings and
    /// does not run here; 012's LoggerSettingsTests and FirmwareIPackTests hold its PIN, clock,
    /// reset, iPack and Modbus calls.
    /// </summary>
    [Collection("Logger stand-in")]
    public class SiteViewTests
    {
        [Fact]
        public async Task The_logger_pages_descriptors_encryption_key_and_delete_data_reach_the_logger()
        {
            using (var connected = new ConnectedStandIn())
            {
                var site = await connected.ConnectAsync();
                var logger = site.ConnectedDevices.Logger;
                var state = connected.Logger.State;
                logger.Unlock(state.Pin);

                // As UpdateSiteLocationDescriptorsAsync builds them; ReadSiteLocationDescriptorsAsync
                // reads them back.
                await logger.SetSiteDescriptorsAsync(new SiteDescriptors(4712, "New Hill", "South Ridge", "Project", 45.5, -120.25, 812, 5.5m, SvUnits.Imperial, true));
                var descriptors = await logger.QuerySiteDescriptorsAsync();
                Assert.Equal(new object[] { 4712u, "New Hill", "South Ridge", "Project", 45.5, -120.25, (short)812, 5.5, true },
                    new object[] { descriptors.SiteNumber, descriptors.SiteDescription, descriptors.Location, descriptors.Project, descriptors.DegLat, descriptors.DegLon, descriptors.AltInMeters, descriptors.TimeZoneOffset, descriptors.IsLocationLocked });

                var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
                await logger.SetEncryptionKeyAsync(key);
                Assert.Equal(key, state.EncryptionKey);
                await logger.DisableEncryptionAsync();
                Assert.Equal(new byte[16], state.EncryptionKey);

                connected.Logger.Server.Device.AddPackage(1, state.Now.AddDays(-1), new byte[2 * 1024 * 1024]);
                await logger.QueryLoggerDataAsync("*.rld");
                Assert.True(logger.Descriptor.PackageStatusInfo.InternalMemoryUsedMB > 0);
                logger.DeleteMeasurementData();
                Assert.Empty(state.Packages);
                await logger.QueryLoggerDataAsync("*.rld");
                Assert.Equal(0, logger.Descriptor.PackageStatusInfo.InternalMemoryUsedMB);
            }
        }
    }
}
