/*
 * Formats a scaled totalizer record in which only the Total column carries a value. Deviation,
 * minimum and maximum columns become empty fields. The constructors chain the same way as the
 * analog formatter, with a single Total column by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class TotalizerFormatter : BaseDataPointFormatter
    {
        public TotalizerFormatter() : this(new List<FormatterColumn>
        {
            new FormatterColumn { Type = FormatterColumnType.Total }
        }, new ColumnHeaderFormatter()) { }

        public TotalizerFormatter(List<FormatterColumn> columns) : this(columns, new ColumnHeaderFormatter()) { }

        public TotalizerFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnHeaderFormatter) : base(columns, columnHeaderFormatter)
        { }

        public override string GetColumnTypeName()
        {
            return "Total";
        }

        /// <summary>
        /// With columns Sum and Max, the output is a tab, the formatted total, then a lone tab.
        /// </summary>
        public override string FormatScaledDataPoint(ScaledStatisticalValues dataPoint)
        {
            // With both flags set, the placeholder replaces the whole record.
            if (Filtered && ApplyFilters)
            {
                return GetPlaceHolder();
            }

            var dataPointStringBuilder = new StringBuilder();

            foreach (var column in Columns)
            {
                switch (column.Type)
                {
                    case FormatterColumnType.StandardDeviation:
                    case FormatterColumnType.Minimum:
                    case FormatterColumnType.Maximum:
                        dataPointStringBuilder.Append("\t");
                        break;
                    case FormatterColumnType.Total:
                        // The total is formatted by the base FormatDouble, like the values in the
                        // other scaled formatters.
                        dataPointStringBuilder.Append("\t" + FormatDouble(dataPoint.Total));
                        break;
                    default:
                        // Average throws here, unlike in the analog and vane formatters, as do
                        // Gust and GustDirection.
                        throw new ArgumentOutOfRangeException($"Column type {column.Type} is not supported by this formatter.");
                }
            }

            return dataPointStringBuilder.ToString();
        }
    }
}
