/*
 * Holds per-interval statistics for one measurement channel (average, standard deviation, minimum
 * and maximum) and renders them as CSV. GetScaledValues converts the stored numbers according to
 * the export mode, using the logger's ADC reference and maximum, the channel's SCM type, and its
 * scale factor and offset. GetScaledTabular formats that converted result, while GetRawTabular
 * writes the stored numbers unconverted. Header, data rows and the blank row all have five fields:
 * an empty leading one, then mean, standard deviation, minimum and maximum in that order.
 */
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class DataPointsSVGeneric : SVChannelDataPoint
    {
        private double _mMaximumValue;
        private double _mMinimumValue;
        private double _mSD;
        private double _mAverage;
        private Package _mPackage;

        public DataPointsSVGeneric()
        {
        }

        public double Maximum
        {
            get { return _mMaximumValue; }
            set { _mMaximumValue = value; }
        }

        public double Minimum
        {
            get { return _mMinimumValue; }
            set { _mMinimumValue = value; }
        }

        public double SD
        {
            get { return _mSD; }
            set { _mSD = value; }
        }

        public double Average
        {
            get { return _mAverage; }
            set { _mAverage = value; }
        }

        public Package Package
        {
            get { return _mPackage; }
            set { _mPackage = value; }
        }

        /// <summary>
        /// Labels follow the row order of mean, standard deviation, minimum and maximum. Each label
        /// is built from the sensor history and its units string.
        /// </summary>
        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            return ","     //Intentionally left blank

                + ConstructExportColumnHeader(sh, ColumnHeaderValue.StatMean, StatisticLabels.Mean, sh.UnitsString) + ","   
                + ConstructExportColumnHeader(sh, ColumnHeaderValue.StatMean, StatisticLabels.StdDev, sh.UnitsString) + ","                                                                                                              
                + ConstructExportColumnHeader(sh, ColumnHeaderValue.StatMean, StatisticLabels.Min, sh.UnitsString) + ","                                                                                                              
                + ConstructExportColumnHeader(sh, ColumnHeaderValue.StatMean, StatisticLabels.Max, sh.UnitsString);
        }

        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            // Four commas give the same five fields as a header or data row, so a filtered record
            // keeps later columns aligned.
            return ",,,,";
        }

        /// <summary>
        /// Calculates the scaled portion 
        /// </summary>
        public override GetScaledValuesResponse GetScaledValues(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            // Works on a fresh response object, so scaling never changes the stored statistics.
            GetScaledValuesResponse localMe = new GetScaledValuesResponse();

            localMe.Average = Average;
            localMe.SD = SD;
            localMe.Minimum = Minimum;
            localMe.Maximum = Maximum;

            byte? StatsModuleType = History.SCMType;
            // Channels numbered below 20 are scaled with SCM type 0 whatever the history reports.
            // From channel 20 up, the history's SCMType, which may be null, is passed on.
            if (History.Channel < 20) StatsModuleType = (byte)0;

            switch (exportMode)
            {
                // CSVRaw converts counts to volts and does nothing more.
                case ExportMode.CSVRaw:
                    localMe.Average = RawScaling.RawToVolts(localMe.Average, Logger.ADCRefVoltage, Logger.ADCMaxValue);
                    localMe.SD = RawScaling.RawToVolts(localMe.SD, Logger.ADCRefVoltage, Logger.ADCMaxValue);
                    localMe.Minimum = RawScaling.RawToVolts(localMe.Minimum, Logger.ADCRefVoltage, Logger.ADCMaxValue);
                    localMe.Maximum = RawScaling.RawToVolts(localMe.Maximum, Logger.ADCRefVoltage, Logger.ADCMaxValue);
                    break;
                // CSVVolts converts to volts and then applies SCM scaling. The standard deviation
                // is the only value passed the extra true argument.
                case ExportMode.CSVVolts:
                    localMe.Average = RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Average, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType);
                    localMe.SD = RawScaling.SCMScale(RawScaling.RawToVolts(localMe.SD, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType, true);
                    localMe.Minimum = RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Minimum, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType);
                    localMe.Maximum = RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Maximum, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType);
                    break;
                // CSVRawCounts leaves the stored numbers as they are.
                case ExportMode.CSVRawCounts:
                    break;
                // Any other mode runs the full chain: volts, SCM scaling, then the transfer
                // function with the history's scale factor and offset. Standard deviation gets
                // offset 0 because adding a constant to every sample does not change its spread,
                // so only the scale factor applies to it.
                default:
                    localMe.Average = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Average, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType), History.ScaleFactor, History.Offset);
                    localMe.SD = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(localMe.SD, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType, true), History.ScaleFactor, 0);
                    localMe.Minimum = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Minimum, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType), History.ScaleFactor, History.Offset);
                    localMe.Maximum = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Maximum, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType), History.ScaleFactor, History.Offset);
                    break;
            }

            // Runs in every mode, raw counts included, and may rewrite SD, minimum and maximum in
            // place through the ref arguments.
            RawScaling.FixSdAndScaleNegativeError(ref localMe.SD, ref localMe.Minimum, ref localMe.Maximum);

            return localMe;
        }

        public override string GetScaledTabular(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            // Scaling is done before the filter test, so the response is computed even when a
            // blank row is returned.
            GetScaledValuesResponse localMe = GetScaledValues(History, Logger, exportMode, applyFilters);

            if (!(Filtered && applyFilters))
            {
                // Every statistic gets two decimals; for example, an average of 3.14159 prints as
                // 3.14.
                return ","
                    + localMe.Average.ToString("F2") + ","
                    + localMe.SD.ToString("F2") + ","
                    + localMe.Minimum.ToString("F2") + ","
                    + localMe.Maximum.ToString("F2");
            }
            else return GetDPTabularBlank(exportMode);
        }

        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            // Same layout and formatting as the scaled row, but built from the stored values with
            // no conversion.
            if (!(Filtered && applyFilters))
            {
                return ","
                    + Average.ToString("F2") + ","
                    + SD.ToString("F2") + ","
                    + Minimum.ToString("F2") + ","
                    + Maximum.ToString("F2");
            }
            else return GetDPTabularBlank(exportMode);
        }

        public override DataPointClass Class
        {
            get { return DataPointClass.Measurements; }
        }
    }
}
