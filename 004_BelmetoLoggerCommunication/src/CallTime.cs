/*
 * Holds the settings of one scheduled call and renders them as text: an enable flag, a mode, a day
 * of week, an interval in minutes and a time of day in minutes.
 */
namespace Belmeto.Logger.Communication
{
    using System;
    using System.Text;

    [Serializable]
    public class CallTime : BaseDomainType
    {
        public CallTime()
        {
        }

        public bool Enabled { get; set; }

        public byte Mode { get; set; }

        public byte CallDayOfWeek { get; set; }

        public ushort CallIntervalMin { get; set; }

        public ushort CallTimeOfDayInMin { get; set; }

        /// <summary>
        /// Emits one labelled line per property in declaration order, and the byte and ushort
        /// values are appended as plain numbers.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(Constants.Enabled + this.Enabled.ToString());
            builder.AppendLine(Constants.Mode + this.Mode);
            builder.AppendLine(Constants.CallDayOfWeek + this.CallDayOfWeek);
            builder.AppendLine(Constants.CallIntervalMin + this.CallIntervalMin);
            builder.AppendLine(Constants.CallTimeOfDayInMin + this.CallTimeOfDayInMin);
            return builder.ToString();
        }
    }
}
