/*
 * Abstract base for a channel-based data point that adds a channel number and an export channel to
 * DataPoint. Subclasses must implement two methods that turn a sensor history and a daily logger
 * into a scaled tabular row and scaled statistical values.
 */
namespace Belmeto.Logger.Repository.SymphoniePro
{
    using Belmeto.Logger.Repository.SymphoniePro.Types;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;

    public abstract class SVChannelDataPoint : DataPoint
    {
        private short _channel;
        private short _exportChannel;

        public abstract string GetScaledTabular(SensorHistory history, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger lLogger, Belmeto.SymProCommon.Enums.ExportMode exportMode, bool applyFilters);
        /// <summary>
        /// The three Modbus-related parameters default to NotApplicable, so callers without a
        /// Modbus source can omit them.
        /// </summary>
        public abstract DataPoint.ScaledStatisticalValues GetScaledValues(SensorHistory history, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger logger, Belmeto.SymProCommon.Enums.ExportMode exportMode, bool applyFilters, 
            ModbusDataType modbusDataType = ModbusDataType.NotApplicable, ScaleDivisor scaleDivisor = ScaleDivisor.NotApplicable, ScaleDataType scaleDataType = ScaleDataType.NotApplicable);

        public short Channel
        {
            get { return this._channel; }
            set { _channel = value; }
        }

        public short ExportChannel
        {
            get 
            {
                // Zero counts as "not set". For example, with Channel 5 and ExportChannel never
                // assigned, this returns 5; after ExportChannel = 12 it returns 12. Assigning 0
                // brings back the fallback.
                if(_exportChannel == 0)
                    return this._channel;
                else
                    return this._exportChannel;
            }
            set { _exportChannel = value; }
        }
    }
}
