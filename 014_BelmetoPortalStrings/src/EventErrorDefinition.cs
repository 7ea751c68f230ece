using System;

namespace Belmeto.PortalStrings
{
    /// <summary>
    /// One entry of the event/error definitions JSON: the definition text of an event class and
    /// code, and for faults of one error code. Read by StringsManager.GetEventErrorDefinition.
    /// </summary>
    public class EventErrorDefinition
    {
        public Nullable<Int32> EventClass { get; set; }

        public Nullable<Int32> EventCode { get; set; }

        public Nullable<Int32> ErrorCode { get; set; }

        public string Definition { get; set; }
    }
}
