/*
 * Formats the Batt2V average, minimum and maximum of a diagnostic record as tab-prefixed text, one
 * field per column, passing the column name and unit to the base diagnostic formatter. Unlike the
 * iPack formatter, the parameterless constructor already supplies Avg, Min and Max columns, and
 * the other constructors take a caller's list and optionally its own header formatter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class LoggerBatteryDiagnosticFormatter : BaseDiagnosticFormatter
    {
        private static readonly string ColumnName = "LoggerBatt";

        private static readonly string UnitString = "V";

        public LoggerBatteryDiagnosticFormatter() 
            : base(ColumnName, UnitString, new List<FormatterColumn>
            {
                new FormatterColumn{Type = FormatterColumnType.Average, Name = "Avg"},
                new FormatterColumn { Type = FormatterColumnType.Minimum, Name = "Min" },
                new FormatterColumn { Type = FormatterColumnType.Maximum, Name = "Max" }
            }, new ColumnHeaderFormatter())
        {
        }

        public LoggerBatteryDiagnosticFormatter(List<FormatterColumn> columns)
            : base(ColumnName, UnitString, columns, new ColumnHeaderFormatter())
        { }

        public LoggerBatteryDiagnosticFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnNamFormatter)
            : base(ColumnName, UnitString, columns, columnNamFormatter)
        { }


        /// <summary>
        /// Columns are written in list order, each as a tab plus a three-decimal value in the
        /// current culture. For example, Batt2VAvg 2.05 and Batt2VMax 2.1 with columns Avg and Max
        /// give "\t2.050\t2.100".
        /// </summary>
        public override string FormatScaledDataPoint(DataPointsSVDiagnostic dataPoint)
        {
            // Filtering replaces the entire record with the placeholder instead of individual
            // values.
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
                        dataPointStringBuilder.Append($"\t{dataPoint.Batt2VAvg:0.000}");
                        break;
                    case FormatterColumnType.Minimum:
                        dataPointStringBuilder.Append($"\t{dataPoint.Batt2VMin:0.000}");
                        break;
                    case FormatterColumnType.Maximum:
                        dataPointStringBuilder.Append($"\t{dataPoint.Batt2VMax:0.000}");
                        break;
                    case FormatterColumnType.StandardDeviation:
                        // A deviation column has no value here, so it is written as an empty field
                        // to keep the following columns in place.
                        dataPointStringBuilder.Append($"\t");
                        break;
                    default:
                        // Gust, GustDirection and Total columns throw.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return dataPointStringBuilder.ToString();
        }
    }
}
