/*
 * Holds the common state of one stored data point (identity, quality, time and scaled statistics)
 * behind plain properties. Subclasses report their class and render their raw values as export
 * text. Derived types can build export column headers through the shared static helper.
 */
using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Repository.SymphoniePro {
    public abstract class DataPoint {
        /// <summary>
        /// Value 2 is not defined, and SVGeneric and simple reuse Measurements' value 1, so
        /// comparisons treat them as Measurements.
        /// </summary>
        public enum DataPointClass
        {
            Diagnostic = 0,
            Measurements = 1,
            DailyData = 3,
            Communication = 4,
            // Names 010's stored data points give their class.
            SVGeneric = Measurements,
            simple = Measurements

        }

        /// <summary>
        /// This is a value type, so ScaledValues hands out a copy: changing a field of that copy
        /// leaves the stored values alone, and the whole struct must be assigned back through the
        /// setter.
        /// </summary>
        public struct ScaledStatisticalValues
        {
            public double Average;
            public double Sd;
            public double Minimum;
            public double Maximum;
            public double Gust;
            public double GustDirection;
            public double Total;
        }

        private int _iPackageID;
        private byte _byQuality;
        private DateTime _dtTimeStamp;
        private readonly bool _bFiltered;
        private ScaledStatisticalValues _ssv;
        private bool _bScalingErrorOccurred = false;

        public abstract string GetRawTabular(
            ExportMode exportMode,
            bool applyFilters);

        public abstract DataPointClass Class { get; }

        // This constructor is protected to ensure that the factory pattern for creating a DataPoint
        // is strictly used. A DataPoint should never be created in any other manner.
        protected DataPoint() {
        }

        public int PackageID {
            get {
                return _iPackageID;
            }
            set {
                _iPackageID = value;
            }
        }

        public byte Quality {
            get {
                return _byQuality;
            }
            set {
                _byQuality = value;
            }
        }


        public DateTime TimeStamp {
            get {
                return _dtTimeStamp;
            }
            set {
                _dtTimeStamp = value;
            }
        }

        public bool Filtered {
            get {
                return _bFiltered;
            }

        }

        public ScaledStatisticalValues ScaledValues {
            get {
                return _ssv;
            }
            set {
                _ssv = value;
            }
        }

        public bool ScalingErrorOccurred {
            get {
                return _bScalingErrorOccurred;
            }
            set {
                _bScalingErrorOccurred = value;
            }
        }
        /// <summary>
        /// Joins channel, type name, trimmed height, trimmed direction, column name and units in
        /// that order with mcst.Comma between them. Only height and direction are trimmed, and a
        /// null height or direction string throws.
        /// </summary>
        protected static string ConstructExportColumnHeader(Types.SensorHistory sh, string typeName, string columnName, string columnUnits) {
            return sh.Channel + mcst.Comma + typeName + mcst.Comma + sh.HeightString.Trim() + mcst.Comma +
                   sh.DirectionString.Trim() + mcst.Comma + columnName + mcst.Comma + columnUnits;
        }
    }
}
