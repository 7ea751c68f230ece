/*
 * Abstract base for logged records: each carries a package ID, a quality byte and a timestamp,
 * while subclasses report their DataPointClass and render themselves as raw tabular text for an
 * export mode, optionally filtered.
 */
using System;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository
{
    public abstract class DataPoint
    {
        #region Abstract Properies
        public abstract DataPointClass Class { get; }
        #endregion
        /// <summary>
        /// Members have explicit numeric values, so renaming is harmless but renumbering changes
        /// the integer each name maps to.
        /// </summary>
        public enum DataPointClass
        {
            Diagnostic = 0,
            Measurements = 1,

            DailyData = 3,
            Communication = 4
        }
        #region Abstract Methods
        public abstract string GetRawTabular(ExportMode exportMode, bool applyFilters);
        #endregion

        #region Constructor
        protected DataPoint()
        {
        }
        #endregion
        #region Fields
        private int _PackageID;
        private byte _Quality;
        private DateTime _TimeStamp;

        private readonly bool _Filtered;
        #endregion

        #region Sensor History
        /// <summary>
        /// Joins the parts with underscores after a leading "_CH"; only height and direction are
        /// trimmed, e.g. channel 3, type "Avg", height " 60m", direction "N ", column "Speed" and
        /// units "m/s" give "_CH3_Avg_60m_N_Speed_m/s".
        /// </summary>
        protected static string ConstructExportColumnHeader(SymPro.Types.SensorHistory sh, string typeName, string columnName, string columnUnits)
        {
            return "_CH" + sh.Channel + "_" + typeName + "_" + sh.HeightString.Trim() + "_" + sh.DirectionString.Trim() + "_" + columnName + "_" + columnUnits;
        }
        #endregion
        #region Properies
        public int PackageID
        {
            get
            {
                return _PackageID;
            }
            set { _PackageID = value; }
        }
        public byte Quality
        {
            get
            {
                return _Quality;
            }
            set
            {
                _Quality = value;
            }
        }
        public DateTime TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                _TimeStamp = value;
            }
        }

        public bool Filtered
        {
            get { return _Filtered; }
        }

        #endregion

        #region Sub Structures

        /// <summary>
        /// Statistics returned by GetScaledValues; as this is a struct, any field left unset reads
        /// as 0.
        /// </summary>
        public struct GetScaledValuesResponse
        {
            public double Average;
            public double SD;

            public double Minimum;

            public double Maximum;

            public double Gust;

            public double GustDirection;

            public double Total;


        }

        #endregion

    }
}
