/*
 * Lists the seven statistics a formatter column can hold, numbered 0 to 6.
 */
namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public enum FormatterColumnType
    {
        Average,
        StandardDeviation,
        Minimum,
        Maximum,
        Gust,
        GustDirection,
        Total
    }
}
