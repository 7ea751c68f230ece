/*
 * Formats the Batt12V average, minimum and maximum of a diagnostic record as tab-prefixed text,
 * one field per configured column, with the column name and unit handed to the base diagnostic
 * formatter. The parameterless constructor starts with an empty column list, so
 * ConfigureForDiagnosticExport has to run first, or every record formats to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class IPackBatteryDiagnosticFormatter : BaseDiagnosticFormatter
    {
        internal static readonly string ColumnName = "iPackBatt";

        internal static readonly string UnitString = "V";

        public IPackBatteryDiagnosticFormatter() 
            : base(ColumnName, UnitString, new List<FormatterColumn>(), new ColumnHeaderFormatter())
        {
        }

        public IPackBatteryDiagnosticFormatter(List<FormatterColumn> columns)
            : base(ColumnName, UnitString, columns, new ColumnHeaderFormatter())
        { }

        public IPackBatteryDiagnosticFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnFormatter)
            : base(ColumnName, UnitString, columns, columnFormatter)
        { }

        /// <summary>
        /// Each column adds a tab and a value with three decimals in the current culture: with Avg,
        /// Min and Max columns, values 12.3456, 11.9 and 13 give "\t12.346\t11.900\t13.000".
        /// </summary>
        public override string FormatScaledDataPoint(DataPointsSVDiagnostic dataPoint)
        {
            // With both flags set, the whole record becomes the placeholder and no column values
            // are written.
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
                        dataPointStringBuilder.Append($"\t{dataPoint.Batt12VAvg:0.000}");
                        break;
                    case FormatterColumnType.Minimum:
                        dataPointStringBuilder.Append($"\t{dataPoint.Batt12VMin:0.000}");
                        break;
                    case FormatterColumnType.Maximum:
                        dataPointStringBuilder.Append($"\t{dataPoint.Batt12VMax:0.000}");
                        break;
                    case FormatterColumnType.StandardDeviation:
                        // There is no deviation value here, so the column gets an empty field and
                        // the later columns stay aligned.
                        dataPointStringBuilder.Append($"\t");
                        break;
                    default:
                        // Gust, GustDirection and Total columns throw, so a column list configured
                        // elsewhere must avoid them.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return dataPointStringBuilder.ToString();
        }

        public void ConfigureForDiagnosticExport()
        {
            // Only an empty list is filled. A list that was supplied or already configured stays
            // as it is, and repeated calls add no duplicate columns.
            if (!Columns.Count.Equals(0))
            {
                return;
            }

            // Name is set after Type and maps back to the same type, so the two assignments agree.
            Columns.Add(new FormatterColumn() { Type = FormatterColumnType.Average, Name = "Avg" });
            Columns.Add(new FormatterColumn() { Type = FormatterColumnType.Minimum, Name = "Min" });
            Columns.Add(new FormatterColumn() { Type = FormatterColumnType.Maximum, Name = "Max" });
        }
    }
}
