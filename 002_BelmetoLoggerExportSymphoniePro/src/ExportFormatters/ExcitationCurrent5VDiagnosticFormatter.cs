using System;
using System.Collections.Generic;
using System.Text;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// Writes the 5 V sensor excitation current columns, taken from the SensorCurr5V fields, with
    /// three decimals.
    /// </summary>
    public class ExcitationCurrent5VDiagnosticFormatter : BaseDiagnosticFormatter
    {
        private static readonly string ColumnName = "ExcCurr5V";

        private static readonly string UnitString = "mA";

        public ExcitationCurrent5VDiagnosticFormatter()
            : base(ColumnName, UnitString, new List<FormatterColumn>
            {
                new FormatterColumn { Type = FormatterColumnType.Average },
                new FormatterColumn { Type = FormatterColumnType.Minimum },
                new FormatterColumn { Type = FormatterColumnType.Maximum }
            }, new ColumnHeaderFormatter())
        {
        }

        public override string FormatScaledDataPoint(DataPointsSVDiagnostic dataPoint)
        {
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
                        dataPointStringBuilder.Append($"\t{dataPoint.SensorCurr5VAvg:0.000}");
                        break;
                    case FormatterColumnType.Minimum:
                        dataPointStringBuilder.Append($"\t{dataPoint.SensorCurr5VMin:0.000}");
                        break;
                    case FormatterColumnType.Maximum:
                        dataPointStringBuilder.Append($"\t{dataPoint.SensorCurr5VMax:0.000}");
                        break;
                    case FormatterColumnType.StandardDeviation:
                        dataPointStringBuilder.Append("\t");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return dataPointStringBuilder.ToString();
        }
    }
}
