/*
 * Base for data points tied to one logger channel, adding the channel number and abstract scaled
 * export, both as tabular text and as a GetScaledValuesResponse, computed with a sensor history
 * and a DailySVLogger.
 */
using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository
{
    public abstract class SVChannelDataPoint : DataPoint
    {
        #region Constructor
        protected SVChannelDataPoint()
        {
        }
        #endregion
        #region Fields
        private short _Channel;
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Unlike GetRawTabular, the scaled forms take the channel's SensorHistory and the logger
        /// as inputs.
        /// </summary>
        public abstract string GetScaledTabular(SensorHistory history, DailySVLogger lLogger, ExportMode exportMode, bool applyFilters);
        public abstract GetScaledValuesResponse GetScaledValues(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters);
        #endregion


        #region Properies
        public short Channel
        {
            get
            {
                return _Channel;
            }
            set { _Channel = value; }
        }
        #endregion
    }
}
