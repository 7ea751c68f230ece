/*
 * Numbers tunnel response kinds: Unknown is 0, so a default value reads as Unknown, and each later
 * member takes the next integer in declaration order.
 */
namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// Defines the responses from Metlinx
    /// </summary>
    public enum TunnelResponseType
    {
        Unknown = 0,
        ConnectedLoggers,
        LoggerConnected,
        LoggerDisconnected,
        AuthOne,
        AuthTwo,
        AuthAcknowledgment,
        ExecuteMetlinkCommand,
        ConnectionHistory,
        Error,
        TunnelInfo,
        LoggerConnectionInUse,
        LoggerConnectionAvailable,
        LoggerConnectionActive
    }
}
