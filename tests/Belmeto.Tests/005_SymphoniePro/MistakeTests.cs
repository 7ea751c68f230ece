using System;
using System.IO;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Tests.Parser;
using Xunit;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class MistakeTests
    {
        [Fact]
        public void A_reply_to_another_command_ends_in_WrongResponseException()
        {
            using (var logger = StandInLogger.Connected())
            {
                // The logger answers out of step: a reply of RESUME_EVENT_LOGGING to GET_TIME.
                logger.State.MisreplyCommand = 0x8000 + 19;
                GPPISV.IsSendGppiCommandRetryEnabled = false;
                try
                {
                    Assert.Throws<WrongResponseException>(() => logger.Session.GetTime());
                }
                finally
                {
                    GPPISV.IsSendGppiCommandRetryEnabled = true;
                    logger.State.MisreplyCommand = null;
                }
            }
        }

        [Fact]
        public async Task An_older_logger_without_adc_constants_or_package_locks_is_still_served()
        {
            using (var logger = StandInLogger.Connected())
            {
                var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rld");
                logger.Server.Device.AddPackage(3, new DateTime(2024, 5, 1), File.ReadAllBytes(RldBuilder.Write(path, logger.State.LoggerSerial, logger.State.SiteNumber)));
                File.Delete(path);
                logger.State.UnsupportedCommands.UnionWith(new ushort[] { 513, 515 });
                GPPISV.IsSendGppiCommandRetryEnabled = false;
                try
                {
                    var adc = logger.Session.GetAdcConstants();
                    Assert.Equal(65535u, adc.MaximumAdcValue);
                    Assert.Equal(5000000u, adc.AdcRefUv);

                    var download = await logger.Session.DownloadPackageAsync(3);
                    Assert.Equal(DownloadPackageResult.LockUnsupported, download.Item3);
                    Assert.Empty(new RawFileReader().ReadFile(download.Item1, false, false, null).Errors);
                }
                finally
                {
                    GPPISV.IsSendGppiCommandRetryEnabled = true;
                }
            }
        }
    }
}
