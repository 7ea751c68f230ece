/*
 * Holds the sampling settings of one diagnostic package as a daily data point and turns them into
 * five comma-separated export cells. The header builds five headings under a single group label,
 * and the row writes the matching five values in the same order. The blank gives five empty cells,
 * so all three must change together. PackageID and Package are stored but are not written to the
 * export.
 */
using System;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class DailySVDiagnostic : DataPoint
    {
        /// <summary>
        /// A plain integer that stays zero until set. It is kept separately from the Package
        /// reference, and the two are not checked against each other.
        /// </summary>
        private Int32 packageID;
        public Int32 PackageID
        {
            get { return packageID; }
            set { packageID = value; }
        }

        private Int32 dataPointPeriodSec;
        public Int32 DataPointPeriodSec
        {
            get { return dataPointPeriodSec; }
            set { dataPointPeriodSec = value; }
        }

        private Int32 sampleRateMs;
        public Int32 SampleRateMs
        {
            get { return sampleRateMs; }
            set { sampleRateMs = value; }
        }

        private Boolean statDataEnable;
        public Boolean StatDataEnable
        {
            get { return statDataEnable; }
            set { statDataEnable = value; }
        }

        private Boolean rawSampleEnable;
        public Boolean RawSampleEnable
        {
            get { return rawSampleEnable; }
            set { rawSampleEnable = value; }
        }

        /// <summary>
        /// Written with the invariant culture, so a mode of 2 prints "2" on every machine.
        /// </summary>
        private Byte mode;
        public Byte Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        private Package package;
        public Package Package
        {
            get { return package; }
            set { package = value; }
        }

        public static string GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            // The headings run in this order: period (sec), sample rate (ms), the two enable
            // flags, then mode. Each is passed the same group label exactly as written. The
            // leading comma lets the text follow earlier columns.
            return "," + DataPoint.ConstructExportColumnHeader(sh, "Diasgnostics", "DataPointPeriodSec", "sec") + "," + DataPoint.ConstructExportColumnHeader(sh, "Diasgnostics", "SampleRateMs", "ms") + "," + DataPoint.ConstructExportColumnHeader(sh, "Diasgnostics", "StatDataEnable", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Diasgnostics", "RawSampleEnable", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Diasgnostics", "Mode", string.Empty);
        }

        /// <summary>
        /// Five empty cells, matching the five cells a real row produces.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return ",,,,,";
        }

        public override string GetRawTabular(ExportMode exportMode, Boolean applyFilters)
        {
            // Integer periods are written without group separators, so each value stays in one
            // cell of comma-separated output. Booleans are written as lowercase literals, not
            // Boolean.ToString.
            return "," + DataPointPeriodSec.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + SampleRateMs.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + (StatDataEnable ? "true" : "false") + "," + (RawSampleEnable ? "true" : "false") + "," + Mode.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Always returns DailyData, as the channel types in this document do.
        /// </summary>
        public override DataPoint.DataPointClass Class
        {
            get
            {
                return DataPoint.DataPointClass.DailyData;
            }
        }
    }
}
