/*
 * Tunnel client request kinds; Unknown is 0 and later members number up in order, so reordering
 * changes values.
 */
namespace Belmeto.SymProCommon.Tunnel
{
    public enum ClientRequestType
    {
        Unknown = 0,
        ConnectedLoggers,
        ExecuteMetlinkCommand,
        AuthOne,
        AuthTwo,
        ConnectionHistory,
        SetClientInfo,
        GetTunnelInfo,
        RequestLoggerUse,
        ReleaseLoggerUse,
        Disconnect
    }
}
