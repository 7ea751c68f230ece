/*
 * Pairs a channel with a timestamp; with no Equals override, keys holding equal values still
 * compare by reference.
 */
using System;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    public class DataPointKey
    {
        public DataPointKey(short channel, DateTime timestamp)
        {
            
            Channel = channel;
            TimeStamp = timestamp;
        }

        public DateTime TimeStamp { get; set; }
        public short Channel { get; set; }
    }
}
