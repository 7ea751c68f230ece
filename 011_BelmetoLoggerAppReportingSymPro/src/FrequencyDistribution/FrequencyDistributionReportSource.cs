using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telerik.Reporting;

namespace Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution
{
    /// <summary>
    /// The frequency distribution report: its descriptor, and one series of bins for each of the
    /// descriptor's data series, in the same order.
    /// </summary>
    public class FrequencyDistributionReportSource : ReportSource
    {
        public FrequencyDistributionReportSource(ReportDescriptor descriptor, List<ObservableCollection<CartesianChartDataPoint>> series)
        {
            Descriptor = descriptor;
            Series = series;
        }

        public ReportDescriptor Descriptor { get; }

        public List<ObservableCollection<CartesianChartDataPoint>> Series { get; }
    }
}
