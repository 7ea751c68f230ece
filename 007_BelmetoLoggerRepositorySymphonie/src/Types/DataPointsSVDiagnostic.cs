using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    /// <summary>
    /// Record representing a SV diagnostic data point
    /// </summary>
    public class DataPointsSVDiagnostic : DataPoint
    {
        /* --------------------------------------------------------------------
         * Private members
         * -------------------------------------------------------------------- */

        /// <summary>
        /// 12 Volt Battery average voltage
        /// </summary>
        private double m_Batt12VAvg;

        /// <summary>
        /// 12 Volt Battery maximum voltage
        /// </summary>
        private double m_Batt12VMax;

        /// <summary>
        /// 12 Volt Battery minimum voltage
        /// </summary>
        private double m_Batt12VMin;

        /// <summary>
        /// 2 Volt Battery average voltage
        /// </summary>
        private double m_Batt2VAvg;

        /// <summary>
        /// 2 Volt Battery maximum voltage
        /// </summary>
        private double m_Batt2VMax;

        /// <summary>
        /// 2 Volt Battery minimum voltage
        /// </summary>
        private double m_Batt2VMin;

        /// <summary>
        /// Logger board temperature
        /// </summary>
        private double m_BoardTemp;

        /// <summary>
        /// Sensor 12 Volt current average
        /// </summary>
        private double m_SensorCurr12VAvg;

        /// <summary>
        /// Sensor 12 Volt current maximum
        /// </summary>
        private double m_SensorCurr12VMax;

        /// <summary>
        /// Sensor 12 Volt current minimum
        /// </summary>
        private double m_SensorCurr12VMin;

        /// <summary>
        /// Sensor 5 Volt current average
        /// </summary>
        private double m_SensorCurr5VAvg;

        /// <summary>
        /// Sensor 5 Volt current maximum
        /// </summary>
        private double m_SensorCurr5VMax;

        /// <summary>
        /// Sensor 5 Volt current minimum
        /// </summary>
        private double m_SensorCurr5VMin;

        /// <summary>
        /// Reference to the parent package class
        /// </summary>
        private Package m_Package;

        /* --------------------------------------------------------------------
         * Properties
         * -------------------------------------------------------------------- */

        /// <summary>
        /// 12 Volt Battery average voltage during session
        /// </summary>
        public double Batt12VAvg
        {
            get
            {
                // All values in this record are stored exactly as assigned. No scaling, unit
                // conversion or range check happens here, so a minimum greater than the maximum is
                // kept as given.
                return m_Batt12VAvg;
            }
            set
            {
                m_Batt12VAvg = value;
            }
        }

        /// <summary>
        /// 12 Volt Battery maximum value during session
        /// </summary>
        public double Batt12VMax
        {
            get
            {
                return m_Batt12VMax;
            }
            set
            {
                m_Batt12VMax = value;
            }
        }

        /// <summary>
        /// 12 Volt Battery minimum value during session
        /// </summary>
        public double Batt12VMin
        {
            get
            {
                return m_Batt12VMin;
            }
            set
            {
                m_Batt12VMin = value;
            }
        }

        /// <summary>
        /// 2 Volt Battery average value during session
        /// </summary>
        public double Batt2VAvg
        {
            get
            {
                return m_Batt2VAvg;
            }
            set
            {
                m_Batt2VAvg = value;
            }
        }

        /// <summary>
        /// 2 Volt Battery maximum value during session
        /// </summary>
        public double Batt2VMax
        {
            get
            {
                return m_Batt2VMax;
            }
            set
            {
                m_Batt2VMax = value;
            }
        }

        /// <summary>
        /// 2 Volt Battery minimum value during session
        /// </summary>
        public double Batt2VMin
        {
            get
            {
                return m_Batt2VMin;
            }
            set
            {
                m_Batt2VMin = value;
            }
        }

        /// <summary>
        /// Logger board temperature
        /// </summary>
        public double BoardTemp
        {
            get
            {
                // Stored as assigned. The units are whatever the code that fills the record
                // supplies, because nothing here converts them.
                return m_BoardTemp;
            }
            set
            {
                m_BoardTemp = value;
            }
        }


        /// <summary>
        /// Sensor 12 Volt current average
        /// </summary>
        public double SensorCurr12VAvg
        {
            get
            {
                // The sensor current values are stored unscaled, like the battery values. Any unit
                // conversion must happen before assignment or in the formatter.
                return m_SensorCurr12VAvg;
            }
            set
            {
                m_SensorCurr12VAvg = value;
            }
        }

        /// <summary>
        /// Sensor 12 Volt current maximum
        /// </summary>
        public double SensorCurr12VMax
        {
            get
            {
                return m_SensorCurr12VMax;
            }
            set
            {
                m_SensorCurr12VMax = value;
            }
        }

        /// <summary>
        /// Sensor 12 Volt current minimum
        /// </summary>
        public double SensorCurr12VMin
        {
            get
            {
                return m_SensorCurr12VMin;
            }
            set
            {
                m_SensorCurr12VMin = value;
            }
        }

        /// <summary>
        /// Sensor 5 Volt current average
        /// </summary>
        public double SensorCurr5VAvg
        {
            get
            {
                return m_SensorCurr5VAvg;
            }
            set
            {
                m_SensorCurr5VAvg = value;
            }
        }

        /// <summary>
        /// Sensor 5 Volt current maximum
        /// </summary>
        public double SensorCurr5VMax
        {
            get
            {
                return m_SensorCurr5VMax;
            }
            set
            {
                m_SensorCurr5VMax = value;
            }
        }

        /// <summary>
        /// Sensor 5 Volt current minimum
        /// </summary>
        public double SensorCurr5VMin
        {
            get
            {
                return m_SensorCurr5VMin;
            }
            set
            {
                m_SensorCurr5VMin = value;
            }
        }


        /// <summary>
        /// Reference to parent package class
        /// </summary>
        public Package Package
        {
            get
            {
                // Plain field access with no null check. The record may exist before a Package is
                // assigned, so callers must handle null.
                return m_Package;
            }
            set
            {
                m_Package = value;
            }
        }

        /// <summary>
        /// Obsolete and always throws NotSupportedException, so any caller still using it fails at
        /// run time. Diagnostic rows are built by a BaseDiagnosticFormatter, and this method is
        /// kept only to satisfy the abstract member on DataPoint.
        /// </summary>
        [Obsolete("Use GetPlaceHolder on a BaseDiagnosticFormatter")]
        public override string GetRawTabular(Belmeto.SymProCommon.Enums.ExportMode exportMode, bool applyFilters)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }
        /// <summary>
        /// Class of Data Point
        /// </summary>
        public override DataPoint.DataPointClass Class
        {
            // Fixed at Diagnostic so that code sorting records by DataPointClass sends this record
            // to the diagnostic handling. No other value is ever returned.
            get
            {
                return DataPoint.DataPointClass.Diagnostic;
            }
        }
    }
}
