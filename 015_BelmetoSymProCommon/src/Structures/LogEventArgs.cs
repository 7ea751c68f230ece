/*
 * Event data for a log entry of kind action, exception or info.
 */
using System;

namespace Belmeto.SymProCommon.Structures
{
    public class LogEventArgs : EventArgs
    {
        public enum LogType
        {
            Action,
            Exception,
            Info
        }

        public LogType Type;
        public string Message;
        public Exception Exception;

        /// <summary>
        /// Exception form: Message is set to empty, not null.
        /// </summary>
        public LogEventArgs(LogType typ, Exception ex)
        {
            Type = typ;
            Message = string.Empty;
            Exception = ex;
        }

        /// <summary>
        /// Message form: Exception is null.
        /// </summary>
        public LogEventArgs(LogType typ, string msg)
        {
            Type = typ;
            Message = msg;
            Exception = null;
        }
    }
}
