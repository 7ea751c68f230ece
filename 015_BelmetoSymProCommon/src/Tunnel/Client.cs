/*
 * Holds two tunnel client version strings, 4.1.0 and 4.2.0, as constants.
 */
namespace Belmeto.SymProCommon.Tunnel
{
    public static class Client
    {
        public const string CientVersionSupportsCheckIn = "4.1.0";
        public const string ClientVersionSupportsExpandedLoggerInfo = "4.2.0";
    }
}
