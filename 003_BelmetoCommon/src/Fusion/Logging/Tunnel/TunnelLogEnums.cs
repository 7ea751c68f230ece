/*
 * Defines tunnel connection kinds and tunnel log kinds, each numbered from one.
 */
namespace Belmeto.Common.Fusion.Logging.Tunnel
{
    public enum TunnelConnectionType
    {
        Logger = 1,
        Client = 2
    }

    public enum TunnelLogType
    {
        ConnectionState = 1,
        HealthCheckAction = 2
    }
}
