/*
 * Fields shared by tunnel log messages: tunnel id and message kind.
 */
namespace Belmeto.Common.Fusion.Logging.Tunnel
{
    public class BaseTunnelLog
    {
        public string TunnelId { get; set; }

        public TunnelLogType LogType { get; set; }
    }
}
