/*
 * One timestamped event with its type and id, listed in SdrData.EventLogs.
 */
using System;

namespace Belmeto.Common.Fusion.RwdData
{
    [Serializable]
    public class EventLog
    {
        public DateTime TimeStamp { get; set; }
        public EventType Type { get; set; }
        public int EventId { get; set; }
    }
}
