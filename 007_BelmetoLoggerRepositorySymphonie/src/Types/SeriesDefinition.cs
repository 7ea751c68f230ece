/*
 * Describes one data series of a report by channel, sensor type, data type and units. It can point
 * back to its Report both by ID and by object reference.
 */
using System.Diagnostics.CodeAnalysis;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "NOTE TO FUTURE:  we put them in a folder anyway.")]
    public class SeriesDefinition
    {
        #region Variables

        int _dataSeriesID;
        int _reportID;
        /// <summary>
        /// Channel, sensor type and data type are bytes, which limits each to 0 through 255.
        /// </summary>
        byte _channel;
        byte _sensorType;
        byte _dataType;
        string _units;

        /// <summary>
        /// ReportID and Report are set separately, so nothing here keeps the two in agreement or
        /// adds this series to Report.SeriesDefinitions.
        /// </summary>
        Report _report;

        #endregion Variables Variables

        public int DataSeriesID
        {
            get { return _dataSeriesID; }
            set { _dataSeriesID = value; }
        }

        public int ReportID
        {
            get { return _reportID; }
            set { _reportID = value; }
        }

        public byte Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public byte SensorType
        {
            get { return _sensorType; }
            set { _sensorType = value; }
        }

        public byte DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public string Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public Report Report
        {
            get { return _report; }
            set { _report = value; }
        }
    }
}
