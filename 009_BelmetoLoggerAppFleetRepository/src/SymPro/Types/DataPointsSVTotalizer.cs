using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    /// <summary>
    /// Totalizers are rather specialized Accumulators.  In particular most Totalizers roll over to zero when starting an accumulation or starting a new log interval.
    /// This implies that the Totalizer value should be specifically related to the parameters under which it accumulates.
    /// When you scale a totalizer you are scaling the accumulated quantity, not the individual value.  
    /// </summary>
    public class DataPointsSVTotalizer : SVChannelDataPoint
    {
        #region Properties (2) 

        // Simple Totalizer
        public double Total { get; set; }
        public Package Package { get; set; }

        #endregion Properties 



        #region Methods (5) 

        // Public Methods (5) 

        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            // One leading comma so the header appends after the preceding columns; the single
            // column here must line up with the single value written by the tabular methods.
            return "," + ConstructExportColumnHeader(sh, "Totalizer", StringTable.LookupString(-835633345), sh.UnitsString);
        }

        /// <summary>
        /// A filtered totalizer still emits one empty column so the row keeps the same column count
        /// as the header.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return ",";
        }
        /// <summary>
        /// The Belmeto and Apogee raw modes pass the total through unscaled; every other mode
        /// multiplies the accumulated quantity by the sensor's scale factor with no offset.
        /// </summary>
        public override GetScaledValuesResponse GetScaledValues(SensorHistory History,
          DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            GetScaledValuesResponse rslt = new GetScaledValuesResponse();
            rslt.Total = Total;
            switch (exportMode)
            {
                case ExportMode.BelmetoDaily:
                case ExportMode.BelmetoRaw:
                case ExportMode.ApogeeRaw:
                  break;
                default:
                  // Offset is zero because an offset on an accumulated total would be added once
                  // per interval rather than per reading.
                  rslt.Total = RawScaling.TransferFunction(rslt.Total, History.ScaleFactor, 0);
                  break;
            }
            return rslt;
        }

        /// <summary>
        /// Scaling runs before the filter check, so a filtered point is still scaled and then
        /// discarded in favour of a blank column.
        /// </summary>
        public override string GetScaledTabular(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            GetScaledValuesResponse rslt = GetScaledValues(History, Logger, exportMode, applyFilters);
            // Filters only blank the value when both the point is flagged and the caller asks for
            // filtering.
            if (!Filtered || !applyFilters)
                return "," + rslt.Total.ToString("G9");
            else
                return GetDPTabularBlank(exportMode);
        }
        /// <summary>
        /// Writes the stored total directly, with no scaling in any export mode.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (!Filtered || !applyFilters)
                return "," + Total.ToString("G9");
            else
                return GetDPTabularBlank(exportMode);
        }

        #endregion Methods 

        #region Properties (1)

        /// <summary>
        /// The broad class that this data point reading falls into
        /// </summary>
        public override DataPointClass Class
        {
            get { return DataPointClass.Measurements; }
        }

        #endregion Properties 
    }
}
