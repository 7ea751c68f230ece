/*
 * Declares a formatter that turns a scaled statistics record into text, builds headers from a
 * sensor history and supplies a placeholder; the formatters shown emit that placeholder when both
 * flags are set.
 */
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    public interface IDataPointFormatter
    {
        bool ApplyFilters { get; set; }

        bool Filtered { get; set; }

        string FormatScaledDataPoint(ScaledStatisticalValues dataPoint);

        string GetColumnHeaders(SensorHistory sensorHistory);

        string GetPlaceHolder();
    }
}
