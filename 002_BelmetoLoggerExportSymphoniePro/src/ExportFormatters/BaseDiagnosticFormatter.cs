using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// Common part of the diagnostic formatters: one quantity of a diagnostic record (its name and
    /// unit) written in the configured columns; the columns are read from an export configuration
    /// file as child elements named after them.
    /// </summary>
    public abstract class BaseDiagnosticFormatter : IXmlSerializable
    {
        protected BaseDiagnosticFormatter(string columnName, string unitString, List<FormatterColumn> columns, ColumnHeaderFormatter columnHeaderFormatter)
        {
            Name = columnName;
            Units = unitString;
            Columns = columns;
            ColumnHeaderFormatter = columnHeaderFormatter;
        }

        public string Name { get; }

        public string Units { get; }

        public List<FormatterColumn> Columns { get; set; }

        public ColumnHeaderFormatter ColumnHeaderFormatter { get; set; }

        public bool ApplyFilters { get; set; }

        public bool Filtered { get; set; }

        public abstract string FormatScaledDataPoint(DataPointsSVDiagnostic dataPoint);

        public string GetColumnHeaders()
        {
            var stringBuilder = new StringBuilder();
            foreach (var column in Columns)
            {
                stringBuilder.Append("\t" + ColumnHeaderFormatter.GetColumnHeader(Name, column.Name, Units));
            }

            return stringBuilder.ToString();
        }

        public string GetPlaceHolder()
        {
            return string.Concat(Columns.Select(c => "\t"));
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
