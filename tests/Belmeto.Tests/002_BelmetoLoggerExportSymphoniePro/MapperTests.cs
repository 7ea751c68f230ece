using System;
using System.IO;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Tests.Parser;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.Export
{
    public class MapperTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("mapper-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void PackageAndSensorHistoriesMapToRepositoryObjects()
        {
            var path = RldBuilder.Write(Path.Combine(_dir, "m.rld"), 820600042, 42);
            var read = new RawFileReader().ReadFile(path, false, false, null).RootPackage;
            var loggerDaily = Mapper.MapDP(read.DataPoints.OfType<DailySVLogger>().Single(), 5);

            var package = Mapper.MapToSymphoniePackage(read);
            var digital = Mapper.MapToSymphonieSensorHistory(read.DataPoints.OfType<DailyDigitalChannel>().Single(), loggerDaily);

            Assert.Equal(820600042, package.SerialNumber);
            Assert.Equal(1, package.Number);
            Assert.Equal(RldBuilder.LoggerComponentType, package.ComponentType);
            Assert.Equal(RldBuilder.DefaultStart, package.TimeStamp);
            Assert.Equal(5, loggerDaily.PackageID);
            Assert.Equal(42, loggerDaily.SiteNumber);
            Assert.Equal(1, digital.Channel);
            Assert.Equal(1, digital.ExportChannel);
            Assert.Equal("Anemometer 80m", digital.Description);
            Assert.Equal(0.765, digital.ScaleFactor, 6);
            Assert.Equal(0.35, digital.Offset, 6);
            Assert.Equal(80m, digital.Height);
        }

        [Fact]
        public void VaneWithOffsetTakesMountingAngleAndOffsetApart()
        {
            var read = RldBuilder.Build(820600042, 42, RldBuilder.DefaultStart).RootPackage;
            var loggerDaily = Mapper.MapDP(read.DataPoints.OfType<DailySVLogger>().Single(), 0);
            var vane = new DailyAnalogChannel { Channel = 13, TimeStamp = RldBuilder.DefaultStart };
            vane.Rate.DataType = SVDataType.VaneWithOffset;
            vane.Desc.Sensor.Offset = 12;
            // The offset 1.2345 is packed as 12345 (0x3039, little-endian) behind 8 characters of units.
            vane.Desc.Units = "deg     " + (char)0x39 + (char)0x30;

            var history = Mapper.MapToSymphonieSensorHistory(vane, loggerDaily);

            Assert.Equal(12, history.VaneMountingAngle);
            Assert.Equal(1.2345, history.Offset, 6);
            Assert.Equal("deg", history.Units);
        }
    }
}
