using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;
using System;
using System.Linq;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    /// <summary>
    /// NOTE: The Sigma value is always a positive quantity.
    /// </summary>
    public class DataPointsSVVane : SVChannelDataPoint
    {
        #region Properties (4) 

        // Wind Vane
        public double GustDirection { get; set; }
        /// <summary>
        /// Stored as read; the sign is only forced positive on the scaled path, not on the raw
        /// tabular path.
        /// </summary>
        public double SD { get; set; }
        public double Average { get; set; }
       public Package Package { get; set; }


        #endregion Properties 

        #region Methods (5) 

        // Public Methods (5) 

        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            // Header order is Ave, Sigma, Gust, matching the order in which the tabular methods
            // write Average, SD, Gust.
            return "," + ConstructExportColumnHeader(sh, "Vane", "Ave", sh.UnitsString) +
              "," + ConstructExportColumnHeader(sh, "Vane", "Sigma", sh.UnitsString) +
              "," + ConstructExportColumnHeader(sh, "Vane", "Gust", sh.UnitsString);
        }

        /// <summary>
        /// Three empty columns, matching the three header columns.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return ",,,";
        }


        /// <summary>
        /// Belmeto modes add only the sensor offset; Apogee raw leaves directions as stored; other
        /// modes also add the boom angle, treating a missing angle as zero.
        /// </summary>
        public override GetScaledValuesResponse GetScaledValues(
          SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            GetScaledValuesResponse rslt = new GetScaledValuesResponse();
            rslt.Average = Average;
            rslt.SD = SD;
            rslt.GustDirection = GustDirection;
            switch (exportMode)
            {
                case ExportMode.BelmetoDaily:
                case ExportMode.BelmetoRaw:
                // The modulo wraps at 360, e.g. 350 + 20 gives 10; a negative sum stays negative
                // because C# % keeps the sign of the dividend, e.g. -30 % 360 is -30.
                rslt.Average = RawScaling.TransferFunction(rslt.Average, 1, History.Offset) % 360;
                rslt.GustDirection = RawScaling.TransferFunction(rslt.GustDirection, 1, History.Offset) % 360;
                break;
                case ExportMode.ApogeeRaw:
                break;
                default:
                rslt.Average = RawScaling.TransferFunction(rslt.Average, 1, History.Offset + (History.BoomAngle ?? 0)) % 360;
                rslt.GustDirection = RawScaling.TransferFunction(rslt.GustDirection, 1, History.Offset + (History.BoomAngle ?? 0)) % 360;
                break;
            }
            // Applied in every mode, including Apogee raw, after any direction scaling.
            rslt.SD = Math.Abs(rslt.SD);   // people want a positive number now
            return rslt;
        }

        /// <summary>
        /// Scales the Gust Direction, SD, and Average according to the export mode.
        /// </summary>
        public override string GetScaledTabular(
          SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            GetScaledValuesResponse rslt = GetScaledValues(History, Logger, exportMode, applyFilters);
            // Values are written with G9 so up to nine significant digits survive the round trip
            // through text.
            if (!Filtered || !applyFilters)
                return "," + rslt.Average.ToString("G9") + "," + rslt.SD.ToString("G9") + "," + rslt.GustDirection.ToString("G9");
            else
                return GetDPTabularBlank(exportMode);
        }
        /// <summary>
        /// Raw output skips both offsets and the absolute value, so SD may be negative here.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (!Filtered || !applyFilters)
                return "," + Average.ToString("G9") + "," + SD.ToString("G9") + "," + GustDirection.ToString("G9");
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
