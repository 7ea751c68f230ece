/*
 * Describes one analog channel's daily configuration and writes it to export text in three
 * matching forms: a header row, a blank row and a data row. Each form starts with a comma and
 * contains exactly 21 commas, so the three stay column-aligned and can be swapped for each other
 * when a channel has no data. Adding, removing or reordering a column therefore means changing all
 * three methods together. The header cells come from ConstructExportColumnHeader, called with the
 * "DPA" tag and a short name per column.
 */
namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    using System;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;

    /// <summary>
    /// Channel and Package are stored but are not columns in any of the three rows.
    /// </summary>
    public class DailySVAnalogChannel : DataPoint
    {
        #region Members
        private Byte _channel;
        private Double? _height;
        private Double? _bearing;
        private Double _slope;
        private Double _offset;
        private String _description;
        private String _serialNum;
        private Byte _SCMType;
        private String _units;
        private Double _eastSide;
        private Double _westSide;
        private Int32 _dataPointPeriodSec;
        private Int32 _sampleRateMs;
        private Boolean _statDataEnable;
        private Boolean _rawSampleEnable;
        private Byte _mode;
        private Package _package;
        private Byte _voltage;
        private Byte _mathType;
        private Double _vaneMountingAngle;
        private Double _thermistorA;
        private Double _thermistorB;
        private Double _thermistorC;
        #endregion

        #region Constructors
        public DailySVAnalogChannel() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds 21 header cells in the same order that GetRawTabular writes its values. Height is
        /// the only column given a units argument ("ft"). The exportMode argument plays no part in
        /// the result.
        /// </summary>
        public static String GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            return ","
                + ConstructExportColumnHeader(sh, "DPA", "H", "ft") + ","
                + ConstructExportColumnHeader(sh, "DPA", "B", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "S", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "O", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "Desc", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "SN", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "SCMType", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "U", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "East", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "West", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "DPpSec", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "SRms", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "StatEn", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "RaSEn", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "Mode", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "Volt", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "MathType", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "VaneMount", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "ThermA", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "ThermB", "") + ","
                + ConstructExportColumnHeader(sh, "DPA", "ThermC", "");
        }

        /// <summary>
        /// Produces 21 commas and no values, matching the comma count of the header and the data
        /// row. The header's column count rests on this, so it must grow or shrink with them.
        /// </summary>
        public static String GetDPTabularBlank(ExportMode exportMode)
        {
            String Result = ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ","
                + ",";

            return Result;
        }

        /// <summary>
        /// The output is the same for any exportMode and applyFilters value. It has a leading comma
        /// and 21 values in the header's order.
        /// </summary>
        public override String GetRawTabular(ExportMode exportMode, Boolean applyFilters)
        {
            String Result = ","
                + this.Height + ","
                + this.Bearing + ","
                + this.Slope.ToString() + ","
                + this.Offset.ToString() + ","
                + this.Description + ","
                + this.SerialNum + ","
                + this.SCMType.ToString("D") + ","
                + this.Units + ","
                + this.EastSide.ToString("0.00") + ","
                + this.WestSide.ToString("0.00") + ","
                + this.DataPointPeriodSec.ToString("D") + ","
                + this.SampleRateMs.ToString("D") + ","
                + (this.StatDataEnable ? "TRUE" : "FALSE") + ","
                + (this.RawSampleEnable ? "TRUE" : "FALSE") + ","
                + this.Mode.ToString("D") + ","
                + this.Voltage + ","
                + this.MathType + ","
                + this.VaneMountingAngle + ","
                + this.ThermistorA + ","
                + this.ThermistorB + ","
                + this.ThermistorC;

            return Result;
        }
        #endregion

        #region Public Properties
        public Byte Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        /// <summary>
        /// Null keeps an unknown height apart from a height of zero. In the export row, null
        /// becomes an empty field.
        /// </summary>
        public Double? Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Double? Bearing
        {
            get { return _bearing; }
            set { _bearing = value; }
        }

        public Double Slope
        {
            get { return _slope; }
            set { _slope = value; }
        }

        public Double Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public String SerialNum
        {
            get { return _serialNum; }
            set { _serialNum = value; }
        }

        public Byte SCMType
        {
            get { return _SCMType; }
            set { _SCMType = value; }
        }

        public String Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public Double EastSide
        {
            get { return _eastSide; }
            set { _eastSide = value; }
        }

        public Double WestSide
        {
            get { return _westSide; }
            set { _westSide = value; }
        }

        public Int32 DataPointPeriodSec
        {
            get { return _dataPointPeriodSec; }
            set { _dataPointPeriodSec = value; }
        }

        public Int32 SampleRateMs
        {
            get { return _sampleRateMs; }
            set { _sampleRateMs = value; }
        }

        public Boolean StatDataEnable
        {
            get { return _statDataEnable; }
            set { _statDataEnable = value; }
        }

        public Boolean RawSampleEnable
        {
            get { return _rawSampleEnable; }
            set { _rawSampleEnable = value; }
        }

        public Byte Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public Package Package
        {
            get { return this._package; }
            set { this._package = value; }
        }

        public Byte Voltage
        {
            get { return this._voltage; }
            set { this._voltage = value; }
        }

        public Byte MathType
        {
            get { return this._mathType; }
            set { this._mathType = value; }
        }

        public Double VaneMountingAngle
        {
            get { return this._vaneMountingAngle; }
            set { this._vaneMountingAngle = value; }
        }

        public Double ThermistorA
        {
            get { return this._thermistorA; }
            set { this._thermistorA = value; }
        }

        public Double ThermistorB
        {
            get { return this._thermistorB; }
            set { this._thermistorB = value; }
        }

        public Double ThermistorC
        {
            get { return this._thermistorC; }
            set { this._thermistorC = value; }
        }

        /// <summary>
        /// The override is fixed and has no setter, so every instance reports DailyData.
        /// </summary>
        public override DataPointClass Class
        {
            get { return DataPointClass.DailyData; }
        }
        #endregion

    }
}
