/*
 * Formats a scaled wind-vane record, writing average, standard deviation and gust direction.
 * Minimum and maximum columns become empty fields. Its constructors do not pass a
 * ColumnHeaderFormatter to the base, unlike the analog and totalizer formatters; they assign
 * Columns directly and rely on the base's parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class VaneFormatter : BaseDataPointFormatter
    {
        public VaneFormatter() : this(new List<FormatterColumn>()
        {
            new FormatterColumn { Type = FormatterColumnType.Average, Name = "Avg" },
            new FormatterColumn { Type = FormatterColumnType.StandardDeviation, Name = "SD" },
            new FormatterColumn { Type = FormatterColumnType.GustDirection, Name = "GustDir" }
        })
        {
        }

        /// <summary>
        /// The caller's list is stored as given, so later changes to that list change this
        /// formatter's output.
        /// </summary>
        public VaneFormatter(List<FormatterColumn> columns)
        {
            Columns = columns;
        }

        public override string GetColumnTypeName()
        {
            return "Vane";
        }

        /// <summary>
        /// Each column adds a tab and the base-formatted value. With the default columns Avg, SD
        /// and GustDir, a record produces three fields in that order: Average, Sd, then
        /// GustDirection.
        /// </summary>
        public override string FormatScaledDataPoint(ScaledStatisticalValues dataPoint)
        {
            // When both flags are set, the placeholder replaces the whole record.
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
                        dataPointStringBuilder.Append("\t" + FormatDouble(dataPoint.Average));
                        break;
                    case FormatterColumnType.StandardDeviation:
                        dataPointStringBuilder.Append("\t" + FormatDouble(dataPoint.Sd));
                        break;
                    case FormatterColumnType.GustDirection:
                        dataPointStringBuilder.Append("\t" + FormatDouble(dataPoint.GustDirection));
                        break;
                    case FormatterColumnType.Minimum:
                    case FormatterColumnType.Maximum:
                        // Minimum and maximum have no value for a vane, so they are written as
                        // empty fields.
                        dataPointStringBuilder.Append("\t");
                        break;
                    default:
                        // Gust and Total columns throw, naming the unsupported type.
                        throw new ArgumentOutOfRangeException($"Column type {column.Type} is not supported by this formatter.");
                }
            }

            return dataPointStringBuilder.ToString();
        }
    }
}
