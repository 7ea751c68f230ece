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

        [Fact]
        public async Task The_communication_pages_hosts_email_and_time_service_reach_the_logger()
        {
            using (var connected = new ConnectedStandIn())
            {
                var site = await connected.ConnectAsync();
                var logger = site.ConnectedDevices.Logger;
                logger.Unlock(connected.Logger.State.Pin);

                // As CommunicationSettingsViewModel.UpdateCommSettingsAsync fills the logger's
                // descriptor and sends each group.
                var descriptor = logger.Descriptor;
                descriptor.PrimaryHostName = "primary.example";
                descriptor.PrimaryPort = 4100;
                descriptor.SecondaryHostName = "secondary.example";
                descriptor.SecondaryPort = 4101;
                await logger.SetRcpDescriptorsAsync(descriptor);
                descriptor.SmtpServer = "smtp.example";
                descriptor.SmtpPort = 587;
                descriptor.SendersEmail = "logger@example";
                descriptor.RecipientsEmail = "office@example";
                descriptor.SubjectLine = "Standin Hill";
                await logger.SetSmtpDescriptorsAsync(descriptor);
                descriptor.SntpEnabled = true;
                descriptor.GpsEnabled = false;
                descriptor.SntpServer = "time.example";
                await logger.SetTimeServiceConfigAsync(descriptor);

                // As LoadFromLoggerAsync reads them back.
                var rcp = await logger.QueryRcpDescriptorAsync();
                Assert.Equal(new object[] { "primary.example", (ushort)4100, "secondary.example", (ushort)4101 },
                    new object[] { rcp.PrimaryHostName, rcp.PrimaryHostPort, rcp.SecondaryHostName, rcp.SecondaryHostPort });
                var smtp = await logger.QuerySmtpDescriptorsAsync();
                Assert.Equal(new object[] { "smtp.example", (ushort)587, "logger@example", "office@example", "Standin Hill" },
                    new object[] { smtp.HostName, smtp.HostPort, smtp.From, smtp.To, smtp.Subject });
                var time = await logger.QueryTimeServiceConfigAsync();
                Assert.Equal(new object[] { true, false, "time.example" }, new object[] { time.UseSntp, time.UseGps, time.SntpServer });
            }
        }
    }
}
