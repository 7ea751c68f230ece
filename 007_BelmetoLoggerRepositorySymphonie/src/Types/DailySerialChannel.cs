/*
 * Describes one serial channel's daily configuration: its scaling, sensor details, device
 * addressing and sampling settings. GetRawTabular renders it as a single comma-prefixed row for
 * appending after other columns. This type defines no static header or blank-row methods, so
 * column headers for this row are built somewhere else and must follow its order.
 */
namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    using System;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;

    /// <summary>
    /// Channel, RegisterAddress and Package are stored but are not columns in the export row.
    /// </summary>
    public class DailySerialChannel : DataPoint
    {
        #region Members
        private Byte _channel;
        private Double? _height;
        private Double? _bearing;
        private Double _slope;
        private Double _offset;
        private String _description;
        private String _serialNum;
        private String _units;
        private Int32 _deviceID;
        private Byte _commPort;
        private Byte _slaveAddress;
        private Int32 _registerAddress;
        private Int32 _dataPointPeriodSec;
        private Int32 _sampleRateMs;
        private Boolean _statDataEnable;
        private Boolean _rawSampleEnable;
        private Byte _dataType;
        private Package _package;
        #endregion

        #region Constructors
        public DailySerialChannel() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Neither argument affects the output. The row has a leading comma and 15 values. For
        /// example, height 10, bearing null, slope 1, offset 0, empty text fields, period 600, rate
        /// 1000, flags true/false, data type 2, device 7, slave address 1 and port 3 give
        /// ",10,,1,0,,,,600,1000,TRUE,FALSE,2,7,1,3".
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
                + this.Units + ","
                + this.DataPointPeriodSec.ToString("D") + ","
                + this.SampleRateMs.ToString("D") + ","
                + (this.StatDataEnable ? "TRUE" : "FALSE") + ","
                + (this.RawSampleEnable ? "TRUE" : "FALSE") + ","
                + this.DataType.ToString() + ","
                + this.DeviceId + ","
                + this.SlaveAddress + ","
                + this.CommPort;

            return Result;
        }
        #endregion

        #region Public Properties
        public Byte Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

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

        public String Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public Int32 DeviceId
        {
            get { return _deviceID; }
            set { _deviceID = value; }
        }

        public Byte CommPort
        {
            get { return _commPort; }
            set { _commPort = value; }
        }

        public Byte SlaveAddress
        {
            get { return _slaveAddress; }
            set { _slaveAddress = value; }
        }

        /// <summary>
        /// Stored and settable, but not written by GetRawTabular.
        /// </summary>
        public Int32 RegisterAddress
        {
            get { return _registerAddress; }
            set { _registerAddress = value; }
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

        public Byte DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public Package Package
        {
            get { return this._package; }
            set { this._package = value; }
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
