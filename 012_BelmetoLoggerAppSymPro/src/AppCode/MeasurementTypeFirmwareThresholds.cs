using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// Measurement types whose logging depends on the logger firmware.
    /// </summary>
    public enum eMeasurementType
    {
        eMTMaximum
    }

    /// <summary>
    /// The lowest logger firmware number (as StringsManager.GetFirmwareName reads it) that logs
    /// each measurement type; 20600 (2.6.0) is the release ChannelDataTypeFirmwareThresholdValidator
    /// names for the newer data types.
    /// </summary>
    public class MeasurementTypeFirmwareThresholds
    {
        private readonly Dictionary<eMeasurementType, uint> thresholds = new Dictionary<eMeasurementType, uint>
        {
            { eMeasurementType.eMTMaximum, 20600 }
        };

        public uint this[eMeasurementType measurementType] => thresholds[measurementType];
    }
}
