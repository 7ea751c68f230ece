/*
 * Holds one diagnostic record of a logger's supply and board readings and turns it into CSV text.
 * The readings are 12V and 2V battery voltage and 12V and 5V sensor current, each as average,
 * minimum and maximum, plus board temperature. The static header and blank methods give the column
 * labels and an empty row for a filtered record, and GetRawTabular gives the filled row. Values
 * are written as stored, with no scaling, so what is set on the properties is what appears in the
 * export. ExportMode is accepted by all three methods but does not change their output.
 */
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class DataPointsSVDiagnostic : DataPoint
    {
        private double _mBatt12VAvg;
        private double _mBatt12VMax;
        private double _mBatt12VMin;
        private double _mBatt2VAvg;
        private double _mBatt2VMax;
        private double _mBatt2VMin;
        private double _mBoardTemp;
        private double _mSensorCurr12VAvg;
        private double _mSensorCurr12VMax;
        private double _mSensorCurr12VMin;
        private double _mSensorCurr5VAvg;
        private double _mSensorCurr5VMax;
        private double _mSensorCurr5VMin;
        /// <summary>
        /// Package is carried with the record but is not written to any exported column.
        /// </summary>
        private Package _mPackage;

        public DataPointsSVDiagnostic()
        {
        }

        public double Batt12VAvg
        {
            get { return _mBatt12VAvg; }
            set { _mBatt12VAvg = value; }
        }

        public double Batt12VMax
        {
            get { return _mBatt12VMax; }
            set { _mBatt12VMax = value; }
        }

        public double Batt12VMin
        {
            get { return _mBatt12VMin; }
            set { _mBatt12VMin = value; }
        }

        public double Batt2VAvg
        {
            get { return _mBatt2VAvg; }
            set { _mBatt2VAvg = value; }
        }

        public double Batt2VMax
        {
            get { return _mBatt2VMax; }
            set { _mBatt2VMax = value; }
        }

        public double Batt2VMin
        {
            get { return _mBatt2VMin; }
            set { _mBatt2VMin = value; }
        }

        public double BoardTemp
        {
            get { return _mBoardTemp; }
            set { _mBoardTemp = value; }
        }

        public double SensorCurr12VAvg
        {
            get { return _mSensorCurr12VAvg; }
            set { _mSensorCurr12VAvg = value; }
        }

        public double SensorCurr12VMax
        {
            get { return _mSensorCurr12VMax; }
            set { _mSensorCurr12VMax = value; }
        }

        public double SensorCurr12VMin
        {
            get { return _mSensorCurr12VMin; }
            set { _mSensorCurr12VMin = value; }
        }

        public double SensorCurr5VAvg
        {
            get { return _mSensorCurr5VAvg; }
            set { _mSensorCurr5VAvg = value; }
        }

        public double SensorCurr5VMax
        {
            get { return _mSensorCurr5VMax; }
            set { _mSensorCurr5VMax = value; }
        }

        public double SensorCurr5VMin
        {
            get { return _mSensorCurr5VMin; }
            set { _mSensorCurr5VMin = value; }
        }

        public Package Package
        {
            get { return _mPackage; }
            set { _mPackage = value; }
        }

        /// <summary>
        /// Columns run average, minimum, maximum for each quantity, which differs from the field
        /// declaration order. This order must stay in step with the concatenation in GetRawTabular.
        /// </summary>
        public static string GetDPTabularHeader(ExportMode exportMode)
        {
            return "\"Batt12VAvg\",\"Batt12VMin\",\"Batt12VMax\",\"Batt2VAvg\",\"Batt2VMin\",\"Batt2VMax\",\"BoardTemp\",\"SensorCurr12VAvg\",\"SensorCurr12VMin\",\"SensorCurr12VMax\",\"SensorCurr5VAvg\",\"SensorCurr5VMin\",\"SensorCurr5VMax\"";
        }

        /// <summary>
        /// Static function to return a blank CSV data row for this class
        /// </summary>
        public static string GetDPTabularBlank(ExportMode exportMode)
        {
            // Blank row for a filtered record: commas only, so each diagnostic column is left
            // empty.
            return ",,,,,,,,,,,,,";
        }      

        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            // A row is blanked only when the record is flagged Filtered and the caller also asks
            // for filters; if either is false the values are written.
            if (!(Filtered && applyFilters))
            {
                // The leading comma opens an empty first field before the values. Battery voltages
                // use three decimals, board temperature one and sensor currents two. So a stored
                // battery average of 12.34567 prints as 12.346, and a 5V current of 0.1 prints as
                // 0.10.
                return "," 
                    + Batt12VAvg.ToString("F3") + ","
                    + Batt12VMin.ToString("F3") + ","
                    + Batt12VMax.ToString("F3") + ","
                    + Batt2VAvg.ToString("F3") + ","
                    + Batt2VMin.ToString("F3") + ","
                    + Batt2VMax.ToString("F3") + ","
                    + BoardTemp.ToString("F1") + ","
                    + SensorCurr12VAvg.ToString("F2") + ","
                    + SensorCurr12VMin.ToString("F2") + ","
                    + SensorCurr12VMax.ToString("F2") + ","
                    + SensorCurr5VAvg.ToString("F2") + ","
                    + SensorCurr5VMin.ToString("F2") + ","
                    + SensorCurr5VMax.ToString("F2");
            }
            else return GetDPTabularBlank(exportMode);
        }

        public override DataPointClass Class
        {
            get { return DataPointClass.Diagnostic; }
        }
    }
}
