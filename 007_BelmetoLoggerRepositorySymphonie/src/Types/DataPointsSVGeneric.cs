/*
 * Converts the raw statistics of one analog logger channel (average, standard deviation, minimum
 * and maximum) into scaled values or CSV text. GetScaledValues reads the channel's SensorHistory
 * to choose a path by sensor data type: PV, Modbus, calculated, or ADC counts that go through
 * RawScaling, where export mode decides how far to scale. The public static helpers
 * ScaleModbusDataType, ConvertRldDoubleToShort and ScaleCalculatedDataType do the Modbus and
 * calculated decoding and can be called on their own. GetRawTabular writes the stored values
 * unscaled.
 */
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    /// <summary>
    /// Record representing an SV (analog) data point
    /// </summary>
    public class DataPointsSVGeneric : SVChannelDataPoint
    {
        /// <summary>
        /// Holds the stored maximum exactly as it was set; scaling is applied only on the copy that
        /// GetScaledValues returns, so this field keeps its raw value.
        /// </summary>
        private double m_Maximum;

        /// <summary>
        /// The minimum of all samples over the time period
        /// </summary>
        private double m_Minimum;

        /// <summary>
        /// The standard deviation of all samples over the time period
        /// </summary>
        private double m_SD;

        /// <summary>
        /// The Average of all samples over the time period
        /// </summary>
        private double m_Average;

        /// <summary>
        /// Reference to parent package class
        /// </summary>
        private Package m_Package;

        /// <summary>
        /// Maximum value seen during the session
        /// </summary>
        public double Maximum
        {
            get
            {
                return m_Maximum;
            }
            set
            {
                m_Maximum = value;
            }
        }

        /// <summary>
        /// Minimum value seen during the session
        /// </summary>
        public double Minimum
        {
            get
            {
                return m_Minimum;
            }
            set
            {
                m_Minimum = value;
            }
        }

        /// <summary>
        /// Standard deviation of the session
        /// </summary>
        public double SD
        {
            get
            {
                return m_SD;
            }
            set
            {
                m_SD = value;
            }
        }

        /// <summary>
        /// Average value for the session
        /// </summary>
        public double Average
        {
            get
            {
                return m_Average;
            }
            set
            {
                m_Average = value;
            }
        }

       

        /// <summary>
        /// Reference to parent package class
        /// </summary>
        public Package Package
        {
            get
            {
                return m_Package;
            }
            set
            {
                m_Package = value;
            }
        }

        [Obsolete("Use AnalogFormatter.GetColumnHeaders")]
        public static string GetDPTabularHeader(SensorHistory sh, Belmeto.SymProCommon.Enums.ExportMode exportMode)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        [Obsolete("Use AnalogFormatter.GetPlaceHolder")]
        public static string GetDPTabularBlank(Belmeto.SymProCommon.Enums.ExportMode exportMode)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        public override ScaledStatisticalValues GetScaledValues(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters, ModbusDataType modbusDataType = ModbusDataType.USHORT, ScaleDivisor scaleDivisor = ScaleDivisor.Factor1, ScaleDataType scaleDataType = ScaleDataType.NONE)
        {
            // Works on a copy of the four statistics, so calling GetScaledValues repeatedly gives
            // the same result and never changes the stored values.
            var scaledStatisticalValues = new ScaledStatisticalValues { Average = Average, Sd = SD, Minimum = Minimum, Maximum = Maximum };
            var scmType = SVSCMTYPE.NONE;

            // SCM type stays NONE for channels below SENSOR_CHANNEL_MDCON, and also when SCMType
            // is null or not a defined SVSCMTYPE value, so the SCMScale calls further down get
            // NONE in those cases.
            if (history.Channel >= Constants.SENSOR_CHANNEL_MDCON)
            {
                if (history.SCMType != null)
                    if (Enum.IsDefined(typeof(SVSCMTYPE), history.SCMType.Value))
                        scmType = (SVSCMTYPE)history.SCMType.Value;
            }

            // PV sensor
            if (history.DataType == (byte)Constants.SensorTypes.PV && history.MathType == 3)
            {
                // All of the details for PV are in the RawScaling class
                if (exportMode != ExportMode.RAW)
                {
                    // The 0.01 multiply happens before the transfer function. For example, a
                    // stored average of 1250 becomes 12.5, and then the history's ScaleFactor and
                    // Offset are applied to that. In RAW mode the PV average, minimum and maximum
                    // are left untouched.
                    scaledStatisticalValues.Average = RawScaling.TransferFunction((scaledStatisticalValues.Average) * (0.01), history.ScaleFactor, history.Offset);
                    scaledStatisticalValues.Minimum = RawScaling.TransferFunction((scaledStatisticalValues.Minimum) * (0.01), history.ScaleFactor, history.Offset);
                    scaledStatisticalValues.Maximum = RawScaling.TransferFunction((scaledStatisticalValues.Maximum) * (0.01), history.ScaleFactor, history.Offset);
                }
                // Sd is multiplied by 0.01 and made non-negative in every export mode, RAW
                // included, but it never goes through the transfer function.
                scaledStatisticalValues.Sd = Math.Abs(scaledStatisticalValues.Sd * 0.01);
            }
            else if (history.DataType == (byte)Constants.SensorTypes.MODBUS)
            {
                // The data type, divisor and scale type come from the caller's optional arguments,
                // not from history, so their defaults (USHORT, Factor1, NONE) apply unless the
                // caller passes others.
                scaledStatisticalValues.Average = ScaleModbusDataType(modbusDataType, scaleDivisor, scaleDataType, exportMode, history, scaledStatisticalValues.Average);
                scaledStatisticalValues.Minimum = ScaleModbusDataType(modbusDataType, scaleDivisor, scaleDataType, exportMode, history, scaledStatisticalValues.Minimum);
                scaledStatisticalValues.Maximum = ScaleModbusDataType(modbusDataType, scaleDivisor, scaleDataType, exportMode, history, scaledStatisticalValues.Maximum);
                // Sd is only divided by DIV_10 and skips ScaleModbusDataType, so none of the
                // word-swap, offset or transfer steps reach it.
                scaledStatisticalValues.Sd /= Constants.DIV_10;
            }
            else if (history.DataType == (byte)Constants.SensorTypes.CALCULATED)
            {
                // Each of average, minimum and maximum is divided according to the history's
                // calculated type, and an unknown type throws here.
                scaledStatisticalValues.Average = ScaleCalculatedDataType(exportMode, history, scaledStatisticalValues.Average);
                scaledStatisticalValues.Minimum = ScaleCalculatedDataType(exportMode, history, scaledStatisticalValues.Minimum);
                scaledStatisticalValues.Maximum = ScaleCalculatedDataType(exportMode, history, scaledStatisticalValues.Maximum);

                //Sd on the logger is calculated on values scaled by 100.  Since we just got what the values add, yank the scaling on the logger for this.
                scaledStatisticalValues.Sd = scaledStatisticalValues.Sd / Constants.DIV_100;
            }
            else
            {
                // Bring into engineering units from RLD raw

                switch (exportMode)
                {
                    // LEVEL mode converts ADC counts to volts using the logger's reference voltage
                    // and maximum ADC value. Sd is converted the same way, with no SCM or transfer
                    // step.
                    case ExportMode.LEVEL:
                        {
                            // Bring into voltage only

                            scaledStatisticalValues.Average = RawScaling.RawToVolts(scaledStatisticalValues.Average, logger.ADCRefVoltage, logger.ADCMaxValue);
                            scaledStatisticalValues.Sd = RawScaling.RawToVolts(scaledStatisticalValues.Sd, logger.ADCRefVoltage, logger.ADCMaxValue);
                            scaledStatisticalValues.Minimum = RawScaling.RawToVolts(scaledStatisticalValues.Minimum, logger.ADCRefVoltage, logger.ADCMaxValue);
                            scaledStatisticalValues.Maximum = RawScaling.RawToVolts(scaledStatisticalValues.Maximum, logger.ADCRefVoltage, logger.ADCMaxValue);
                        }
                        break;

                    // EU mode adds SCM scaling after the volts conversion. Sd passes true as the
                    // extra SCMScale argument, which the other three statistics do not.
                    case ExportMode.EU:
                        {
                            // Bring into voltage
                            // Adjusted the scale factor and offsets to voltage

                            scaledStatisticalValues.Average = RawScaling.SCMScale( RawScaling.RawToVolts(scaledStatisticalValues.Average, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType);
							scaledStatisticalValues.Sd = RawScaling.SCMScale( RawScaling.RawToVolts(scaledStatisticalValues.Sd, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType, true);
							scaledStatisticalValues.Minimum = RawScaling.SCMScale( RawScaling.RawToVolts(scaledStatisticalValues.Minimum, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType);
							scaledStatisticalValues.Maximum = RawScaling.SCMScale( RawScaling.RawToVolts(scaledStatisticalValues.Maximum, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType);
                        }
                        break;
                    // RAW leaves the ADC counts as they are, but FixSdAndScaleNegativeError below
                    // still runs on them.
                    case ExportMode.RAW:
                        {
                            // No modifications
                        }
                        break;

                    // Full scaling chains counts to volts, then SCMScale, then TransferFunction.
                    // Sd gets the scale factor but an offset of 0, while the other three
                    // statistics get history.Offset.
                    default:
                        {
                            // Apply full scaling 

                            scaledStatisticalValues.Average = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(scaledStatisticalValues.Average, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType), history.ScaleFactor, history.Offset);
                            scaledStatisticalValues.Sd = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(scaledStatisticalValues.Sd, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType, true), history.ScaleFactor, 0);
                            scaledStatisticalValues.Minimum = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(scaledStatisticalValues.Minimum, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType), history.ScaleFactor, history.Offset);
                            scaledStatisticalValues.Maximum = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(scaledStatisticalValues.Maximum, logger.ADCRefVoltage, logger.ADCMaxValue), (byte)scmType), history.ScaleFactor, history.Offset);
                        }
                        break;
        }

                // Runs only for the ADC path, after the export-mode switch, and may change Sd,
                // Minimum and Maximum in place. Because they are passed by ref, these three must
                // stay fields of ScaledStatisticalValues, since a property cannot be passed by
                // ref.
                RawScaling.FixSdAndScaleNegativeError(ref scaledStatisticalValues.Sd, ref scaledStatisticalValues.Minimum, ref scaledStatisticalValues.Maximum);
            }

            return scaledStatisticalValues;
        }

        [Obsolete("Use AnalogFormatter.FormatScaledDataPoint")]
        public override string GetScaledTabular(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Writes average, SD, minimum and maximum unscaled with three decimals, each preceded by a
        /// comma, for example ",12.346,0.500,10.000,15.000". A filtered point with filters applied
        /// returns an empty string, not four blank columns.
        /// </summary>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (! Filtered || ! applyFilters)
                return "," + Average.ToString("F3") + "," + SD.ToString("F3") + "," + Minimum.ToString("F3") + "," + Maximum.ToString("F3");

            return "";
        }

        /// <summary>
        /// First decodes the register by Modbus type, then applies the history's transfer function
        /// unless the mode is RAW. ModbusDataType values not listed in the switch leave the value
        /// unchanged.
        /// </summary>
        public static double ScaleModbusDataType(ModbusDataType type, ScaleDivisor scaleDivisor, ScaleDataType scaleDataType, ExportMode exportMode, SensorHistory history, double value)
        {
            double scaledValue = value;
            switch (type)
            {
                case ModbusDataType.WORD_SWAP:
                    // The stored value is reinterpreted as a signed 16-bit number before the
                    // division, so 65535 becomes -1 and then -1 divided by DIV_100.
                    scaledValue = ConvertRldDoubleToShort(value) / Constants.DIV_100;
                    break;

                case ModbusDataType.CONVERTED:
                    // Removes the fixed 10000 bias before dividing, so a stored 10250 becomes 250
                    // divided by DIV_10, and values below 10000 come out negative.
                    scaledValue = (value - 10000) / Constants.DIV_10;
                    break;

                case ModbusDataType.USHORT:
                    scaledValue = value;
                    break;

                case ModbusDataType.SCALED:  //Convert based on scale divisor, ranges from -3 to 3

                    // Only the two "with scale" data types are read as signed shorts; the others
                    // multiply the stored value as it stands.
                    if (scaleDataType == ScaleDataType.BOOLEAN_WITH_SCALE || scaleDataType == ScaleDataType.SHORT_WITH_SCALE)
                        value = ConvertRldDoubleToShort(value);

                    // The divisor becomes a power-of-ten exponent from -3 to 3.
                    int exp = 0;
                    switch (scaleDivisor)
                    {
                        case ScaleDivisor.Factor1: //Do nothing, didn't do anything in V2 Logger product

                            exp = 0;
                            break;

                        case ScaleDivisor.Divide10:
                            exp = -1;
                            break;

                        case ScaleDivisor.Divide100:

                            exp = -2;
                            break;

                        case ScaleDivisor.Divide1000:
                            exp = -3;
                            break;

                        case ScaleDivisor.Factor10:
                            exp = 1;
                            break;

                        case ScaleDivisor.Factor100:

                            exp = 2;
                            break;

                        case ScaleDivisor.Factor1000:
                            exp = 3;
                            break;

                        default:
                            // Any ScaleDivisor without a case here throws, which ends the whole
                            // GetScaledValues call.
                            throw new ArgumentOutOfRangeException("scaleDivisor", scaleDivisor, null);
                    }

                    // For example, Divide100 gives exp -2, so 1234 becomes 12.34; Factor1000 turns
                    // 5 into 5000.
                    scaledValue = value * Math.Pow(10, exp);
                    break;
            }

            // RAW mode returns the decoded value but skips ScaleFactor and Offset.
            if (exportMode == ExportMode.RAW)
                return scaledValue;

            return RawScaling.TransferFunction(scaledValue, history.ScaleFactor, history.Offset);
        }

        public static short ConvertRldDoubleToShort(double value)
        {
            // Convert.ToUInt16 rounds to the nearest integer and throws OverflowException outside
            // 0 to 65535. The same two bytes are then read back as an Int16, so 40000 becomes
            // -25536.
            return BitConverter.ToInt16(BitConverter.GetBytes(Convert.ToUInt16(value)), 0);
        }

        public static double ScaleCalculatedDataType(Belmeto.SymProCommon.Enums.ExportMode exportMode, SensorHistory history, double value)
        {
            double scaledValue = value;
            CalculatedDataType scale = history.CalculatedType;
            // A RATIO function always uses the 10x divisor, whatever CalculatedType the history
            // holds.
            if (history.CalculatedFunction == CalculatedMathFunction.RATIO)
                scale = CalculatedDataType.INTEGER_10x;

            switch (scale)
            {
                case CalculatedDataType.BOOLEAN:
                    scaledValue = value;
                    break;
                case CalculatedDataType.INTEGER_10x:
                    scaledValue =  value / Constants.DIV_10;
                    break;
                case CalculatedDataType.INTEGER_100x:
                    scaledValue = value / Constants.DIV_100;
                    break;
                default:
                    // CalculatedType values other than BOOLEAN, INTEGER_10x and INTEGER_100x
                    // throw, and the exception reports the history's own CalculatedType even when
                    // RATIO replaced it.
                    throw new ArgumentOutOfRangeException("CalculatedType", history.CalculatedType, null);
            }

            return scaledValue;
        }

        
        /// <summary>
        /// Class of Data Point
        /// </summary>
        public override DataPoint.DataPointClass Class
        {
            get
            {
                // Marks these points as measurements, unlike the diagnostic and communication data
                // point classes.
                return DataPoint.DataPointClass.Measurements;
            }
        }
    }
}
