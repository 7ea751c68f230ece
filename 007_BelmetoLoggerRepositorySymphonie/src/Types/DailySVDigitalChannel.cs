/*
 * Describes one digital channel's configuration as a daily data point and turns it into
 * comma-separated export cells. GetDPTabularHeader and GetRawTabular each produce eleven cells in
 * the same order, and each cell starts with a comma, so a row lines up under the header.
 * GetDPTabularBlank gives the same number of empty cells for rows that have no such point. Channel
 * and Package are stored on the object but are not written to any of these strings.
 */
using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class DailySVDigitalChannel : DataPoint
    {
        private Byte channel;
        public Byte Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// Height and Bearing are nullable. A missing value prints as an empty cell, because
        /// Nullable&lt;Double&gt;.ToString returns an empty string when there is no value.
        /// </summary>
        private Double? height;
        public Double? Height
        {
            get { return height; }
            set { height = value; }
        }

        private Double? bearing;
        public Double? Bearing
        {
            get { return bearing; }
            set { bearing = value; }
        }

        /// <summary>
        /// Slope and Offset are not nullable, so an unset value is written as "0.0000".
        /// </summary>
        private Double slope;
        public Double Slope
        {
            get { return slope; }
            set { slope = value; }
        }

        private Double offset;
        public Double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        private String description;
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        private String serialNum;
        public String SerialNum
        {
            get { return serialNum; }
            set { serialNum = value; }
        }

        /// <summary>
        /// The period and the sample rate are written with the "0" format, so 600 prints "600" with
        /// no decimals.
        /// </summary>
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

        /// <summary>
        /// Both enable flags are exported as the lowercase text "true" or "false", not the
        /// capitalised form that Boolean.ToString gives.
        /// </summary>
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
        /// Mode is written with the invariant culture, so a value of 3 prints "3" on every machine.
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
            // The base class builds each heading from the sensor history, the fixed schema label,
            // a short field name and a unit. Only height (m), bearing (deg), period (sec) and
            // sample rate (ms) have a unit. The leading comma lets the text follow earlier
            // columns. A new column must go in the same position here, in GetRawTabular and in
            // GetDPTabularBlank.
            return "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Hgt", "m") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Brng", "deg") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Slope", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Off", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Desc", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Sn", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "DataPointPeriodSec", "sec") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "SampleRateMs", "ms") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "StatDataEnable", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "RawSampleEnable", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v3", "Mode", string.Empty);
        }

        /// <summary>
        /// One comma per column, 11 in all, matching the header.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return ",,,,,,,,,,,";
        }

        public override string GetRawTabular(ExportMode exportMode, Boolean applyFilters)
        {
            // Slope and Offset use four decimals without grouping. For example, 0.5 gives
            // "0.5000" and 1234 gives "1234.0000" under en-US. Description and SerialNum are not
            // escaped.
            return "," + Height.ToString() + "," + Bearing.ToString() + "," + Slope.ToString("0.0000") + "," + Offset.ToString("0.0000") + "," + Description + "," + SerialNum + "," + DataPointPeriodSec.ToString("0") + "," + SampleRateMs.ToString("0") + "," + (StatDataEnable ? "true" : "false") + "," + (RawSampleEnable ? "true" : "false") + "," + Mode.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns DailyData. The analog channel and diagnostic types in this document return the
        /// same value, so Class alone does not tell them apart.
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
