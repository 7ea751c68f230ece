/*
 * Contract for turning scaled statistical data points into text, with column headers built from a
 * sensor history, a placeholder string and flags for filtering.
 */
using static Belmeto.Logger.Repository.SymphoniePro.DataPoint;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.LoggerApp.SymPro.Interfaces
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
