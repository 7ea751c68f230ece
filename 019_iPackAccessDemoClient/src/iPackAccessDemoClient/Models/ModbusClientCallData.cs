using System;
using System.Globalization;

namespace iPackAccessDemoClient.Models
{
    /// <summary>
    /// One Read Input Registers request of a block read: its range and, when it was timed, when it
    /// started and ended.
    /// </summary>
    public class ModbusClientCallData
    {
        public string Description { get; set; }
        public ushort StartingAddress { get; set; }
        public int NumberOfRegisters { get; set; }
        public DateTime? StartTimestamp { get; set; }
        public DateTime? EndTimestamp { get; set; }

        /// <summary>Milliseconds from start to end; empty for a call that was not timed.</summary>
        public string Duration
        {
            get
            {
                if (!StartTimestamp.HasValue || !EndTimestamp.HasValue)
                    return string.Empty;
                return (EndTimestamp.Value - StartTimestamp.Value).TotalMilliseconds.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
