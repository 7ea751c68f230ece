/*
 * Carries per-connection totals: protocol type, transmitted and received byte counts and a
 * duration, as plain public fields.
 */
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
    public class ConnectionStatistics
    {
		public ConnectionStatistics()
        {
        }
        public ConnectionProtocol ConnectionType { get; set; }
        public uint TxByteCount;
        public uint RxByteCount;
        public uint Duration;
    }
}
