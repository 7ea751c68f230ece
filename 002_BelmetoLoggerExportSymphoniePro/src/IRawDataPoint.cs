/*
 * Declares a raw reading that pairs a settable sensor history and SVChannel value with a read-only
 * serial channel definition.
 */
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public interface IRawDataPoint
    {
        SensorHistory SensorHistory { get; set; }

        SVChannel Value { get; set; }

        SerialSensorChannelDefinition SerialChannelDefinition { get; }
    }
}
