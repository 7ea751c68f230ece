using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Export;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.Tests.LoggerApp;
using Belmeto.Tests.Parser;
using Belmeto.SymProCommon.Objects;
using Xunit;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using App = Belmeto.LoggerApp.SymPro.App;
using TunnelConfigurationFactory = Belmeto.LoggerApp.SymPro.Tunnel.ConfigurationFactory;
using UserSettings = Belmeto.LoggerApp.SymPro.UserSettings;

namespace Belmeto.Tests.LoggerAppSymPro
{
    /// <summary>
    /// The site list exported as the fleet view exports it, the export and tunnel configurations
    /// read from their XML files against their schemas, and the cached device data.
    /// </summary>
    [Collection("Logger stand-in")]
    public class SiteListConfigurationCacheTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("sitelist-config-").FullName;

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private string Write(string name, string text)
        {
            var path = Path.Combine(m_Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public async Task Site_list_export_writes_a_header_and_a_row_per_site()
        {
            using (var siteFolder = new SiteFolder())
            {
                foreach (var (number, description) in new[] { (4711u, "Standin Hill"), (815u, "North\tRidge") })
                {
                    var descriptor = new CommonDescriptor { TowerType = "Lattice" };
                    descriptor.Identification.SiteNumber = number;
                    descriptor.Identification.SiteDescription = description;
                    descriptor.Location.TimeZoneOffset = -5;
                    Assert.True(new DataStoreStorage().Create(Path.Combine(siteFolder.Folder, number + ".sdf"), descriptor, DataStoreUtilities.CURRENT_DATABASE_SPEC));
                }
                var sites = await siteFolder.Manager.RefreshSiteListAsync(false, "*.sdf", ".sdf");
                var file = Path.Combine(m_Folder, "sites.txt");

                new SiteListExporter().Export(file, sites);

                var lines = File.ReadAllLines(file);
                var columns = Enum.GetValues(typeof(SiteListExportColumns)).Length;
                Assert.Equal(3, lines.Length);
                Assert.All(lines, line => Assert.Equal(columns, line.Split('\t').Length));
                var rows = lines.Skip(1).Select(l => l.Split('\t')).OrderBy(r => uint.Parse(r[1])).ToList();
                Assert.Equal(new[] { "815", "North Ridge", "Lattice" }, rows[0].Skip(1).Take(3));
                Assert.Equal(new[] { "4711", "Standin Hill", "Lattice" }, rows[1].Skip(1).Take(3));
                Assert.Equal("-5.0", rows[1][(int)SiteListExportColumns.TimeZoneOffset]);

                // A site with a package: its start date is the package's time.
                var imported = SiteListTests.ImportedSite(RldBuilder.Write(Path.Combine(m_Folder, "site.rld"), 820600042, 42), Path.Combine(m_Folder, "000042.sdf"));
                new SiteListExporter().Export(file, new[] { imported });
                Assert.Equal("2024-05-01 00:10:00.000", File.ReadAllLines(file)[1].Split('\t')[(int)SiteListExportColumns.StartDate]);
            }
        }

        [Fact]
        public void Export_configurations_of_a_folder_are_read_and_a_file_off_the_schema_is_reported()
        {
            Write("averages.nec", "<ExportConfiguration><Description><Name>Averages</Name><OutputExtension>.csv</OutputExtension></Description>" +
                "<Formatters><TimestampModeFormatter>UTC</TimestampModeFormatter><AnemometerFormatter><Avg /><Max /></AnemometerFormatter></Formatters></ExportConfiguration>");
            var wrong = Write("wrong.nec", "<ExportConfiguration><Columns /></ExportConfiguration>");
            Write("notes.txt", "not a configuration");
            var factory = new ExportConfigurationFactory();
            var failures = new List<string>();
            factory.ConfigurationValidationFailed += (sender, e) => failures.Add(e.FilePath);

            factory.LoadConfigurations(m_Folder);

            var configuration = Assert.Single(factory.Configurations);
            Assert.Equal("Averages", configuration.Description.Name);
            Assert.Equal(".csv", configuration.Description.OutputExtension);
            Assert.Equal("averages", configuration.FileName);
            Assert.Equal(Path.Combine(m_Folder, "averages.nec"), configuration.FilePath);
            Assert.True(configuration.Formatters.TimestampModeFormatter.TimestampUtc);
            Assert.Equal(new[] { FormatterColumnType.Average, FormatterColumnType.Maximum }, configuration.Formatters.AnemometerFormatter.Columns.Select(c => c.Type));
            Assert.Equal(new Uri(wrong).AbsoluteUri, Assert.Single(failures.Distinct()));
            Assert.False(factory.LoadConfiguration(wrong));
        }

        [Fact]
        public void An_export_configuration_that_is_not_well_formed_is_skipped_and_the_others_are_read()
        {
            Write("averages.nec", "<ExportConfiguration><Description><Name>Averages</Name><OutputExtension>.csv</OutputExtension></Description>" +
                "<Formatters><TimestampModeFormatter>UTC</TimestampModeFormatter></Formatters></ExportConfiguration>");
            var broken = Write("broken.nec", "<ExportConfiguration><Description>");
            var factory = new ExportConfigurationFactory();

            factory.LoadConfigurations(m_Folder);

            Assert.Equal("Averages", Assert.Single(factory.Configurations).Description.Name);
            Assert.False(factory.LoadConfiguration(broken));
        }

        [Fact]
        public void Tunnel_configurations_are_read_from_the_settings_folder_against_the_embedded_schema()
        {
            var entry = Assembly.GetEntryAssembly();
            var defaultPath = UserSettings.DefaultPath;
            Assembly.SetEntryAssembly(typeof(SiteListConfigurationCacheTests).Assembly);
            UserSettings.DefaultPath = m_Folder;
            try
            {
                var factory = new TunnelConfigurationFactory();
                var failures = new List<string>();
                factory.ConfigurationValidationFailed += (sender, e) => failures.Add(e.Message);
                Assert.Empty(factory.GetConfigurations().TunnelConfigurations);

                Write("TunnelConfiguration.xml", "<TunnelConfigurations><TunnelConfiguration><Name>Local</Name><ServerAddress>127.0.0.1</ServerAddress>" +
                    "<TunnelToken>belmeto-tunnel</TunnelToken><LaunchOnStartup>true</LaunchOnStartup><Port>47100</Port></TunnelConfiguration>" +
                    "<TunnelConfiguration><ServerAddress>127.0.0.2</ServerAddress></TunnelConfiguration></TunnelConfigurations>");
                var configuration = factory.GetConfigurations();
                Assert.True(configuration.IsValid);
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, configuration.TunnelConfigurations.Select(t => t.ServerAddress));
                var first = configuration.TunnelConfigurations[0];
                Assert.Equal(("Local", "belmeto-tunnel", true, (ushort?)47100), (first.Name, first.TunnelToken, first.LaunchOnStartup, first.Port));
                Assert.Null(configuration.TunnelConfigurations[1].Port);
                Assert.Empty(failures);

                Write("TunnelConfiguration.xml", "<TunnelConfigurations><TunnelConfiguration><ServerAddress>127.0.0.1</ServerAddress><Port>tunnel</Port></TunnelConfiguration></TunnelConfigurations>");
                configuration = factory.GetConfigurations();
                Assert.False(configuration.IsValid);
                Assert.Empty(configuration.TunnelConfigurations);
                Assert.Single(failures);
            }
            finally
            {
                Assembly.SetEntryAssembly(entry);
                UserSettings.DefaultPath = defaultPath;
            }
        }
        [Fact]
        public async Task The_connected_loggers_data_is_cached_for_its_site_number()
        {
            using (var connected = new ConnectedStandIn())
            {
                var logger = connected.Logger;
                var devices = (await connected.ConnectAsync()).ConnectedDevices;
                devices.Logger.Unlock(logger.State.Pin);

                // As the main window does once a site is connected.
                await devices.CachedData.LoadMissingDataFromLoggerAsync(devices.Logger, "*.rld");

                var cache = App.CachedData(logger.State.SiteNumber);
                Assert.Equal(logger.State.LoggerSerial, ((ConnectedEquipmentInfo)cache.GetCachedItem(CachedDeviceData.ItemType.EquipmentInfo)).LoggerInfo.SerialNumber);
                Assert.IsType<Belmeto.Logger.Communication.ChannelRates>(cache.GetCachedItem(CachedDeviceData.ItemType.ChannelRates));
                Assert.IsType<ChannelDescriptors>(cache.GetCachedItem(CachedDeviceData.ItemType.ChannelDescriptors));
                Assert.IsType<PackageDataSummary>(cache.GetCachedItem(CachedDeviceData.ItemType.PackageStatus));
                Assert.IsType<RcpDescriptor>(cache.GetCachedItem(CachedDeviceData.ItemType.RcpDescriptor));

                // The full read is saved: a new cache for the site number reads every item back
                // from its file.
                var saved = new CachedDeviceData(logger.State.SiteNumber);
                Assert.True(saved.Available);
            }
        }
    }
}
