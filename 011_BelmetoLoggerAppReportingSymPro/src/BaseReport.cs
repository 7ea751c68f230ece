using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.LoggerApp.SymPro.UserSettings;
using Belmeto.SymProCommon.Interfaces;

namespace Belmeto.LoggerApp.Reporting.SymPro
{
  /// <summary>
  /// Shared state and helpers for the report classes. Call ApplyTimeZoneOffset before
  /// LoadDailyLoggers, since the logger query reads LocalStart and LocalStop.
  /// </summary>
  public class BaseReport
  {
    #region Variables

    internal readonly IMessageLogger Logger = new Diagnostics.MessageLogger(Diagnostics.MessageLogMode.Off);
    internal ISymPROSite Site;
    internal ReportDescriptor Descriptor;
    internal DateTime? LocalStop;
    internal DateTime? LocalStart;
    internal SortedList<int, DailySVLogger> DailyLoggers;
    internal SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> SensorHistories;

    #endregion

    #region Constructors and Destructors

    #endregion // Constructors and Destructors


    #region Public Methods



    #endregion // Public Methods
    #region Internal and Private Methods
    internal static string FormatDate(DateTime? start, DateTime? stop)
    {
      // The start date wins. The stop date is used only when there is no start, and an empty
      // string is returned when both are null.
      DateTime? dateTime = start ?? stop;
      return !dateTime.HasValue ? string.Empty : dateTime.Value.ToString("\"YYYY\\MM\\DD\"");
    }

    internal void ApplyTimeZoneOffset(DateTime? start, DateTime? stop)
    {
      // Both bounds are cleared first, so a null argument leaves an open bound instead of one kept
      // from an earlier call.
      this.LocalStop = null;
      this.LocalStart = null;
      if (start.HasValue)
      {
        // The site offset is subtracted to move local time into logger time. For example, 12:00
        // local at offset +2 becomes 10:00, and at offset -5 becomes 17:00.
        this.LocalStart = new DateTime?(start.Value.AddHours(-1.0 * this.Site.CommonDescriptor.Location.TimeZoneOffset));
      }

      if (!stop.HasValue)
      {
        return;
      }

      this.LocalStop = new DateTime?(stop.Value.AddHours(-1.0 * this.Site.CommonDescriptor.Location.TimeZoneOffset));
    }

    internal SortedList<int, DailySVLogger> LoadDailyLoggers()
    {
      // Reads the daily logger records between the converted bounds. The list is rebuilt on every
      // call.
      var p1 = this.Site.DataStore.GetDailyLogger(this.LocalStart, this.LocalStop, 3);
      this.DailyLoggers = new SortedList<int, DailySVLogger>();
      foreach (var dailySvLogger in p1)
      {
        
        // Keyed by PackageID. Add throws if two records share a PackageID.
        this.DailyLoggers.Add(dailySvLogger.PackageID, dailySvLogger);
      }

      return this.DailyLoggers;
    }

    /// <summary>
    /// Gets context SensorHistory for a DataPoint of the given type
    /// </summary>
    /// <param name="type"></param>
    /// <param name="dataPoint"></param>
    /// <param name="packageSensorHistories">Speed optimization: caller provides package history records, indexed by channel and time.  This saves the method
    /// from locating the package history records itself on every call.
    /// </param>
    internal SensorHistory FindSensorHistory(Type type, DataPoint dataPoint, SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> packageSensorHistories)
    {
      SensorHistory context = null;
      // Returns null unless the data point is an SVChannelDataPoint whose exact runtime type
      // equals type. A derived type does not match.
      if (!(dataPoint is SVChannelDataPoint dataPointImpl) || dataPointImpl.GetType() != type)
        return context;

      context = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(dataPointImpl.Channel, dataPointImpl.TimeStamp, packageSensorHistories);
      // Falls back to the looser match only when a history was found but does not apply to this
      // point. If the fallback also finds nothing, the first history is still returned.
      if (context != null && !context.AppliesTo(dataPointImpl))
      {
        var compatibleHistory = GetCompatibleSensorHistory(dataPointImpl, packageSensorHistories);
        if (compatibleHistory != null)
          context = compatibleHistory;
      }

      return context;
    }

    /// <summary>
    /// Handles the scenario where a slightly more permissive match is warranted.  You would use this if there was a Sensor HISTORY but it was not 
    /// EXACTLY aligned to specific data timestamps.  The last applicable <see cref="SensorHistory"/> before the data point is accepted
    /// when it is less than an hour older than the data point.
    /// </summary>
    /// <param name="dataPointImpl"></param>
    /// <param name="packageSensorHistories"></param>
    /// <returns></returns>
    private static SensorHistory GetCompatibleSensorHistory(SVChannelDataPoint dataPointImpl, SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> packageSensorHistories)
    {
      if (!packageSensorHistories.ContainsKey(dataPointImpl.Channel) || packageSensorHistories[dataPointImpl.Channel].Count == 0)
        return null; // Sensor history improperly configured, but cannot detect
      // Only entries strictly before the timestamp are taken, and the sorted key order keeps them
      // ascending. TakeWhile stops at the first key at or after the timestamp.
      var minimum = packageSensorHistories[dataPointImpl.Channel].TakeWhile(k => k.Key < dataPointImpl.TimeStamp).Where(k => k.Value.AppliesTo(dataPointImpl));
      IList<KeyValuePair<DateTime, SensorHistory>> source = minimum as IList<KeyValuePair<DateTime, SensorHistory>> ?? minimum.ToList();
      if (!source.Any())
        return null; // none found, sensor history improperly configured, cannot detect
      var sensorHistory = source.Last().Value;
      // The window is one hour, exclusive. A history stamped 09:00 serves a point at 09:59, but
      // not one at 10:00.
      if (sensorHistory.TimeStamp.AddHours(1.0) <= dataPointImpl.TimeStamp)
        return null; // uh-oh sensor history too old.  alert to improper configuration
      return sensorHistory;
    }

    #endregion // Internal and Private Methods
  }
}
