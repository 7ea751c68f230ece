using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro;
using Belmeto.Stubs.LoggerStandIn;
using Belmeto.Tests.LoggerApp;
using Belmeto.Tests.Parser;
using Xunit;
using WpfResources = Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources;

namespace Belmeto.Tests.MainProgram
{
    /// <summary>
    /// The data and timeline jobs of 020's site view where they leave WPF: the calls its view
    /// models make into 012 (DeviceViewModel's date range and ImportDataViewModel.DownloadPackages,
    /// MainViewModel's Logger menu, SiteTimelineViewModel's timeline data), with 020's own raw
    /// file pattern, against the logger stand-in.
    /// </summary>
    [Collection("Logger stand-in")]
    public class DataTimelineTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("data-").FullName;
        private readonly string _oldRawDataPath = UserSettings.RawDataPath.Value;

        public DataTimelineTests()
        {
            UserSettings.RawDataPath.SetAndSave(_dir);
        }

        public void Dispose()
        {
            UserSettings.RawDataPath.SetAndSave(_oldRawDataPath);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public async Task A_date_range_names_its_packages_which_download_as_rld_files()
        {
            using (var connected = new ConnectedStandIn())
            {
                connected.Logger.Server.Device.Record(3);
                var site = await connected.ConnectAsync();
                var packages = connected.Logger.State.Packages;

                // DeviceViewModel.OnRetrieveByDateRangeAsync: the packages of the first two days.
                var range = await site.ConnectedDevices.Logger.QueryPackageRangeAsync(packages[0].Time.AddMinutes(-1), packages[1].Time.AddMinutes(1));
                Assert.Equal(new uint[] { 1, 2 }, new[] { range.FirstPackageNumber, range.LastPackageNumber });

                // ImportDataViewModel.DownloadPackages, with the program's raw file pattern.
                var downloader = new PackageDownloader(site, new MessageLogger(MessageLogMode.Memory), WpfResources.RawFileSearch);
                var files = new List<string>();
                downloader.FinishedPackageDownload += (sender, e) => files.Add(e.FilePath);
                await downloader.RetrieveAsync(new List<int> { (int)range.FirstPackageNumber, (int)range.LastPackageNumber });

                Assert.Equal(2, files.Count);
                foreach (var file in files)
                {
                    // PackageFileWriter names the file from its header and the pattern's extension.
                    Assert.Equal(".rld", Path.GetExtension(file));
                    Assert.DoesNotContain("*", file);
                    Assert.True(new RawFileReader().ReadFile(file, false, false, null).RootPackage.PassedCRC);
                }
            }
        }

        [Fact]
        public async Task The_logger_menu_marks_all_files_sent_and_reads_the_recent_events_once_unlocked()
        {
            using (var connected = new ConnectedStandIn())
            {
                connected.Logger.Server.Device.Record(2);
                connected.Logger.State.Events.Add(new LoggedEvent { Time = new DateTime(2024, 2, 1, 8, 0, 0), Class = 1, Code = 1201, Text = "Power up" });
                var site = await connected.ConnectAsync();
                var logger = site.ConnectedDevices.Logger;

                // MainViewModel.ViewLoggerRecentEventsAsync: nothing before the PIN is given.
                Assert.Empty(await logger.QueryLoggerRecentEventsAsync(site));
                logger.Unlock(connected.Logger.State.Pin);
                var recent = Assert.Single(await logger.QueryLoggerRecentEventsAsync(site));
                Assert.Equal((ushort)1201, recent.Code);
                Assert.Equal(new DateTime(2024, 2, 1, 8, 0, 0), recent.TimeStamp);

                // MainViewModel.MarkAllFilesSentAsync: every package marked on all three streams.
                await logger.MarkAllFilesSentAsync();
                Assert.All(connected.Logger.State.Packages, p => Assert.Superset(new HashSet<byte> { 0, 1, 2 }, p.Marked));
            }
        }

        [Fact]
        public void The_timeline_of_a_site_holds_its_packages_with_their_files_its_notes_and_sensor_histories()
        {
            // A site database into which 013's Import put a small .rld file, and a note.
            var start = RldBuilder.DefaultStart;
            var rld = RldBuilder.Write(Path.Combine(_dir, "site.rld"), 820600042, 42);
            var site = SiteListTests.ImportedSite(rld, Path.Combine(_dir, "000042.sdf"));
            site.DataStore.Add(new Belmeto.Logger.Repository.SymphoniePro.Types.Note { TimeStamp = start.AddHours(1), Note1 = "Boom replaced", Username = "field" });

            // SiteTimelineViewModel.LoadDataAsync.
            site.LoadTimelineData();

            var timeline = site.TimelineData;
            Assert.True(timeline.DataLoaded);
            var package = Assert.Single(timeline.Packages);
            Assert.Equal("site.rld", package.File.FileName);
            Assert.Equal(start.AddMinutes(10), package.StartDate);
            Assert.Equal(start.AddMinutes(30), package.EndDate);
            Assert.Equal("Boom replaced", Assert.Single(timeline.Notes).Note1);
            Assert.Equal((byte)1, Assert.Single(timeline.SensorHistories).Channel);
            site.DataStore.Dispose();
        }
    }
}
