/*
 * Exception type for a receive timeout that carries a message and the related command number.
 */
namespace Belmeto.Logger.Communication.SymphoniePro
{
    public class ReceiveTimeoutException : GppiException
    {
        public ReceiveTimeoutException()
        {

        }

        public ReceiveTimeoutException(string message, ushort command)
            : base(message, command)
        {
        }
    }
}
