/*
 * Tunnel logger with settable tunnel id and log type, sending connection-state logs and raw JSON
 * messages asynchronously.
 */
namespace Belmeto.Common.Fusion.Logging.Tunnel
{
    using System.Threading.Tasks;

    public interface ITunnelLog
    {
        Task<ConnectionStateLog> SendConnectionStateLogAsync(ConnectionStateLog log);

        string TunnelId { get; set; }

        TunnelLogType LogType { get; set; }

        Task SendAsync(string jsonMessage);
    }
}
