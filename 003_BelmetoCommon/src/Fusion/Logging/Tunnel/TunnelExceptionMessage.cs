/*
 * Holds an exception's message and stack trace, with a UTC timestamp and the tunnel id.
 */
using System;

namespace Belmeto.Common.Fusion.Logging.Tunnel
{
    public class TunnelExceptionMessage
    {
        public string TunnelId { get; set; }

        public DateTime TimestampUtc { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
    }
}
