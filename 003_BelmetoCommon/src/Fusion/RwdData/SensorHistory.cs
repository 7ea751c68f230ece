/*
 * One sensor configuration entry for a channel from a given time, including its scale factor,
 * offset and units.
 */
using System;

namespace Belmeto.Common.Fusion.RwdData
{
    [Serializable]
    public class SensorHistory
    {
        public DateTime TimeStamp { get; set; }
        public byte Channel { get; set; }
        public SensorType Type { get; set; }
        public string Description { get; set; }
        public string SerialNumber { get; set; }
        public string Height { get; set; }
        public double ScaleFactor { get; set; }
        public double Offset { get; set; }
        public string Units { get; set; }
    }
}
