using System;
using System.Collections.Generic;
using System.Text;
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// Anemometer channels export the average, standard deviation, minimum, maximum and gust.
    /// </summary>
    public class AnemometerFormatter : BaseDataPointFormatter
    {
        public AnemometerFormatter() : this(new List<FormatterColumn>
            {
                new FormatterColumn { Type = FormatterColumnType.Average },
                new FormatterColumn { Type = FormatterColumnType.StandardDeviation },
                new FormatterColumn { Type = FormatterColumnType.Minimum },
                new FormatterColumn { Type = FormatterColumnType.Maximum },
                new FormatterColumn { Type = FormatterColumnType.Gust }
            }, new ColumnHeaderFormatter())
        { }

        public AnemometerFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnHeaderFormatter) : base(columns, columnHeaderFormatter) { }

        public override string GetColumnTypeName()
        {
            return "Anem";
        }

        public override string FormatScaledDataPoint(ScaledStatisticalValues dataPoint)
        {
            if (Filtered && ApplyFilters)
            {
                return GetPlaceHolder();
            }

            var stringBuilder = new StringBuilder();
            foreach (var column in Columns)
            {
                switch (column.Type)
                {
                    case FormatterColumnType.Average:
                        stringBuilder.Append("\t" + FormatDouble(dataPoint.Average));
                        break;
                    case FormatterColumnType.StandardDeviation:
                        stringBuilder.Append("\t" + FormatDouble(dataPoint.Sd));
                        break;
                    case FormatterColumnType.Minimum:
                        stringBuilder.Append("\t" + FormatDouble(dataPoint.Minimum));
                        break;
                    case FormatterColumnType.Maximum:
                        stringBuilder.Append("\t" + FormatDouble(dataPoint.Maximum));
                        break;
                    case FormatterColumnType.Gust:
                        stringBuilder.Append("\t" + FormatDouble(dataPoint.Gust));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException($"Column type {column.Type} is not supported by this formatter.");
                }
            }

            return stringBuilder.ToString();
        }
    }
}
