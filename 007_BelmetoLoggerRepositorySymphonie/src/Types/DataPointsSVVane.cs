/*
 * Holds one stored direction record (an average, a standard deviation and a gust direction) and
 * turns it into export values. GetScaledValues branches on the history's data type and the export
 * mode, adding mounting and boom angles and wrapping with % 360. GetRawTabular writes the three
 * stored values unscaled. The header, placeholder and scaled-tabular methods always throw
 * NotSupportedException, so callers must use the formatter named in each Obsolete attribute.
 */
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class DataPointsSVVane : SVChannelDataPoint
    {
        private double _GustDirection;
        private double _SD;
        private double _Average;
        private Package _Package;

        public DataPointsSVVane() { }

        public double GustDirection
        {
            get { return _GustDirection; }
            set { _GustDirection = value; }
        }

        public double SD
        {
            get { return _SD; }
            set { _SD = value; }
        }

        public double Average
        {
            get { return _Average; }
            set { _Average = value; }
        }

        public Package Package
        {
            get { return _Package; }
            set { _Package = value; }
        }

        [Obsolete("Use VaneFormatter.GetColumnHeaders")]
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259406));
        }

        [Obsolete("Use VaneFormatter.GetPlaceHolder")]
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259445));
        }

        /// <summary>
        /// Works on a copy of all three values, so the stored fields stay as loaded. For an Anem
        /// data type the gust direction is cleared first, and the SD is made non-negative at the
        /// end in every mode.
        /// </summary>
        public override DataPoint.ScaledStatisticalValues GetScaledValues(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters, ModbusDataType modbusDataType = ModbusDataType.Unknown, ScaleDivisor scaleDivisor = ScaleDivisor.Unknown,
            ScaleDataType scaleDataType = ScaleDataType.Default)
        {
            var scaledValues = new DataPoint.ScaledStatisticalValues
            {
                Average = Average,
                Sd = SD,
                GustDirection = GustDirection
            };
            // The clearing runs before the mode switch, so even Xml exports report a 0.0 gust
            // direction for Anem histories. The later Anem branch leaves it at zero.
            if (history.DataType == (short)SVDataType.Anem)
            {
                scaledValues.GustDirection = 0.0;
            }
            // Raw and Scm use a factor of 1.0 and an offset of 0.0, so no mounting or boom angle
            // is added; only the % 360 wrap applies.
            if (exportMode == ExportMode.Raw || exportMode == ExportMode.Scm)
            {
                // C# % on doubles keeps the sign of the dividend. A transfer result of 370 becomes
                // 10, but -10 stays -10 rather than 350, so results lie strictly between -360 and
                // 360.
                scaledValues.Average = RawScaling.TransferFunction(scaledValues.Average, 1.0, 0.0) % 360.0;
                scaledValues.GustDirection = RawScaling.TransferFunction(scaledValues.GustDirection, 1.0, 0.0) % 360.0;
            }
            else if (exportMode != ExportMode.Xml)
            {
                if (history.DataType == (short)SVDataType.Anem)
                {
                    // Anem histories offset the average by history.Offset plus BoomAngle, with a
                    // null boom angle counting as 0.0. VaneMountingAngle is not used here, and the
                    // gust direction, already zeroed, is left alone.
                    scaledValues.Average = (RawScaling.TransferFunction(scaledValues.Average, 1.0, history.Offset + (history.BoomAngle ?? 0.0)) % 360.0);
                }
                else
                {
                    // Other data types offset both the average and the gust direction by
                    // VaneMountingAngle plus BoomAngle, again counting a null boom angle as 0.0,
                    // then wrap each with % 360.
                    scaledValues.Average = (RawScaling.TransferFunction(scaledValues.Average, 1.0, history.VaneMountingAngle + (history.BoomAngle ?? 0.0)) % 360.0);
                    scaledValues.GustDirection = (RawScaling.TransferFunction(scaledValues.GustDirection, 1.0, history.VaneMountingAngle + (history.BoomAngle ?? 0.0)) % 360.0);
                }
            }
            // Applied in every mode, Xml included, so a stored SD of -2.5 is exported as 2.5.
            scaledValues.Sd = Math.Abs(scaledValues.Sd);
            return scaledValues;
        }

        [Obsolete("Use VaneFormatter.FormatScaledDataPoint")]
        public override string GetScaledTabular(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259486));
        }

        /// <summary>
        /// Unfiltered points yield the average, SD and gust direction, each preceded by the same
        /// resource string and formatted with the same resource format. When Filtered and
        /// applyFilters are both true, a different single resource string is returned in their
        /// place.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (!(Filtered & applyFilters))
            {
                return ResourceStrings.GetString(-256261333) + Average.ToString(ResourceStrings.GetString(-256260313)) + ResourceStrings.GetString(-256261333) + SD.ToString(ResourceStrings.GetString(-256260313)) + ResourceStrings.GetString(-256261333) + GustDirection.ToString(ResourceStrings.GetString(-256260313));
            }
            else
            {
                return ResourceStrings.GetString(-256259536);
            }
        }

        public override DataPoint.DataPointClass Class => DataPoint.DataPointClass.Measurements;
    }
}
