using System.Linq;
using Belmeto.Logger.Communication.SymphoniePro;
using Xunit;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class SecurityTests
    {
        [Fact]
        public void Unlock_succeeds_with_the_logger_pin_and_fails_with_another()
        {
            using (var logger = StandInLogger.Connected())
            {
                Assert.Equal(0u, logger.Session.Unlock(logger.State.Pin));

                // A status answer is retried four times with pauses; one attempt shows the result.
                GPPISV.IsSendGppiCommandRetryEnabled = false;
                try
                {
                    Assert.Equal(31301u, logger.Session.Unlock(logger.State.Pin + 1));
                    Assert.Equal(4, logger.State.AttemptsRemaining);

                    // A logger that needs no PIN answers "not required": unlocked.
                    logger.State.PinRequired = false;
                    Assert.Equal(0u, logger.Session.Unlock(logger.State.Pin + 1));
                }
                finally
                {
                    GPPISV.IsSendGppiCommandRetryEnabled = true;
                }
            }
        }

        [Fact]
        public void Pin_and_encryption_key_are_set_and_shown_in_the_security_status()
        {
            using (var logger = StandInLogger.Connected())
            {
                logger.State.PinRequired = false;
                Assert.False(logger.Session.GetSecurityStatus().PINEnabled);

                logger.Session.SetPIN(4321);
                Assert.Equal(0u, logger.Session.Unlock(4321));

                var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
                logger.Session.SetEncryptionKey(key);
                Assert.Equal(key, logger.State.EncryptionKey);

                var status = logger.Session.GetSecurityStatus();
                Assert.True(status.PINEnabled);
                Assert.True(status.EncryptionEnabled);
            }
        }
    }
}
