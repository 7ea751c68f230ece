/*
 * Holds one export setup: its description, its formatters and the file it came from. The defaults
 * of a text output extension and an anemometer formatter apply until deserialized values replace
 * them. FormatterColumn converts between a column type and its header abbreviation in both
 * directions.
 */
using System;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public class ExportConfiguration
    {
        public ExportDescription Description { get; set; }
        public ExportFormatters Formatters { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }     
        
        public ExportConfiguration()
        {
            Description = new ExportDescription();
            // A deserializer runs this parameterless constructor first, so members missing from
            // the file keep these defaults instead of being null.
            Formatters = new ExportFormatters
            {
                AnemometerFormatter = new AnemometerFormatter()
            };
        }

        /// <summary>
        /// A single shared instance whose properties stay settable, so any change to it is seen by
        /// every caller that uses Empty.
        /// </summary>
        public static ExportConfiguration Empty { get; } = new ExportConfiguration();
        
    }

    public class ExportDescription
    {
        public string Name { get; set; }
        public string OutputExtension { get; set; }

        public ExportDescription()
        {
            OutputExtension = Properties.Resources.TextExtension;
        }
    }

    public class FormatterColumn
    {
        /// <summary>
        /// Determines the type of column being created 
        /// i.e. Average, Standard Deviation etc
        /// </summary>
        public FormatterColumnType Type { get; set; }

        /// <summary>
        /// Column name will be displayed in the header row
        /// </summary>
        public string Name
        {
            get
            {
                // Only five of the seven column types have an abbreviation; GustDirection and
                // Total fall to the default case and throw.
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
                    default:
                        // Reached for GustDirection, Total or any undefined value, so reading Name
                        // on such a column throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                // The inverse of the getter, and the match is case-sensitive: "Avg" sets Average,
                // while "avg" throws.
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
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
