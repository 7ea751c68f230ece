/*
 * Builds frequency distribution data for each data series in the descriptor. For each series it
 * reads that sensor type's points over the period, keeps the series' channel, scales them, and
 * counts the chosen statistic into integer bins from 0 to 45. The result has one percentage
 * collection per series, in the order of Descriptor.DataSeries. The period is shifted by the
 * site's time zone offset first, and the daily loggers and sensor histories are loaded once and
 * shared by every series for scaling.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using static Belmeto.LoggerApp.SymPro.UserSettings;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution
{
  public class FrequencyDistributionReport : BaseReport
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="FrequencyDistributionReport" /> class.
    /// </summary>
    /// <param name="site">The site.</param>
    /// <param name="reportDescriptor">The report descriptor.</param>
    public FrequencyDistributionReport(ISymPROSite site, ReportDescriptor reportDescriptor)
    {
      this.Site = site;
      this.Descriptor = reportDescriptor;
    }

    /// <summary>
    /// Gets Time Series ready data based on local time start/stop and the DataSeriesDescriptors previously provided to the constructor
    /// </summary>
    /// <param name="startLocal">The start local.</param>
    /// <param name="stopLocal">The stop local.</param>
    /// <returns></returns>
    public List<ObservableCollection<CartesianChartDataPoint>> GetTimeSeriesData(DateTime? startLocal, DateTime? stopLocal)
    {
      // Sets LocalStart and LocalStop, which every data store query below uses; a null bound stays
      // null.
      ApplyTimeZoneOffset(startLocal, stopLocal);

      var lstObsCollection = new List<ObservableCollection<CartesianChartDataPoint>>();
      // Fills DailyLoggers, which ScalingStrategy.Scale receives below, so this call must run
      // before the series loop.
      this.LoadDailyLoggers();
      this.SensorHistories = SensorHistoryUtilities.GetSortedHistories(this.Site, false);
      // This one list is reused for every series, and the Clear at the top of the loop keeps
      // points from carrying into the next series.
      var lstDataPoints = new List<DataPoint>();

      foreach (DataSeriesDescriptor dataSeriesDescriptor in this.Descriptor.DataSeries)
      {
        lstDataPoints.Clear();
        // A sensor type with no case here adds no points, so that series gives an all-zero
        // distribution over bins 0 to 45.
        switch (dataSeriesDescriptor.SensorType)
        {
          case SVDataType.Generic:
            lstDataPoints.AddRange(this.Site.DataStore.GetDataPointGenerics(this.LocalStart, this.LocalStop).Where(dp => dp.Channel == dataSeriesDescriptor.Channel));
            break;
          case SVDataType.Anem:
            lstDataPoints.AddRange(this.Site.DataStore.GetDataPointAnemometers(this.LocalStart, this.LocalStop).Where(dp => dp.Channel == dataSeriesDescriptor.Channel));
            break;
          case SVDataType.Totalizer:
            lstDataPoints.AddRange(this.Site.DataStore.GetDataPointTotalizers(this.LocalStart, this.LocalStop).Where(dp => dp.Channel == dataSeriesDescriptor.Channel));
            break;
          case SVDataType.Simple:
            lstDataPoints.AddRange(this.Site.DataStore.GetDataPointSimples(this.LocalStart, this.LocalStop).Where(dp => dp.Channel == dataSeriesDescriptor.Channel));
            break;
          case SVDataType.VaneWithNoOffset:
          case SVDataType.VaneWithOffset:
          case SVDataType.Vane:
            // The three vane types are all read through the vane query.
            lstDataPoints.AddRange(this.Site.DataStore.GetDataPointVanes(this.LocalStart, this.LocalStop).Where(dp => dp.Channel == dataSeriesDescriptor.Channel));
            break;
        }

        ScalingStrategy.Scale(lstDataPoints, this.SensorHistories, this.DailyLoggers, SensorConfigurationsPath.Value, ExportMode.Default);
        // Values whose integer part is below 0 or above 45 are dropped, so 45.9 truncates to 45
        // and is kept. The bounds also make every bin from 0 to 45 appear, even when it is empty.
        var fd = new SymPro.FrequencyDistribution.FrequencyDistribution(min: 0, max: 45);
        foreach (var dp in lstDataPoints)
        {
          switch (dataSeriesDescriptor.DataType)
          {
            case ChannelDataType.Average:
              fd.AddDataPointValue(dp.ScaledValues.Average);
              break;
            case ChannelDataType.Min:
              fd.AddDataPointValue(dp.ScaledValues.Minimum);
              break;
            case ChannelDataType.Max:
              fd.AddDataPointValue(dp.ScaledValues.Maximum);
              break;
            case ChannelDataType.StandardDeviation:
              fd.AddDataPointValue(dp.ScaledValues.Sd);
              break;
          }
        }

        lstObsCollection.Add(new ObservableCollection<CartesianChartDataPoint>(fd.GetFrequencyDistributionSeries()));
      }

      return lstObsCollection;
    }

  }
}
