using System.Linq;
using Belmeto.Logger.Communication;
using Belmeto.SymProCommon;
using Xunit;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class FirmwareTests
    {
        /// <summary>A format-2 image file: 32-byte header (name, version, target, image length, CRC) and the image.</summary>
        private static FirmwareFile Image(int imageLength)
        {
            var bytes = new byte[32 + imageLength];
            bytes[0] = 2;
            Conversion.StrToBytesNull("IPACK", 13).CopyTo(bytes, 1);
            Conversion.UIntToBytes(10412).CopyTo(bytes, 14);
            Conversion.UIntToBytes((uint)imageLength).CopyTo(bytes, 21);
            for (int i = 32; i < bytes.Length; i++)
                bytes[i] = (byte)(i * 7);
            ushort crc = CyclicRedundancyChecker.CalculateCrc(bytes, 0, 29);
            Conversion.UShortToBytes(crc).CopyTo(bytes, 30);
            return new FirmwareFile
            {
                Name = "IPACK.bin",
                FileFormatNumber = 2,
                VersionNumber = 10412,
                ImageLength = (uint)imageLength,
                Length = (uint)bytes.Length,
                CyclicRedundancyCheck = crc,
                AllBytes = bytes,
                GetFileHeaderBytesFunc = all => all ? bytes : bytes.Skip(32).ToArray()
            };
        }

        [Fact]
        public void Image_is_stored_and_the_tower_upload_runs_and_stops()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;
                var image = Image(900);

                Assert.Equal(FwStoreResult.Success, session.StoreFirmwareImage(image));
                Assert.Equal(image.AllBytes, logger.State.Firmware.Image);
                Assert.Equal(FirmwareFileLoadOrOpenStatus.StatusOptions.StatusOk, session.OpenOrLoadFwFile(image).Status);

                session.FwSetUploadState(FwUploadState.PerformUpgrade);
                Assert.Equal(FwUploadState.PerformUpgrade, session.FwGetUploadState());

                session.FwStartTowerUpload(600);
                var status = session.GetFirmwareUpdateStatus(true);
                Assert.Equal(25, status.PercentComplete);
                Assert.Equal(10412u, status.Descriptor.FwVersion);
                Assert.True(logger.State.FirmwareUploadRunning);

                session.FwStopTowerUpload();
                Assert.False(logger.State.FirmwareUploadRunning);
                Assert.Equal(logger.Server.Device.IdleProcess, (byte)session.GetFirmwareUpdateStatus(true).ActiveProcess);
            }
        }
    }
}
