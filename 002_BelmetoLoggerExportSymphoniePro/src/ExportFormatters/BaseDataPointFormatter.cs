using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// Common part of the channel formatters: the configured columns, the headings and blanks
    /// that go with them, and reading the columns from an export configuration file, where each
    /// child element names one column ("Avg", "SD", "Min", "Max", "Gust", "Sum", "GustDir").
    /// </summary>
    public abstract class BaseDataPointFormatter : IDataPointFormatter, IXmlSerializable
    {
        protected BaseDataPointFormatter()
        {
            Columns = new List<FormatterColumn>();
            ColumnHeaderFormatter = new ColumnHeaderFormatter();
        }

        protected BaseDataPointFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnHeaderFormatter)
        {
            Columns = columns;
            ColumnHeaderFormatter = columnHeaderFormatter;
        }

        public List<FormatterColumn> Columns { get; set; }

        public ColumnHeaderFormatter ColumnHeaderFormatter { get; set; }

        /// <summary>
        /// The history of the channel whose headings were asked for last.
        /// </summary>
        public SensorHistory SensorHistory { get; set; }

        public bool ApplyFilters { get; set; }

        public bool Filtered { get; set; }

        public abstract string GetColumnTypeName();

        public abstract string FormatScaledDataPoint(ScaledStatisticalValues dataPoint);

        public string GetColumnHeaders(SensorHistory sensorHistory)
        {
            SensorHistory = sensorHistory;
            var stringBuilder = new StringBuilder();
            foreach (var column in Columns)
            {
                stringBuilder.Append("\t" + ColumnHeaderFormatter.GetColumnHeader(sensorHistory, GetColumnTypeName(), column.Name));
            }

            return stringBuilder.ToString();
        }

        public string GetPlaceHolder()
        {
            return string.Concat(Columns.Select(c => "\t"));
        }

        protected static string FormatDouble(double value)
        {
            return value.ToString("0.000000", CultureInfo.CurrentCulture);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Columns = new List<FormatterColumn>();
            var element = XNode.ReadFrom(reader) as XElement;
            if (element == null)
            {
                return;
            }

            foreach (var columnElement in element.Elements())
            {
                Columns.Add(new FormatterColumn { Name = columnElement.Name.LocalName });
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var column in Columns)
            {
                writer.WriteElementString(column.Name, string.Empty);
            }
        }
    }
}
