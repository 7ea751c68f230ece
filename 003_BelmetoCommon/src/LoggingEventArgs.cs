/*
 * Event data holding a log message and an optional exception; the parameterless constructor chains
 * down to an empty message and a null exception.
 */
using System;

namespace Belmeto.Common
{
    public class LoggingEventArgs : EventArgs
    {
        public LoggingEventArgs() : this(String.Empty) {}

        public LoggingEventArgs(string message) : this(message, null) {}

        public LoggingEventArgs(string message, Exception exception)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; set; }
        public Exception Exception { get; set; }
    }
}
