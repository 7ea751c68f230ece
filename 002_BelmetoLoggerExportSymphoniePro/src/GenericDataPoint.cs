/*
 * Bundles a parsed generic raw data point with its sensor history and serial channel definition,
 * and exposes the point through both a typed property and IRawDataPoint.
 */
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Parser.SymphoniePro;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class GenericDataPoint : SampleDataPoint, IRawDataPoint
    {
        public GenericDataPoint(GenericRawDataPoint dp, SensorHistory sh, SerialSensorChannelDefinition serialChannelConfig) : base(sh)
        {
            Value = dp;
            SerialChannelDefinition = serialChannelConfig;
        }

        /// <summary>
        /// Hides the base Value with a typed one.
        /// </summary>
        public new GenericRawDataPoint Value { get; set; }
        public SerialSensorChannelDefinition SerialChannelDefinition { get; }

        /// <summary>
        /// The as cast stores null for any SVChannel that isn't a GenericRawDataPoint.
        /// </summary>
        SVChannel IRawDataPoint.Value { get => Value; set => Value = (value as GenericRawDataPoint); }
    }
}
