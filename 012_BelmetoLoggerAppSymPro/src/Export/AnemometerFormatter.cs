/*
 * Turns one anemometer's scaled readings into tab-separated text for export. Each entry in Columns
 * yields one header field and one value field, in list order, so headers, placeholders and data
 * rows always have the same column count. Rows become blank placeholders when both Filtered and
 * ApplyFilters are set. Column names can be loaded from XML, one column per child element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml;
using System.Text;
using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using Belmeto.LoggerApp.Fleet.Repository.DataPoint;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public class AnemometerFormatter : IDataPointFormatter, IXmlSerializable
    {
        /// <summary>
        /// The defaults set only Type, in a fixed order: average, standard deviation, minimum,
        /// maximum, gust.
        /// </summary>
        public AnemometerFormatter()
        {
            Columns = new List<FormatterColumn>();
            Columns.Add(new FormatterColumn { Type = FormatterColumnType.Average });
            Columns.Add(new FormatterColumn { Type = FormatterColumnType.StandardDeviation });
            Columns.Add(new FormatterColumn { Type = FormatterColumnType.Minimum });
            Columns.Add(new FormatterColumn { Type = FormatterColumnType.Maximum });
            Columns.Add(new FormatterColumn { Type = FormatterColumnType.Gust });
        }

        /// <summary>
        /// The caller's list is kept by reference, not copied, so later changes to it change this
        /// formatter's output.
        /// </summary>
        public AnemometerFormatter(List<FormatterColumn> columns)
        {
            Columns = columns;
        }

        public List<FormatterColumn> Columns { get; set; }

        /// <summary>
        /// Every field starts with a tab, so the result is meant to follow an earlier field on the
        /// same line. For example, channel 3, height "40m ", direction "N", column "Avg" and units
        /// "m/s" give "\tCh3_Anem_40m_N_Avg_m/s".
        /// </summary>
        public string GetColumnHeaders(SensorHistory sensorHistory)
        {
            StringBuilder str = new StringBuilder();

            foreach (FormatterColumn col in Columns)
            {
                str.Append(String.Format("\t{0}", ConstructExportColumnHeader(sensorHistory, col.Name, sensorHistory.UnitsString)));
            }

            return str.ToString();
        }

        /// <summary>
        /// Emits one bare tab per column, so a skipped row keeps its columns aligned with the
        /// header.
        /// </summary>
        public string GetPlaceHolder()
        {
            StringBuilder str = new StringBuilder();

            foreach (FormatterColumn col in Columns)
            {
                str.Append("\t");
            }

            return str.ToString();
        }

        /// <summary>
        /// Values use six decimals, so 5.5 becomes "5.500000". Because no culture is passed, the
        /// decimal separator follows the current culture.
        /// </summary>
        public string FormatScaledDataPoint(GetScaledValuesResponse dataPoint)
        {
            if (Filtered && ApplyFilters)
                return GetPlaceHolder();

            StringBuilder str = new StringBuilder();

            foreach (FormatterColumn col in Columns)
            {
                switch (col.Type)
                {
                    case FormatterColumnType.Average:
                        str.Append(String.Format("\t{0}", dataPoint.Average.ToString("0.000000")));
                        break;
                    case FormatterColumnType.StandardDeviation:
                        str.Append(String.Format("\t{0}", dataPoint.SD.ToString("0.000000")));
                        break;
                    case FormatterColumnType.Minimum:
                        str.Append(String.Format("\t{0}", dataPoint.Minimum.ToString("0.000000")));
                        break;
                    case FormatterColumnType.Maximum:
                        str.Append(String.Format("\t{0}", dataPoint.Maximum.ToString("0.000000")));
                        break;
                    case FormatterColumnType.Gust:
                        str.Append(String.Format("\t{0}", dataPoint.Gust.ToString("0.000000")));
                        break;
                    // A Type outside the five handled cases throws, and the whole row fails rather
                    // than skipping that column.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return str.ToString();
        }

        public bool ApplyFilters { get; set; }
        public bool Filtered { get; set; }

        /// <summary>
        /// Only HeightString and DirectionString are trimmed. The channel and units are inserted
        /// exactly as given.
        /// </summary>
        internal string ConstructExportColumnHeader(SensorHistory sensorHistory, string columnName, string columnUnits)
        {
            return "Ch" + sensorHistory.Channel + "_Anem_" + sensorHistory.HeightString.Trim() + "_" + sensorHistory.DirectionString.Trim() + "_" + columnName + "_" + columnUnits;
        }

        #region XmlSerializer implementation

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Columns is always replaced by a new list first. Only each child element's local name is
        /// used; attributes and text are ignored, and Type is not set.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            Columns = new List<FormatterColumn>();

            XElement root = XNode.ReadFrom(reader) as XElement;

            // If the node read is not an element, Columns is left empty.
            if (root == null)
                return;

            foreach (FormatterColumn column in root.Nodes().Where(n => n.NodeType.Equals(XmlNodeType.Element)).Select(element => new FormatterColumn
            {
                Name = (element as XElement).Name.LocalName
            }))
            {
                Columns.Add(column);
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
        }

        #endregion
    }
}
