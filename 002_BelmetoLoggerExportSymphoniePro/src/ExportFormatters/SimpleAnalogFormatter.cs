/*
 * Formats a scaled analog record in which only the average carries a value. Deviation, minimum and
 * maximum columns are written as empty fields so a shared column layout stays aligned. The two
 * shorter constructors chain to the full one, which by default uses a single Average column and a
 * new ColumnHeaderFormatter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class SimpleAnalogFormatter : BaseDataPointFormatter
    {
        public SimpleAnalogFormatter() : this(new List<FormatterColumn>
        {
            new FormatterColumn { Type = FormatterColumnType.Average }
        }, new ColumnHeaderFormatter()) { }

        public SimpleAnalogFormatter(List<FormatterColumn> columns) : this(columns, new ColumnHeaderFormatter()) { }

        public SimpleAnalogFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnHeaderFormatter) : base(columns, columnHeaderFormatter)
        { }

        public override string GetColumnTypeName()
        {
            return "Analog";
        }

        /// <summary>
        /// Fields follow the order of Columns, each starting with a tab. With columns Avg and SD,
        /// the result is a tab, the formatted average, then a lone tab.
        /// </summary>
        public override string FormatScaledDataPoint(ScaledStatisticalValues dataPoint)
        {
            // When both flags are set, the placeholder stands in for the whole record.
            if (Filtered && ApplyFilters)
            {
                return GetPlaceHolder();
            }

            var dataPointStringBuilder = new StringBuilder();

            foreach (var column in Columns)
            {
                switch (column.Type)
                {
                    case FormatterColumnType.Average:
                        // FormatDouble comes from the base formatter and sets the number text for
                        // every analog value.
                        dataPointStringBuilder.Append("\t" + FormatDouble(dataPoint.Average));
                        break;
                    case FormatterColumnType.StandardDeviation:
                    case FormatterColumnType.Minimum:
                    case FormatterColumnType.Maximum:
                        dataPointStringBuilder.Append("\t");
                        break;
                    default:
                        // Gust, GustDirection and Total columns throw, and the message names the
                        // unsupported type.
                        throw new ArgumentOutOfRangeException($"Column type {column.Type} is not supported by this formatter.");
                }
            }

            return dataPointStringBuilder.ToString();
        }
    }
}
