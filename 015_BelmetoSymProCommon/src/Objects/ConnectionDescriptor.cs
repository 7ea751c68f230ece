using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.SymProCommon.Objects
{
    /// <summary>
    /// A connection expected from a site's schedule: how it comes, when it starts and how long it
    /// lasts. An empty descriptor (no protocol, no start) means none is expected.
    /// </summary>
    [Serializable()]
    public class ConnectionDescriptor
    {
        public ConnectionProtocol? Protocol { get; set; }
        public DateTime? Start { get; set; }
        public uint DurationSec { get; set; }
    }
}
