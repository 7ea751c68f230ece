/*
 * Exception type for a failed send that keeps the command number and the underlying cause.
 */
using System;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    public class SendFailedException : GppiException
    {
        public SendFailedException(string message, ushort command, Exception inner)
            : base(message, command, inner)
        {
        }
    }
}
