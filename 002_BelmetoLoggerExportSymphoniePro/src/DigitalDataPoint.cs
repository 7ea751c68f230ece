/*
 * Wraps a raw anemometer reading with its sensor history so it can be handled as an IRawDataPoint.
 */
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.PortalStrings;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class DigitalDataPoint : SampleDataPoint, IRawDataPoint
    {
        public DigitalDataPoint(AnemometerRawDataPoint dp, SensorHistory sh) : base(sh)
        {
            Value = dp;
        }

        public AnemometerRawDataPoint Value { get; set; }

        /// <summary>
        /// Each read builds a new definition that describes the value as an unsigned 16-bit
        /// integer.
        /// </summary>
        public SerialSensorChannelDefinition SerialChannelDefinition =>
            new SerialSensorChannelDefinition() {DataType = ModbusDataType.UnsignedInteger16Bit};

        SVChannel IRawDataPoint.Value
        {
            get => Value;
            // Assigning any channel that is not an AnemometerRawDataPoint through the interface
            // stores null, because of the as cast.
            set => Value = value as AnemometerRawDataPoint;
        }
    }
}
