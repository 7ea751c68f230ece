/*
 * Holds the sampling settings of a diagnostic data point and renders them as export text. The
 * header, the blank row and the data row each start with a comma and hold five columns tagged
 * "DPD", so the three stay aligned and the blank row can stand in for a missing record. A change
 * to the column list has to be made in all three methods.
 */
namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    using System;
    using Belmeto.SymProCommon;
    using static Belmeto.SymProCommon.Enums;

    public class DailySVDiagnostic : DataPoint
    {
        #region Members
        private Int32 _packageId;
        private Int32 _dataPointPeriodSec;
        private Int32 _sampleRateMs;
        private Boolean _statDataEnable;
        private Boolean _rawSampleEnable;
        private Byte _mode;
        private Package _package;
        #endregion

        #region Constructors
        public DailySVDiagnostic() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds the five header cells in the order GetRawTabular writes them: period, sample
        /// rate, statistics flag, raw-sample flag and mode.
        /// </summary>
        public static String GetDPTabularHeader(SensorHistory sh, ExportMode exportMode)
        {
            return ","
                + ConstructExportColumnHeader(sh, "DPD", "DPpSec", "") + ","
                + ConstructExportColumnHeader(sh, "DPD", "SRms", "") + ","
                + ConstructExportColumnHeader(sh, "DPD", "StatEn", "") + ","
                + ConstructExportColumnHeader(sh, "DPD", "RaSEn", "") + ","
                + ConstructExportColumnHeader(sh, "DPD", "Mode", "");
        }

        /// <summary>
        /// Five commas match the leading comma and four separators of the data row.
        /// </summary>
        public static String GetDPTabularBlank(ExportMode exportMode)
        {
            return ",,,,,";
        }

        /// <summary>
        /// Neither argument affects the output. For example, period 600, sample rate 1000,
        /// statistics on, raw samples off and mode 2 give ",600,1000,TRUE,FALSE,2".
        /// </summary>
        public override String GetRawTabular(ExportMode exportMode, Boolean applyFilters)
        {
            String Result = ","
                + this.DataPointPeriodSec.ToString("D") + ","
                + this.SampleRateMs.ToString("D") + ","
                + (this.StatDataEnable ? "TRUE" : "FALSE") + ","
                + (this.RawSampleEnable ? "TRUE" : "FALSE") + ","
                + this.Mode.ToString("D");

            return Result;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// PackageID and Package are stored but are not columns in the export row.
        /// </summary>
        public Int32 PackageID
        {
            get { return this._packageId; }
            set { this._packageId = value; }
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
