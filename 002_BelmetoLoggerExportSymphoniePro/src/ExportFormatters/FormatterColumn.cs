/*
 * Stores one output column as a FormatterColumnType and maps it to and from a short text label
 * through Name, which has no field of its own and only reads or rewrites Type.
 */
using System;
using System.Diagnostics;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    [DebuggerDisplay("{Name}, {Type}")]
    public class FormatterColumn
    {
        public FormatterColumnType Type { get; set; }

        /// <summary>
        /// The getter derives the label from Type, and the setter parses a label and overwrites
        /// Type. In an initializer the last assignment wins, so Type = Average with Name = "Min"
        /// ends as Minimum.
        /// </summary>
        public string Name
        {
            get
            {
                switch (Type)
                {
                    case FormatterColumnType.Average:
                        return "Avg";
                    case FormatterColumnType.StandardDeviation:
                        return "SD";
                    case FormatterColumnType.Minimum:
                        return "Min";
                    case FormatterColumnType.Maximum:
                        return "Max";
                    case FormatterColumnType.Gust:
                        return "Gust";
                    case FormatterColumnType.Total:
                        return "Sum";
                    case FormatterColumnType.GustDirection:
                        return "GustDir";
                    default:
                        // Reached only for an integer cast to the enum that matches none of its
                        // seven members.
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                switch (value)
                {
                    case "Avg":
                        Type = FormatterColumnType.Average;
                        break;
                    case "SD":
                        Type = FormatterColumnType.StandardDeviation;
                        break;
                    case "Min":
                        Type = FormatterColumnType.Minimum;
                        break;
                    case "Max":
                        Type = FormatterColumnType.Maximum;
                        break;
                    case "Gust":
                        Type = FormatterColumnType.Gust;
                        break;
                    case "Sum":
                        Type = FormatterColumnType.Total;
                        break;
                    case "GustDir":
                        Type = FormatterColumnType.GustDirection;
                        break;
                    default:
                        // Matching is exact and case-sensitive, so "avg" or "Total" throw here and
                        // leave Type unchanged; the label for Total is "Sum".
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
