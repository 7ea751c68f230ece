using Telerik.Reporting;

namespace Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport
{
    /// <summary>
    /// Layout of the time series report: the parameters that TimeSeriesReport fills, and the graph
    /// "graphReport", whose X axis is a date and time scale and whose data source is the series
    /// points.
    /// </summary>
    public class TimeSeriesReportLayout : Report
    {
        public TimeSeriesReportLayout()
        {
            foreach (var name in new[] { "ReportName", "Units", "TimestampStart", "TimestampEnd", "Project", "Description", "Elevation", "InstrumentConfigurationDescription" })
            {
                ReportParameters.Add(new ReportParameter(name));
            }

            var graph = new Graph { Name = "graphReport" };
            graph.CoordinateSystems.Add(new CartesianCoordinateSystem { XAxis = new GraphAxis { Scale = new DateTimeScale() } });
            var detail = new DetailSection();
            detail.Items.Add(graph);
            Items.Add(detail);
        }
    }
}
