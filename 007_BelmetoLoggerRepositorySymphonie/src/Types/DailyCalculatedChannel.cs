/*
 * Holds the configuration of one calculated channel and renders it as a comma-separated row for
 * daily data export. The row starts with a comma, so it is appended straight after columns that
 * are already written. Not every property appears in the row. Class reports DailyData, the same as
 * the other daily record types.
 */
using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    /// <summary>
    /// Some properties are stored but not exported: InputChannel, DataPointPeriodSec and Package
    /// are never written by GetRawTabular.
    /// </summary>
    public class DailyCalculatedChannel : DataPoint
    {
        #region Members
        private Byte _channel;
        private String _description;
        private String _units;
        private Byte _calculatedFunction;
        private Byte _calculatedType;
        private Int32 _GHIChannel;
        private Int32 _DIFChannel;
        private Int32 _NumeratorChannel;
        private Int32 _DenominatorChannel;
        private Int32 _inputChannel;
        private Int32 _dataPointPeriodSec;
        private Int32 _sampleRateMs;
        private Boolean _statDataEnable;
        private Boolean _rawSampleEnable;
        private Byte _dataType;
        private Package _package;
        #endregion

        #region Constructors
        public DailyCalculatedChannel() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// The row is the same for every exportMode and applyFilters value. It has a leading comma
        /// and 14 values, for example ",3,Ratio,%,1,2,0,0,7,6,1000,TRUE,FALSE,4". A null
        /// Description or Units concatenates as an empty field.
        /// </summary>
        public override String GetRawTabular(ExportMode exportMode, Boolean applyFilters)
        {
            String Result = ","
                + this.Channel + ","
                + this.Description + ","
                + this.Units + ","
                + this.CalculatedFunction + ","
                + this.CalculatedType + ","
                + this.GHIChannel + ","
                + this.DIFChannel + ","
                + this.DenominatorChannel + ","
                + this.NumeratorChannel + ","
                + this.SampleRateMs.ToString("D") + ","
                + (this.StatDataEnable ? "TRUE" : "FALSE") + ","
                + (this.RawSampleEnable ? "TRUE" : "FALSE") + ","
                + this.DataType.ToString();

            return Result;
        }
        #endregion

        #region Public Properties
        public Byte Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public String Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public Byte CalculatedFunction
        {
            get { return _calculatedFunction; }
            set { _calculatedFunction = value; }
        }

        public Byte CalculatedType
        {
            get { return _calculatedType; }
            set { _calculatedType = value; }
        }

        public Int32 GHIChannel
        {
            get { return _GHIChannel; }
            set { _GHIChannel = value; }
        }

        public Int32 DIFChannel
        {
            get { return _DIFChannel; }
            set { _DIFChannel = value; }
        }

        public Int32 NumeratorChannel
        {
            get { return _NumeratorChannel; }
            set { _NumeratorChannel = value; }
        }

        public Int32 DenominatorChannel
        {
            get { return _DenominatorChannel; }
            set { _DenominatorChannel = value; }
        }

        public Int32 InputChannel
        {
            get { return _inputChannel; }
            set { _inputChannel = value; }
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
