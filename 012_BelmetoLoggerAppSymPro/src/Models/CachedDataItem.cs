/*
 * Holds one cached value with its type tag and the local time it was last assigned.
 */
using System;

namespace Belmeto.LoggerApp.SymPro.Models
{
    [Serializable]
    public class CachedDataItem
    {
        object _value;

        public DateTime TimeStamp { get; set; }
        public CachedDeviceData.ItemType Type { get; set; }
        public object Value
        {
            get { return _value; }
            // Assigning Value restamps TimeStamp with local time.
            set
            {
                _value = value;
                TimeStamp = DateTime.Now;
            }
        }
    }
}
