/*
 * Describes one data series of a report by channel, sensor type, data type and units. It links to
 * its report both by ReportID and by the Report reference. The class sets the two independently,
 * so code that changes one must update the other itself.
 */
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class SeriesDefinition
    {
        private int dataSeriesId;
        private int reportId;
        private Byte channel;
        private byte sensorType;
        private byte dataType;
        private string units;
        private Report report;

        public SeriesDefinition()
        {
        }

        public int DataSeriesID { get => dataSeriesId; set => dataSeriesId = value; }
        public int ReportID { get => reportId; set => reportId = value; }
        public byte Channel { get => channel; set => channel = value; }
        public Byte SensorType { get => sensorType; set => sensorType = value; }
        public Byte DataType { get => dataType; set => dataType = value; }
        public string Units { get => units; set => units = value; }
        public Report Report { get => report; set => report = value; }
    }
}
