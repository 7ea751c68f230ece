using Belmeto.Logger.Communication.SymphoniePro;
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
    }
}
