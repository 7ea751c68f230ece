/*
 * Statistics for one channel at one timestamp, held as decimals and listed in SdrData.DataPoints.
 */
using System;

namespace Belmeto.Common.Fusion.RwdData
{
    [Serializable]
    public class DataPoint
    {
        public DateTime TimeStamp { get; set; }
        public byte Channel { get; set; }
        public decimal Average { get; set; }
        public decimal Sd { get; set; }
        public decimal Maximun { get; set; }
        public decimal Miniumn { get; set; }
    }
}
