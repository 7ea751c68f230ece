/*
 * Pairs a timestamp with a text message about a duplicated data point; the constructor sets both
 * and they stay writable.
 */
using System;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable()]
    public class DuplicateDataPointMessage
    {
        public DuplicateDataPointMessage(DateTime timestamp, string duplicateMessage)
        {
            TimeStamp = timestamp;
            DuplicateMessage = duplicateMessage;
        }

        public DateTime TimeStamp { get; set; }
        public string DuplicateMessage { get; set; }
    }
}
