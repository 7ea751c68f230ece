/*
 * Writes the board temperature from a diagnostic data point as one export cell per configured
 * column, under the column name BoardTemp with unit C.
 */
using System;
using System.Collections.Generic;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using System.Text;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public class BoardTemperatureDiagnosticFormatter : BaseDiagnosticFormatter
    {
        private static readonly string ColumnName = "BoardTemp";
        private static readonly string UnitString = "C";

        /// <summary>
        /// With no arguments, emits a single average column labelled Avg.
        /// </summary>
        public BoardTemperatureDiagnosticFormatter()
            : base(ColumnName, UnitString,
                new List<FormatterColumn>
                {
                    new FormatterColumn
                    {
                        Type = FormatterColumnType.Average,
                        Name = "Avg"
                    }
                }, new ColumnHeaderFormatter())
        {
        }

        public BoardTemperatureDiagnosticFormatter(List<FormatterColumn> columns)
            : base(ColumnName, UnitString, columns, new ColumnHeaderFormatter())
        {
        }

        public BoardTemperatureDiagnosticFormatter(List<FormatterColumn> columns,
            ColumnHeaderFormatter columnNamFormatter)
            : base(ColumnName, UnitString, columns, columnNamFormatter)
        {
        }


        public override string FormatScaledDataPoint(DataPointsSVDiagnostic dataPoint)
        {
            // When filtering is active for this channel, the text from GetPlaceHolder replaces all
            // columns.
            if (Filtered && ApplyFilters)
            {
                return GetPlaceHolder();
            }

            var retVal = new StringBuilder();

            foreach (var column in Columns)
            {
                switch (column.Type)
                {
                    case FormatterColumnType.Average:
                        // Each cell is tab-prefixed with two decimals, so 23.456 becomes
                        // "\t23.46", and the decimal separator follows the current culture; any
                        // column type other than Average throws.
                        retVal.Append(string.Format("\t{0:0.00}", dataPoint.BoardTemp));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return retVal.ToString();
        }
    }
}
