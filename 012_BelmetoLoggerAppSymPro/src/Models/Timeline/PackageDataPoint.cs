/*
 * Immutable reading of one value on one channel at one time; the constructor fixes all three in
 * readonly fields, and read-only properties expose them.
 */
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    using System;

    #nullable enable
    public class PackageDataPoint
    {

        private readonly short channelNumber;
        private readonly System.DateTime timeStamp;
        private readonly float value;
        public PackageDataPoint(Int16 channelNumber, DateTime timeStamp, float value)
        {
            this.channelNumber = channelNumber;
            this.timeStamp = timeStamp;
            this.value = value;
        }

        public short ChannelNumber
        {
            get { return channelNumber; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public float Value
        {
            get { return value; }
        }
    }
}
