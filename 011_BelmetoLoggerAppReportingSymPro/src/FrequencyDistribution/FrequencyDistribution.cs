using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution
{
  /// <summary>
  /// Counts values in unit-wide integer bins, optionally limited to an inclusive range.
  /// </summary>
  public class FrequencyDistribution
  {
    #region Variables

    List<double> values;
    int? binLowerBound = null;
    int? binUpperBound = null;
    #endregion

    #region Constructors and Destructors

    public FrequencyDistribution(int? min = null, int? max = null)
    {
      values = new List<double>();
      binLowerBound = min;
      binUpperBound = max;
    }

    #endregion // Constructors and Destructors
    #region Public Methods and 
    /// <summary>Values can be added after the desired bins are defined (after the constructor is called).
    /// Call this multiple times to add multiple values to the frequency distribution
    /// This method makes neither considerations nor adjustments for time-series data.</summary>
    /// <param name="value">the values.</param>
    public void AddDataPointValue(double value)
    {
      // Values are truncated toward zero before the range check, so 45.9 passes a max of 45 and
      // lands in bin 45.
      if ((int)value > (this.binUpperBound ?? int.MaxValue))
        return;
      if ((int)value < (this.binLowerBound ?? int.MinValue))
        return;
      this.values.Add(value);
    }

    public IEnumerable<CartesianChartDataPoint> GetFrequencyDistributionSeries()
    {
      var d = new Dictionary<int, int>();
      foreach (var value in this.values)
      {
        // Truncation also picks the bin, so -0.5 falls into bin 0.
        int key = (int)value;
        if (!d.ContainsKey(key))
          d.Add(key, 0);
        d[key]++;
      }
      return BuildSeries(d, this.binLowerBound, this.binUpperBound);
    }
    #endregion // Public Methods


    #region Internal and Private Methods // adds any missing bins inside the range


    /// <summary>
    /// Fills gaps so every integer bin from the lower to the upper edge appears. The range is
    /// widened, never narrowed, by the given bounds.
    /// </summary>
    internal List<CartesianChartDataPoint> BuildSeries(Dictionary<int, int> d, int? minimumBinBound, int? maximumBinBound)
    {
      int lowestBin = int.MaxValue;
      int highestBin = int.MinValue;
      int total = 0;
      foreach (var keyValuePair in d)
      {
        if (keyValuePair.Key < lowestBin)
          lowestBin = keyValuePair.Key;
        if (keyValuePair.Key > highestBin)
          highestBin = keyValuePair.Key;
        total = total + keyValuePair.Value;
      }

      // When d is empty, lowestBin and highestBin start at the extremes, so both bounds are
      // needed to keep the loop from running over the whole int range.
      if (minimumBinBound.HasValue && minimumBinBound.Value < lowestBin)
        lowestBin = minimumBinBound.Value;
      if (maximumBinBound.HasValue && maximumBinBound.Value > highestBin)
        highestBin = maximumBinBound.Value;
      for (int bin = lowestBin; bin <= highestBin; ++bin)
      {
        if (!d.ContainsKey(bin))
          d.Add(bin, 0);
      }

      List<CartesianChartDataPoint> cartesianChartDataPointList = new List<CartesianChartDataPoint>();
      foreach (var keyValuePair in d.OrderBy(k => k.Key))
      {
        double percentage = 0.0;
        if (total > 0)
          percentage = (double)keyValuePair.Value / total * 100.0;
        cartesianChartDataPointList.Add(new CartesianChartDataPoint()
        {
          Category = keyValuePair.Key.ToString(),
          Value = (int)percentage
        });
      }

      return cartesianChartDataPointList;
    }
    #endregion // Internal and Private Methods

  }

}
