/*
 * Describes one analog channel's configuration as a daily data point and turns it into
 * comma-separated export cells. The header, the row and the blank each produce fifteen cells in
 * one fixed order, so adding or moving a column means changing all three together. Compared with
 * the digital channel, the row adds SCM type, units and the east and west side values between the
 * serial number and the data period. Channel, VaneOffset and Package are held on the object but
 * never written.
 */
using System;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class DailySVAnalogChannel : DataPoint
    {
        private Byte channel;
        public Byte Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// A null Height or Bearing gives an empty cell, because Nullable&lt;Double&gt;.ToString
        /// returns an empty string when there is no value.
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

        private Double vaneOffset;
        public Double VaneOffset
        {
            get { return vaneOffset; }
            set { vaneOffset = value; }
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
        /// Written as its decimal byte value with the invariant culture, so 4 prints "4".
        /// </summary>
        private Byte scmType;
        public Byte SCMType
        {
            get { return scmType; }
            set { scmType = value; }
        }

        private String units;
        public String Units
        {
            get { return units; }
            set { units = value; }
        }

        /// <summary>
        /// EastSide and WestSide are written rounded to one decimal: 12.34 gives "12.3" and 7 gives
        /// "7.0".
        /// </summary>
        private Double eastSide;
        public Double EastSide
        {
            get { return eastSide; }
            set { eastSide = value; }
        }

        private Double westSide;
        public Double WestSide
        {
            get { return westSide; }
            set { westSide = value; }
        }

        private Int32 dataPointPeriodSec;
        public Int32 DataPointPeriodSec
        {
            get { return dataPointPeriodSec; }
            set { dataPointPeriodSec = value; }
        }

        /// <summary>
        /// Written with the "0" format, so 1000 ms prints "1000" with no decimals.
        /// </summary>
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

        /// <summary>
        /// Both enable flags are exported as the lowercase text "true" or "false".
        /// </summary>
        private Boolean rawSampleEnable;
        public Boolean RawSampleEnable
        {
            get { return rawSampleEnable; }
            set { rawSampleEnable = value; }
        }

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
            // Builds fifteen headings in the same order as GetRawTabular. Each heading uses the
            // fixed "Schema: DPlus v2" label and a short field name. Only height (m), bearing
            // (deg), period (sec) and sample rate (ms) carry a unit. The leading comma lets the
            // result be appended after earlier columns.
            return "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Hgt", "m") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Brng", "deg") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Slope", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Off", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Desc", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Sn", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "ScmType", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Units", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "E.Side", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "W.Side", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "DataPointPeriodSec", "sec") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "SampleRateMs", "ms") + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "StatDataEnable", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "RawSampleEnable", string.Empty) + "," + DataPoint.ConstructExportColumnHeader(sh, "Schema: DPlus v2", "Mode", string.Empty);
        }

        /// <summary>
        /// Returns 15 commas, matching the 15 columns a full row emits, so callers that pad with
        /// this get as many cells as the header.
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            return new string(',', 15);
        }

        public override string GetRawTabular(ExportMode exportMode, Boolean applyFilters)
        {
            // Numbers use the current culture except SCMType and Mode. For example, Slope 1234.5
            // prints "1234.5000" under an en-US culture, with no group separator.
            // Description, SerialNum and Units are written unquoted, so commas in them shift the
            // columns.
            return "," + Height.ToString() + "," + Bearing.ToString() + "," + Slope.ToString("0.0000") + "," + Offset.ToString("0.0000") + "," + Description + "," + SerialNum + "," + SCMType.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Units + "," + EastSide.ToString("0.0") + "," + WestSide.ToString("0.0") + "," + DataPointPeriodSec.ToString("0") + "," + SampleRateMs.ToString("0") + "," + (StatDataEnable ? "true" : "false") + "," + (RawSampleEnable ? "true" : "false") + "," + Mode.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns DailyData, the same class that the digital channel and diagnostic points report.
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
