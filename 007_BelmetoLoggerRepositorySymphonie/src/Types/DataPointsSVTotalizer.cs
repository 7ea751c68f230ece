/*
 * Holds one stored running total for a channel and exposes it for export. GetScaledValues applies
 * only the history's scale factor, with a zero offset, and only outside the Raw, Scm and Xml
 * modes. It has no volt or SCM step like the analog type. GetRawTabular writes the unscaled total.
 * The header, placeholder and scaled-tabular methods always throw, pointing callers to the
 * formatter named in their Obsolete attributes.
 */
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class DataPointsSVTotalizer : SVChannelDataPoint
    {
        /// <summary>
        /// Unscaled total; GetScaledValues works on a copy, so this stays as loaded.
        /// </summary>
        public double Total { get; set; }

        public Package Package { get; set; }

        public DataPointsSVTotalizer() { }

        [Obsolete("Use TotalizerFormatter.GetColumnHeaders")]
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259267));
        }

        [Obsolete("Use TotalizerFormatter.GetPlaceHolder")]
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259309));
        }

        /// <summary>
        /// Any mode other than Raw, Scm and Xml passes the total through the transfer function with
        /// history.ScaleFactor and a fixed offset of 0.0, so history.Offset never shifts a total.
        /// Raw, Scm and Xml return the stored total unchanged.
        /// </summary>
        public override DataPoint.ScaledStatisticalValues GetScaledValues(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters, ModbusDataType modbusDataType = ModbusDataType.Unknown, ScaleDivisor scaleDivisor = ScaleDivisor.Unknown,
            ScaleDataType scaleDataType = ScaleDataType.Default)
        {
            // Only Total is set in the result; no other statistic is filled here.
            var scaledValues = new DataPoint.ScaledStatisticalValues
            {
                Total = Total
            };
            if (exportMode != ExportMode.Raw && exportMode != ExportMode.Scm && exportMode != ExportMode.Xml)
            {
                scaledValues.Total = RawScaling.TransferFunction(scaledValues.Total, history.ScaleFactor, 0.0);
            }
            return scaledValues;
        }

        [Obsolete("Use TotalizerFormatter.FormatScaledDataPoint")]
        public override string GetScaledTabular(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259353));
        }

        /// <summary>
        /// With Filtered and applyFilters both true, only the leading resource string is returned,
        /// keeping the slot without a value. Otherwise that string is followed by the total,
        /// formatted with the resource format.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (!(Filtered & applyFilters))
            {
                return ResourceStrings.GetString(-256261333) + Total.ToString(ResourceStrings.GetString(-256260313));
            }
            else
            {
                return ResourceStrings.GetString(-256261333);
            }
        }

        public override DataPoint.DataPointClass Class => DataPoint.DataPointClass.Measurements;
    }
}
