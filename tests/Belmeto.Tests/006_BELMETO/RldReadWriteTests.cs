using System;
using System.IO;
using System.Linq;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.Parser
{
    public class RldReadWriteTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("rld-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void WrittenFileReadsBackEqual()
        {
            var path = RldBuilder.Write(Path.Combine(_dir, "a.rld"), 820612345, 42);

            var result = new RawFileReader().ReadFile(path, false, false, null);

            Assert.Empty(result.Errors);
            Assert.True(result.CorrectKey);
            Assert.Equal(FileHeader.PackageFileFormat.ENCRYPTED_BLANK, result.Header.Format);
            Assert.Equal(820612345u, result.Header.Source);
            Assert.Equal(42u, result.Header.SiteNumber);
            Assert.Equal(RldBuilder.DefaultStart.AddMinutes(30), result.Header.TimeStamp);
            var logger = result.RootPackage.DataPoints.OfType<DailySVLogger>().Single();
            Assert.Equal(42u, logger.SiteDesc.SiteNumber);
            Assert.Equal("Test site", logger.SiteDesc.SiteDescription);
            Assert.Equal((ushort)3, logger.IPack.PCBVersionNumber);
            var daily = result.RootPackage.DataPoints.OfType<DailyDigitalChannel>().Single();
            Assert.Equal(1, daily.Channel);
            Assert.Equal("Anemometer 80m", daily.Desc.Sensor.Description);
            Assert.Equal(600, daily.Rate.DataPointPeriodSec);
            Assert.Equal(80, daily.Desc.Sensor.Height);
            var points = result.RootPackage.DataPoints.OfType<AnemometerDataPoint>().ToList();
            Assert.Equal(new[] { 6.0, 7.0, 8.0 }, points.Select(p => p.Average));
            Assert.Equal(RldBuilder.DefaultStart.AddMinutes(10), points[0].TimeStamp);
            Assert.All(points, p => Assert.Equal(1, p.Channel));
            var evt = Assert.Single(result.RootPackage.Events);
            Assert.Equal(EventClass.Action, evt.EventClass);
            Assert.Equal((ushort)10, evt.EventCode);
            Assert.Equal(1700000000u, evt.Parameters[0]);
        }

        [Fact]
        public void CustomKeyFileReadsOnlyWithItsKey()
        {
            var key = new uint[] { 11, 22, 33, 44 };
            var bytes = RldBuilder.WithCustomKey(File.ReadAllBytes(RldBuilder.Write(Path.Combine(_dir, "b.rld"), 7, 9)), key);

            var right = new RawFileReader().ReadFile(bytes, false, false, key);
            var wrong = new RawFileReader().ReadFile(bytes, false, false, new uint[] { 1, 2, 3, 4 });

            Assert.Equal(FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM, right.Header.Format);
            Assert.True(right.CorrectKey);
            Assert.Equal(3, right.RootPackage.DataPoints.OfType<AnemometerDataPoint>().Count());
            Assert.False(wrong.CorrectKey);
            Assert.Null(wrong.RootPackage);
        }

        [Fact]
        public void ChangedSiteNumberIsWrittenAndReadBack()
        {
            var path = RldBuilder.Write(Path.Combine(_dir, "c.rld"), 7, 9);
            var read = new RawFileReader().ReadFile(path, false, false, null);

            new RawFileWriter().WriteFile(new ModifyRld().ChangeSiteNumber(read, 777), path);
            var again = new RawFileReader().ReadFile(path, false, false, null);

            Assert.Empty(again.Errors);
            Assert.Equal(777u, again.Header.SiteNumber);
            Assert.Equal(777u, again.RootPackage.DataPoints.OfType<DailySVLogger>().Single().SiteDesc.SiteNumber);
        }

        [Fact]
        public void DuplicatePointsAreRemovedWithAMessage()
        {
            var file = RldBuilder.Build(7, 9, RldBuilder.DefaultStart);
            file.RootPackage.DataPoints.Add(RldBuilder.Anemometer(RldBuilder.DefaultStart.AddMinutes(20), 1, 99));
            var path = Path.Combine(_dir, "d.rld");
            new RawFileWriter().WriteFile(file, path);

            var result = new RawFileReader().ReadFile(path, false, true, null);

            Assert.Equal("Channel 1", Assert.Single(result.DuplicateTimeStampMessages).DuplicateMessage);
            Assert.Equal(new[] { 6.0, 7.0, 8.0 }, result.RootPackage.DataPoints.OfType<AnemometerDataPoint>().Select(p => p.Average));
        }

        [Fact]
        public void PointsWithoutSensorHistoryOrAfterTheHeaderTimeAreErrors()
        {
            var file = RldBuilder.Build(7, 9, RldBuilder.DefaultStart);
            file.RootPackage.DataPoints.Add(RldBuilder.Anemometer(RldBuilder.DefaultStart.AddMinutes(40), 2, 5));
            var path = Path.Combine(_dir, "e.rld");
            new RawFileWriter().WriteFile(file, path);

            var result = new RawFileReader().ReadFile(path, false, false, null);

            Assert.True(result.MissingSensorHistory);
            Assert.True(result.DataPointsOutOfRange);
        }

        [Theory]
        [InlineData(3600, 0)]
        [InlineData(7200, 30)] // points at 00:40, 00:50 and 01:00, an odd hour at minute 0
        public void HourlyIntervalTimestampsAreRoundedDown(ushort periodSec, int startMinutes)
        {
            var file = RldBuilder.Build(7, 9, RldBuilder.DefaultStart.AddMinutes(startMinutes));
            file.RootPackage.DataPoints.OfType<DailyDigitalChannel>().Single().Rate.DataPointPeriodSec = periodSec;
            var path = Path.Combine(_dir, "f.rld");
            new RawFileWriter().WriteFile(file, path);

            var result = new RawFileReader().ReadFile(path, true, false, null);

            var points = result.RootPackage.DataPoints.OfType<AnemometerDataPoint>().ToList();
            Assert.Equal(3, points.Count);
            Assert.All(points, p => Assert.Equal(RldBuilder.DefaultStart, p.TimeStamp));
        }

        [Fact]
        public void ChildPackageHeaderIsReadAtItsOwnStart()
        {
            var root = RldBuilder.Package(7, RldBuilder.DefaultStart).Header;
            var child = RldBuilder.Package(8, RldBuilder.DefaultStart.AddHours(1), 5).Header;
            child.FileLength = (uint)child.Size;
            root.FileLength = (uint)(root.Size + child.Size);
            var bytes = root.ToBytes().Concat(child.ToBytes()).ToArray();

            var package = new RawFileReader().ReadPackage(bytes, 0);

            var read = Assert.Single(package.Children).Header;
            Assert.Equal(8u, read.Source);
            Assert.Equal(5u, read.SequenceNumber);
            Assert.Equal(RldBuilder.DefaultStart.AddHours(1), read.TimeStamp);
            Assert.Equal(new uint[] { 7, 8 }, package.GetAllGSUIDs());
        }
    }
}
