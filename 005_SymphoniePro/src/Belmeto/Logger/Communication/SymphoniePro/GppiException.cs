using System;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// Base of the errors of one GPPI exchange; Command is the request command that failed.
    /// </summary>
    public class GppiException : Exception
    {
        public GppiException()
        {
        }

        public GppiException(string message, ushort command)
            : base(message)
        {
            Command = command;
        }

        public GppiException(string message, ushort command, Exception inner)
            : base(message, inner)
        {
            Command = command;
        }

        public ushort Command { get; }

        /// <summary>
        /// The device status behind the failure, when one is known.
        /// </summary>
        public uint Error { get; protected set; }
    }
}
