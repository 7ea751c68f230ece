using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Tests.Parser;
using Xunit;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class DataTests
    {
        /// <summary>An .rld file of the project's own writer, as the logger stores it.</summary>
        private static byte[] Rld(uint serial, uint site, int points)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rld");
            try
            {
                return File.ReadAllBytes(RldBuilder.Write(path, serial, site, points));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task Packages_are_summarised_downloaded_marked_and_deleted()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;
                uint serial = logger.State.LoggerSerial, site = logger.State.SiteNumber;
                logger.Server.Device.AddPackage(11, new DateTime(2024, 5, 1, 0, 30, 0), Rld(serial, site, 3));
                logger.Server.Device.AddPackage(12, new DateTime(2024, 5, 2, 0, 30, 0), Rld(serial, site, 150));

                var range = session.GetPackageRangeSummary(new DateTime(2024, 4, 30), new DateTime(2024, 5, 3));
                Assert.Equal(11u, range.FirstPackageNumber);
                Assert.Equal(2u, range.PackageCount);
                var summary = session.GetPackageDataSummary();
                Assert.Equal(12u, summary.MostRecentPackageNumber);
                Assert.Equal(11u, summary.SdOldestUnsentPackageNumber);

                // Larger than one block read, so it comes in several.
                var download = await session.DownloadPackageAsync(12);
                Assert.Equal(DownloadPackageResult.Success, download.Item3);
                Assert.True(download.Item1.Length > 1488);
                Assert.Equal(0u, logger.State.PackageLock);
                var file = new RawFileReader().ReadFile(download.Item1, false, false, null);
                Assert.Empty(file.Errors);
                Assert.Equal(serial, file.Header.Source);
                var points = file.RootPackage.DataPoints.OfType<AnemometerDataPoint>().ToList();
                Assert.Equal(150, points.Count);
                Assert.Equal(155.0, points.Last().Average);

                session.MarkPackage(11, PackageDataStream.GspmSDStream);
                Assert.Equal(12u, session.GetPackageDataSummary().SdOldestUnsentPackageNumber);

                // Closing the package being recorded adds it as the next one.
                session.ClosePackage();
                Assert.Equal(13u, session.GetPackageDataSummary().MostRecentPackageNumber);

                session.DeleteMeasurementData();
                Assert.Equal(0u, session.GetPackageRangeSummary(new DateTime(2024, 4, 30), new DateTime(2024, 5, 3)).PackageCount);
            }
        }

        [Fact]
        public async Task Download_reports_a_missing_package_and_a_lock_held_by_another()
        {
            using (var logger = StandInLogger.Connected())
            {
                logger.Server.Device.AddPackage(11, new DateTime(2024, 5, 1, 0, 30, 0), Rld(logger.State.LoggerSerial, logger.State.SiteNumber, 3));

                var missing = await logger.Session.DownloadPackageAsync(12);
                Assert.Equal(DownloadPackageResult.PackageNotFound, missing.Item3);
                Assert.Empty(missing.Item1);
                Assert.Equal(0u, logger.State.PackageLock);

                logger.State.PackageLock = 77;
                logger.State.PackageLockOwner = "OTHER-PC";
                var locked = await logger.Session.DownloadPackageAsync(11);
                Assert.Equal(DownloadPackageResult.CurrentlyLocked, locked.Item3);
                Assert.Equal(77u, logger.State.PackageLock);
            }
        }

        [Fact]
        public async Task Download_reports_a_failed_block_read_as_an_error()
        {
            using (var logger = StandInLogger.Connected())
            {
                logger.Server.Device.AddPackage(11, new DateTime(2024, 5, 1, 0, 30, 0), Rld(logger.State.LoggerSerial, logger.State.SiteNumber, 3));
                logger.State.UnsupportedCommands.Add(503);
                GPPISV.IsSendGppiCommandRetryEnabled = false;
                try
                {
                    var download = await logger.Session.DownloadPackageAsync(11);
                    Assert.Equal(DownloadPackageResult.ErrorReadingPackage, download.Item3);
                    Assert.Empty(download.Item1);
                    Assert.Equal(0u, logger.State.PackageLock);
                }
                finally
                {
                    GPPISV.IsSendGppiCommandRetryEnabled = true;
                }
            }
        }

        [Fact]
        public void A_prepared_file_length_that_is_not_a_multiple_of_8_is_read_whole()
        {
            using (var logger = StandInLogger.Connected())
            {
                var rld = Rld(logger.State.LoggerSerial, logger.State.SiteNumber, 150);
                logger.Server.Device.AddPackage(11, new DateTime(2024, 5, 1, 0, 30, 0), rld);
                logger.Session.PreparePackageFile(11, Belmeto.SymProCommon.Enums.PackageFileFormat.GoldenWord);

                // Five bytes past a whole number of 8-byte blocks.
                uint length = (uint)(rld.Length / 8 * 8 - 3);
                var bytes = logger.Session.ReadPreparedFile(11, length);
                Assert.Equal(rld.Take((int)length), bytes);
            }
        }
    }
}
