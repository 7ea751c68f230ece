/*
 * Tunnel log for a connection state change. TunnelLog.SendConnectionStateLogAsync sets TunnelId
 * and LogType itself, so callers fill only the rest.
 */
using System;
namespace Belmeto.Common.Fusion.Logging.Tunnel
{
    [Serializable]
    public class ConnectionStateLog : BaseTunnelLog
    {
        public TunnelConnectionType ConnectionType { get; set; }
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public int LoggerSn { get; set; }
        public ConnectionState State { get; set; }
        public System.UInt32 ConnectionDurationMs { get; set; }
    }
}
