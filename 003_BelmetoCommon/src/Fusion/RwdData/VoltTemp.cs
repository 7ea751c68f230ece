/*
 * A timestamped voltage and temperature reading, listed in SdrData.VoltsTemps.
 */
using System;

namespace Belmeto.Common.Fusion.RwdData
{
    [Serializable]
    public class VoltTemp
    {
        public DateTime TimeStamp { get; set; }
        public decimal Volts { get; set; }
        public decimal Temp { get; set; }
    }
}
