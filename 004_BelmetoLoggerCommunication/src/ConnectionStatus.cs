/*
 * States a single connector can report, stored as a byte; Unknown is zero, the default.
 */
namespace Belmeto.Logger.Communication
{
    public enum ConnectionStatus : byte
    {
        Unknown      = 0,
        Disconnected = 1,
        Available    = 2,
        Active       = 3,
        InUse        = 4,
        Unavailable  = 5,
        Connecting   = 6,
        InUseByOther = 7,
        Closed       = 8
    }
}
