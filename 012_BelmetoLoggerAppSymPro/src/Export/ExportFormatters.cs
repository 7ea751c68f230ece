namespace Belmeto.LoggerApp.SymPro.Export
{
    /// <summary>
    /// Holds the formatters per data kind; currently only anemometer data.
    /// </summary>
    public class ExportFormatters
    {
        // Formatter used to format Anemometer Data
        public AnemometerFormatter AnemometerFormatter { get; set; }
    }

    /// <summary>
    /// Determines what the column values should contain
    /// </summary>
    public enum FormatterColumnType
    {
        /// <summary>
        /// This will be the column of data that is the average values
        /// </summary>
        Average,
        /// <summary>
        /// This will be the column of data that is the standard deviation
        /// </summary>
        StandardDeviation,
        /// <summary>
        /// This will be the column of data that is the minimum values
        /// </summary>
        Minimum,
        /// <summary>
        /// This will be the column of data that is the maximum values
        /// </summary>
        Maximum,
        /// <summary>
        /// This will be the column the data that is the gust values
        /// </summary>
        Gust,
        /// <summary>
        /// This will be the column of data that is the gust direction
        /// </summary>
        GustDirection,
        /// <summary>
        /// This will be a total of all values in the column
        /// </summary>
        Total
    }
}
