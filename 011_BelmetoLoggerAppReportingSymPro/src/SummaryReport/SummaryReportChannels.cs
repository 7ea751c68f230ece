namespace Belmeto.LoggerApp.Reporting.SymPro.SummaryReport
{
    /// <summary>
    /// Which channels a summary report shows: all, channels 1 to 13, or the channels above 13.
    /// </summary>
    public enum SummaryReportChannels
    {
        All,
        First13,
        Last13
    }
}
