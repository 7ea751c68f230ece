/*
 * Holds one stored average reading from an analog channel and turns it into export values.
 * GetScaledValues picks a scaling chain by export mode. It reads the ADC reference voltage and
 * maximum from the logger, and the SCM type, scale factor and offset from the sensor history.
 * GetRawTabular writes the unscaled average as text. The header, placeholder and scaled-tabular
 * methods always throw NotSupportedException, so callers must use the formatter named in each
 * Obsolete attribute.
 */
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class DataPointsSVSimple : SVChannelDataPoint
    {
        /// <summary>
        /// Stored average as loaded. GetScaledValues scales a copy and never writes this field, so
        /// calls in different modes all start from the same value.
        /// </summary>
        private double _Average;
        private Package _Package;

        public DataPointsSVSimple() { }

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

        [Obsolete("Use SimpleAnalogFormatter.GetColumnHeaders")]
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259113));
        }

        [Obsolete("Use SimpleAnalogFormatter.GetPlaceHolder")]
        public static string GetDPTabularBlankGenericFiller(ExportMode exportMode)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259168));
        }

        /// <summary>
        /// Each mode adds one step to the one before. Raw converts the stored value to volts. Scm
        /// then applies SCM scaling. Every other mode except Xml also runs the transfer function
        /// with the history's scale factor and offset. Xml returns the stored average untouched.
        /// </summary>
        public override DataPoint.ScaledStatisticalValues GetScaledValues(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters, ModbusDataType modbusDataType = ModbusDataType.Unknown, ScaleDivisor scaleDivisor = ScaleDivisor.Unknown,
            ScaleDataType scaleDataType = ScaleDataType.Default)
        {
            // Only Average is set in the result; no other statistic in ScaledStatisticalValues is
            // filled here.
            var scaledValues = new DataPoint.ScaledStatisticalValues
            {
                Average = Average
            };
            // Channels below 20 are scaled as SCM type 0 whatever the history records. For
            // example, channel 5 with SCMType 3 uses 0, while channel 20 with SCMType 3 keeps 3. A
            // null SCMType on channel 20 or above is passed through as null.
            byte? sm_type = history.SCMType;
            if (history.Channel < 20)
            {
                sm_type = 0;
            }
            switch (exportMode) {
            case ExportMode.Raw:
                scaledValues.Average = RawScaling.RawToVolts(scaledValues.Average, logger.ADCRefVoltage, logger.ADCMaxValue);
                break;

            case ExportMode.Scm:
                scaledValues.Average = RawScaling.SCMScale(RawScaling.RawToVolts(scaledValues.Average, logger.ADCRefVoltage, logger.ADCMaxValue), sm_type);
                break;

            case ExportMode.Xml:
                //nop
                break;

            // Any mode not named above gets the full volts, SCM and transfer chain, not just one
            // specific mode.
            default:
                scaledValues.Average = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(scaledValues.Average, logger.ADCRefVoltage, logger.ADCMaxValue), sm_type), history.ScaleFactor,
                    history.Offset);
                break;
        }
            return scaledValues;
        }

        [Obsolete("Use SimpleAnalogFormatter.FormatScaledDataPoint")]
        public override string GetScaledTabular(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-256259209));
        }

        /// <summary>
        /// The value is written only when the point is not filtered or filters are off. With
        /// Filtered and applyFilters both true, the result is the leading resource string alone,
        /// which keeps the slot but drops the number.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (!(Filtered & applyFilters))
            {
                // The number is formatted with a format string looked up from resources, so the
                // digits shown depend on that resource, not on this code.
                return ResourceStrings.GetString(-256261333) + Average.ToString(ResourceStrings.GetString(-256260313));
            }
            else
            {
                return ResourceStrings.GetString(-256261333);
            }
        }

        /// <summary>
        /// Reported as a measurement point, the same class the totalizer and vane types return.
        /// </summary>
        public override DataPoint.DataPointClass Class => DataPoint.DataPointClass.Measurements;
    }
}
