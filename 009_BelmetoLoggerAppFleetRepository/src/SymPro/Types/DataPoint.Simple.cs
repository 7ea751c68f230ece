/*
 * Holds a single averaged value for one measurement channel and renders it as a two-field CSV
 * fragment: an empty leading field, then the mean. Scaling follows the same mode rules and channel
 * test as the generic statistics type, but on the average alone, with no SD or range correction
 * afterwards. The blank row also has two fields, so filtered records stay aligned with the header.
 */
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class DataPointsSVSimple : SVChannelDataPoint
    {
        private double _mAverage;
        private Package _mPackage;

        public DataPointsSVSimple()
        {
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

        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            // The one label uses the mean statistic and the history's units string, matching the
            // single value written by the row methods.
            return ","     //Intentionally left blank

                + ConstructExportColumnHeader(sh, ColumnHeaderValue.StatMean, StatisticLabels.Mean, sh.UnitsString);
        }

        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return ",";
        }

        /// <summary>
        /// This goes into the SimpleSV, but needs a generic thing since some of the SensorSelect
        /// types come down as SimpleSVs
        /// </summary>
        public static string GetDPTabularBlankGenericFiller(ExportMode exportMode)
        {
            // Five empty fields, matching the width of the full statistics row rather than the two
            // fields of this type.
            return ",,,,";
        }

        public override GetScaledValuesResponse GetScaledValues(SensorHistory History, DailySVLogger Logger, ExportMode exportMode, bool applyFilters)
        {
            GetScaledValuesResponse localMe = new GetScaledValuesResponse();

            localMe.Average = Average;

            byte? StatsModuleType = History.SCMType;
            // Channels below 20 are forced to SCM type 0; others keep the history's value, which
            // may be null.
            if (History.Channel < 20) StatsModuleType = (byte)0;

            // CSVRaw gives volts, CSVVolts adds SCM scaling, and CSVRawCounts leaves the count
            // unchanged. Every other mode also applies the history's scale factor and offset.
            switch (exportMode)
            {
                case ExportMode.CSVRaw:
                    localMe.Average = RawScaling.RawToVolts(localMe.Average, Logger.ADCRefVoltage, Logger.ADCMaxValue);
                    break;
                case ExportMode.CSVVolts:
                    localMe.Average = RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Average, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType);
                    break;
                case ExportMode.CSVRawCounts:
                    break;
                default:
                    localMe.Average = RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(localMe.Average, Logger.ADCRefVoltage, Logger.ADCMaxValue), StatsModuleType), History.ScaleFactor, History.Offset);
                    break;
            }

            return localMe;
        }

        public override string GetScaledTabular(SensorHistory history, DailySVLogger logger, ExportMode exportMode, bool applyFilters)
        {
            GetScaledValuesResponse localMe = GetScaledValues(history, logger, exportMode, applyFilters);

            // Blank only when the record is Filtered and filters are requested; the scaled value
            // is computed either way.
            if (!(Filtered && applyFilters))
            {
                return ","
                    + localMe.Average.ToString("F2");
            }
            else return GetDPTabularBlank(exportMode);
        }

        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            if (!(Filtered && applyFilters))
            {
                // Stored average with two decimals; for example, 1023.456 prints as 1023.46.
                return ","
                    + Average.ToString("F2");
            }
            else return GetDPTabularBlank(exportMode);
        }

        public override DataPointClass Class
        {
            get { return DataPointClass.Measurements; }
        }
    }
}
