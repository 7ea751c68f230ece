/*
 * Formats one analog-type channel's scaled statistics as text fields for export, one field per
 * column in the order of the column list. The parameterless constructor supplies average, standard
 * deviation, minimum and maximum columns with a default header formatter. The Filtered and
 * ApplyFilters flags, SensorHistory, GetPlaceHolder and FormatDouble come from the base formatter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public class AnalogFormatter : BaseDataPointFormatter
    {
        /// <summary>
        /// Default layout is four columns in Avg, SD, Min, Max order. Each column later yields one
        /// tab-prefixed field per data point.
        /// </summary>
        public AnalogFormatter() : this(new List<FormatterColumn>
            {
                new FormatterColumn { Type = FormatterColumnType.Average , Name = "Avg"},
                new FormatterColumn { Type = FormatterColumnType.StandardDeviation , Name = "SD"},
                new FormatterColumn { Type = FormatterColumnType.Minimum , Name = "Min"},
                new FormatterColumn { Type = FormatterColumnType.Maximum , Name = "Max"},
            },
            new ColumnHeaderFormatter() //default header info
            )
        { }

        public AnalogFormatter(List<FormatterColumn> formatterColumns) : this(formatterColumns, new ColumnHeaderFormatter()) { }

        public AnalogFormatter(List<FormatterColumn> columns, ColumnHeaderFormatter columnHeaderFormatter) : base(columns, columnHeaderFormatter) { }

        /// <summary>
        /// Chooses the header type label from the sensor history's data type byte. Any type other
        /// than calculated, thermistor or Modbus RTU is labelled Analog.
        /// </summary>
        public override string GetColumnTypeName()
        {
            switch (SensorHistory.DataType)
            {
                case (byte)SVDataType.Calculated:
                    return "Calculated";
                case (byte)SVDataType.Thermistor:
                    return "Therm";
                case (byte)SVDataType.ModbusRTU:
                    return "ModbusRTU";
                default:
                    return "Analog";
            }
        }

        public override string FormatScaledDataPoint(ScaledStatisticalValues dataPoint)
        {
            // The placeholder replaces the values only when both flags are set; either flag alone
            // still prints the numbers.
            if (Filtered && ApplyFilters)
            {
                return GetPlaceHolder();
            }

            // Each column appends a tab before its value, so the result starts with a tab. For the
            // default columns it has the shape tab, Avg, tab, SD, tab, Min, tab, Max.
            var stringBuilder = new StringBuilder();
            foreach (var formatterObject in Columns)
            {
                switch (formatterObject.Type)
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

                    // A column type this formatter has no value for throws here. A column list
                    // built for another formatter therefore fails at the first data point instead
                    // of silently dropping a field.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return stringBuilder.ToString();
        }
    }
}
