using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.Reporting.SymPro.SummaryReport;
using Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.VersionUpdates;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting;
using Belmeto.SymProCommon.Structures;
using Belmeto.Tests.Fusion;
using Belmeto.Tests.LoggerApp;
using Belmeto.Tests.Parser;
using Telerik.Reporting;
using Xunit;
using static Belmeto.SymProCommon.Enums;
using DataExportClass = Belmeto.SymProCommon.DataExportClass;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using WpfResources = Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources;

namespace Belmeto.Tests.MainProgram
{
    /// <summary>
    /// What of the main program's reports, data export, database upgrade, updates and
    /// communication log runs here: the parts between its (WPF) view models and 011, 012 and 002,
    /// on a site database into which 013's Import put a package of three records of wind speed on
    /// channel 1 (raw averages 6, 7, 8, scaled by slope 0.765 and offset 0.35).
    /// </summary>
    [Collection("Logger stand-in")]
    public class ReportsExportToolsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("reports-tools-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        private ISymPROSite ImportedSite()
        {
            return SiteListTests.ImportedSite(RldBuilder.Write(Path.Combine(_dir, "site.rld"), 820600042, 42), Path.Combine(_dir, "000042.sdf"));
        }

        [Fact]
        public async Task The_time_series_chosen_on_the_reports_page_is_built_by_the_report_manager()
        {
            var site = ImportedSite();
            // The page as the user leaves it: channel 1 checked, the average, hourly values. (Its
            // constructors and list builders read WPF strings, so the lists are set here.)
            var page = (TimeSeriesViewModel)RuntimeHelpers.GetUninitializedObject(typeof(TimeSeriesViewModel));
            page.SensorList = new ObservableCollection<CheckedListItem<DataSeriesDescriptor>>
            {
                new CheckedListItem<DataSeriesDescriptor>(new DataSeriesDescriptor { Channel = 1, SensorType = SVDataType.Anem, DisplayName = "1 Anemometer 80m" }, true)
            };
            page.StatisticalTypesList = new ObservableCollection<CheckedListItem<KeyValuePair<string, ChannelDataType>>>
            {
                new CheckedListItem<KeyValuePair<string, ChannelDataType>>(new KeyValuePair<string, ChannelDataType>("Average", ChannelDataType.Average), true)
            };
            page.SelectedAveragingInterval = new KeyValuePair<string, AveragingInterval>("1 hour", AveragingInterval.SixtyMinutes);

            // ReportsViewModel.LoadReportAsync hands the page's descriptor on so.
            var source = await new ReportManager().GenerateReportAsync(site, page.GetReportDescriptor(), RldBuilder.DefaultStart, RldBuilder.DefaultStart.AddDays(1), SummaryReportChannels.All);

            var report = Assert.IsType<TimeSeriesReportLayout>(Assert.IsType<InstanceReportSource>(source).ReportDocument);
            var graph = (Graph)report.Items.Find("graphReport", true).Single();
            var points = ((IEnumerable<SeriesDataPoint>)((ObjectDataSource)graph.DataSource).DataSource).ToList();
            var point = Assert.Single(points);
            Assert.Equal((6 + 7 + 8) / 3.0 * 0.765f + 0.35f, point.Value, 3);
        }

        [Fact]
        public void Exporting_measurements_writes_the_header_sections_and_a_scaled_row_a_record()
        {
            var site = ImportedSite();
            // The export panel offers an export when the site file names its first and last package.
            Assert.Equal(RldBuilder.DefaultStart.AddMinutes(10), site.DataStore.FirstPackageTimestamp);
            Assert.Equal(RldBuilder.DefaultStart.AddMinutes(10), site.DataStore.LastPackageTimestamp);
            var text = new StringWriter();

            // SymProAppContext.ExportAsyncWrapper with the export panel's defaults.
            new Exporter(site, null, null, DataExportClass.Measurements, false, ExportMode.All, true, new ExportConfiguration()).DumpTxt(text);

            var lines = text.ToString().Split(Environment.NewLine);
            var data = Array.IndexOf(lines, "Data");
            Assert.Contains("Description:\tAnemometer 80m", lines.Take(data));
            Assert.StartsWith("Timestamp\tCh1_Anem_(80.0)_W_Avg_m/s\t", lines[data + 1]);
            Assert.Equal(new[]
            {
                "2024-05-01 00:10:00\t4.940000\t0.382500\t2.645000\t9.530000\t9.530000",
                "2024-05-01 00:20:00\t5.705000\t0.382500\t3.027500\t11.060000\t11.060000",
                "2024-05-01 00:30:00\t6.470000\t0.382500\t3.410000\t12.590000\t12.590000"
            }, lines.Skip(data + 2).Where(l => l.Length > 0));
        }

        [Fact]
        public void The_sample_export_gets_its_rows_back_day_by_day_in_time_order_with_their_milliseconds()
        {
            // SampleExporter.ProcessFiles adds each sample by time and channel (250 ms apart at a
            // fast sample rate), then writes the rows day by day from the first set on.
            var december = new DateTime(2023, 12, 31, 23, 59, 59, 250);
            var january = new DateTime(2024, 1, 1, 0, 0, 0);
            using (var rows = new SampleExporterRowSets())
            {
                rows.Add(december, 1, 1.0);
                rows.Add(december.AddMilliseconds(250), 1, 2.0);
                rows.Add(january, 1, 3.0);

                Assert.Equal(new[] { december, december.AddMilliseconds(250) }, rows.GetFirstSetOfRows().Keys);
                Assert.Equal(new[] { january }, rows.GetNextSetOfRows().Keys);
                Assert.Null(rows.GetNextSetOfRows());
            }
        }

        [Fact]
        public async Task A_site_file_of_an_older_version_is_offered_for_upgrade_and_brought_to_the_current_one()
        {
            using (var siteFolder = new SiteFolder())
            {
                var old = Path.Combine(siteFolder.Folder, "004711.sdf");
                Assert.True(new DataStoreStorage().Create(old, null, DataStoreUtilities.CURRENT_DATABASE_SPEC - 1));
                Assert.True(new DataStoreStorage().Create(Path.Combine(siteFolder.Folder, "000815.sdf"), null, DataStoreUtilities.CURRENT_DATABASE_SPEC));
                var manager = siteFolder.Manager;

                // SymProAppContext.UpgradeDatabasesAsync asks with the program's own search and
                // extension; PerformDatabaseUpgradeAsync upgrades each file offered.
                var versions = await manager.CheckDatabaseVersionsAsync(WpfResources.DatabaseSearch, WpfResources.DatabaseExtension);
                Assert.Equal(new[] { old }, versions.Item1);
                Assert.Empty(versions.Item2);
                await manager.UpgradeDatabaseAsync(old);

                Assert.Empty((await manager.CheckDatabaseVersionsAsync(WpfResources.DatabaseSearch, WpfResources.DatabaseExtension)).Item1);
                using (var store = new DataStoreStorage().Open(old))
                    Assert.True(DataStoreUtilities.IsLatestVersion(store));
            }
        }

        [Fact]
        public async Task The_update_query_lists_the_items_the_update_server_has_newer_than_these()
        {
            // The update server at the UpdateServer setting, on this machine.
            var address = "http://127.0.0.1:" + FusionServicesFixture.FreePort();
            var oldServer = UserSettings.UpdateServer.Value;
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(address + "/");
                server.Start();
                var asked = server.GetContextAsync().ContinueWith(t =>
                {
                    var json = "[{\"SoftwareItemID\":8968,\"Title\":\"Desktop\",\"SoftwareVersion\":\"2.1.0.0\",\"Download\":\"\"},"
                        + "{\"SoftwareItemID\":8968,\"Title\":\"Desktop\",\"SoftwareVersion\":\"0.9.0.0\",\"Download\":\"\"},"
                        + "{\"SoftwareItemID\":8553,\"Title\":\"iPack GPS\",\"SoftwareVersion\":\"0.0.0.0\",\"Download\":\"\"}]";
                    var bytes = Encoding.UTF8.GetBytes(json);
                    t.Result.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    t.Result.Response.Close();
                    return t.Result.Request.Url.PathAndQuery;
                });
                try
                {
                    UserSettings.UpdateServer.SetAndSave(address);
                    // What the updates dialog's refresh runs (App.SoftwareUpdates, made by
                    // SymProAppContext.ShowUpdatesWindow with the program's version).
                    var updates = new Updates("1.0.0.0");

                    await updates.QueryUpdatesAsync();

                    Assert.StartsWith(Updates.ApiUrlPath, await asked);
                    Assert.Equal(string.Empty, updates.ErrorMessage);
                    var item = Assert.Single(updates.UpdateItems);
                    Assert.Equal(Updates.SoftwareItemId.DesktopApplication, item.SoftwareItemID);
                    Assert.Equal("2.1.0.0", item.UpdateServerVersion);
                }
                finally
                {
                    UserSettings.UpdateServer.SetAndSave(oldServer);
                }
            }
        }

        [Fact]
        public async Task Each_command_sent_to_a_connected_logger_reaches_the_communication_log()
        {
            var snooped = new List<string>();
            EventHandler<TextEventArgs> snoop = (s, e) => { lock (snooped) snooped.Add(e.Text); };
            // App.InitializeCommLog hands these lines to the log that "Save Communication Log" writes.
            Belmeto.LoggerApp.SymPro.App.GppiSnoopEvent += snoop;
            try
            {
                using (var connected = new ConnectedStandIn())
                {
                    var site = await connected.ConnectAsync();
                    lock (snooped) snooped.Clear();

                    await site.ConnectedDevices.Logger.QueryTimeAsync();

                    lock (snooped) Assert.NotEmpty(snooped);
                }
            }
            finally
            {
                Belmeto.LoggerApp.SymPro.App.GppiSnoopEvent -= snoop;
            }
        }
    }
}
