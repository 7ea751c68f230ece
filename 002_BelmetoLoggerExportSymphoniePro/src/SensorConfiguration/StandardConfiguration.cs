/*
 * Holds an analog sensor configuration's descriptions, scale, slope and units, alongside the
 * members inherited from the base configuration.
 */
using System.Diagnostics;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
    [DebuggerDisplay("{Description}")]
    public class StandardConfiguration : BaseSensorConfiguration
    {
        public string Description { get; set; }
        public string DescriptionShort { get; set; }
        public double Scale { get; set; }
        public double Slope { get; set; }
        public string Units { get; set; }
    }
}
