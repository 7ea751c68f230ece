/*
 * Extension methods that look up and slice logger records, held either as in-memory sequences or
 * as queryable tables, by package, channel and time. The Find overloads return the first record
 * that matches an exact key. The range methods keep records whose TimeStamp lies in the half-open
 * window [start, end), use SVConstants.MIN_DATE and SVConstants.MAX_DATE for a missing bound, and
 * return the records sorted by TimeStamp. The IQueryable overloads let the query provider apply
 * the filter; most then materialise with ToList and sort in memory, while some return the query
 * still deferred. GetDailyLoggerPointsWithMargin widens a window and passes it to the
 * DailySVLogger range method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe;
using Belmeto.SymProCommon;

internal static class QueryExtensions
{
    /// <summary>
    /// Scans in source order and stops at the first record whose package, channel and timestamp all
    /// match, with the timestamp compared tick for tick. With duplicates the earliest record wins,
    /// and with no match the type's default is returned. The other FindAnemometerPoint overloads
    /// below apply the same rule to their own record types.
    /// </summary>
    public static DataPointsSVAnemometer FindAnemometerPoint(this IEnumerable<DataPointsSVAnemometer> points, int pkgId, short ch, DateTime timeStamp)
    {
        DataPointsSVAnemometer retVal = points.FirstOrDefault(u => u.PackageID == pkgId
                                                                   && u.Channel == ch
                                                                   && u.TimeStamp == timeStamp);
        return retVal;
    }
    /// <summary>
    /// Enumerable.OrderBy is a stable sort, so points that share a timestamp keep their source
    /// order. ToList runs the query once, so the caller gets a snapshot.
    /// </summary>
    public static List<DataPointsSVAnemometer> GetAnemometerChannelPoints(this IEnumerable<DataPointsSVAnemometer> points, short ch)
    {
        List<DataPointsSVAnemometer> retVal = points.Where(u => u.Channel == ch)
                                 .OrderBy(p => p.TimeStamp)
                                 .ToList();
        return retVal;
    }
    /// <summary>
    /// The window includes start and excludes end, so adjacent windows such as [a, b) and [b, c)
    /// never return the same point. A missing end becomes MAX_DATE, so a point stamped exactly
    /// MAX_DATE is still left out.
    /// </summary>
    public static List<DataPointsSVAnemometer> GetAnemometerPointsInRange(this IEnumerable<DataPointsSVAnemometer> points, DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;
        if (!end.HasValue)
            end = SVConstants.MAX_DATE;

        // Both bounds were filled above, so .Value cannot throw inside the lambda.
        List<DataPointsSVAnemometer> retVal = points.Where(p => (p.TimeStamp >= start.Value) && (p.TimeStamp < end.Value))
                                 .OrderBy(p => p.TimeStamp)
                                 .ToList();
        return retVal;
    }
    public static DataPointsSVGeneric FindAnemometerPoint(this IEnumerable<DataPointsSVGeneric> points, int pkgId, short ch, DateTime timeStamp)
    {
        DataPointsSVGeneric retVal = points.FirstOrDefault(u => u.PackageID == pkgId
                                                                   && u.Channel == ch
                                                                   && u.TimeStamp == timeStamp);
        return retVal;
    }
    public static DataPointsSVTotalizer FindAnemometerPoint(this IEnumerable<DataPointsSVTotalizer> points, int pkgId, short ch, DateTime timeStamp)
    {
        DataPointsSVTotalizer retVal = points.FirstOrDefault(u => u.PackageID == pkgId
                                                                   && u.Channel == ch
                                                                   && u.TimeStamp == timeStamp);
        return retVal;
    }

    public static DataPointsSVSimple FindAnemometerPoint(this IEnumerable<DataPointsSVSimple> points, int pkgId, short ch, DateTime timeStamp)
    {
        DataPointsSVSimple retVal = points.FirstOrDefault(u => u.PackageID == pkgId
                                                                   && u.Channel == ch
                                                                   && u.TimeStamp == timeStamp);
        return retVal;
    }
    public static DataPointsSVVane FindAnemometerPoint(this IEnumerable<DataPointsSVVane> points, int pkgId, short ch, DateTime timeStamp)
    {
        DataPointsSVVane retVal = points.FirstOrDefault(u => u.PackageID == pkgId
                                                           && u.Channel == ch
                                                           && u.TimeStamp == timeStamp);
        return retVal;
    }
    /// <summary>
    /// Matches the same three keys for daily digital records. The overload is picked by the element
    /// type of the sequence, not by the method name.
    /// </summary>
    public static DailySVDigitalChannel FindAnemometerPoint(this IEnumerable<DailySVDigitalChannel> digitals, int pkgId, short ch, DateTime timeStamp)
    {
        DailySVDigitalChannel retVal = digitals.FirstOrDefault(u => u.PackageID == pkgId
                                                               && u.Channel == ch
                                                               && u.TimeStamp == timeStamp);
        return retVal;
    }
    public static DailySVAnalogChannel FindAnemometerPoint(this IEnumerable<DailySVAnalogChannel> analogs, int pkgId, short ch, DateTime timeStamp)
    {
        DailySVAnalogChannel retVal = analogs.FirstOrDefault(u => u.PackageID == pkgId
                                                               && u.Channel == ch
                                                               && u.TimeStamp == timeStamp);
        return retVal;
    }
    /// <summary>
    /// Matches on package and timestamp only, and returns the first match or the default, as the
    /// lookups above do.
    /// </summary>
    public static DailySVDiagnostic FindDailyDiagnosticPoint(this IEnumerable<DailySVDiagnostic> diagnostics, int pkgId, DateTime timeStamp)
    {
        DailySVDiagnostic retVal = diagnostics.FirstOrDefault(u => u.PackageID == pkgId
                                                               && u.TimeStamp == timeStamp);
        return retVal;
    }
    public static DailySVLogger FindDailyDiagnosticPoint(this IEnumerable<DailySVLogger> logs, int pkgId, DateTime timeStamp)
    {
        DailySVLogger retVal = logs.FirstOrDefault(u => u.PackageID == pkgId
                                                            && u.TimeStamp == timeStamp);
        return retVal;
    }

    /// <summary>
    /// The filter runs once into a list, but the ordering is deferred. The returned sequence sorts
    /// that list each time it is enumerated, and later changes to logs do not appear in it.
    /// </summary>
    public static IEnumerable<DailySVLogger> GetAnemometerPointsInRange(this IEnumerable<DailySVLogger> logs, DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        // Comparing the nullable values directly uses the lifted operators. These behave like the
        // .Value comparisons elsewhere because both bounds are now set.
        List<DailySVLogger> results = logs.Where(u =>
                    (u.TimeStamp >= start)
                    && (u.TimeStamp < end))
                .ToList();

        return results.OrderBy(p => p.TimeStamp);
    }

    /// <summary>
    /// Where is applied to the IQueryable, so the provider evaluates the window. ToList then runs
    /// the query at once, and OrderBy sorts the fetched rows in memory.
    /// </summary>
    public static IEnumerable<DailySerialChannel> GetDailyAnalogPointsInRange(this IQueryable<DailySerialChannel> points, DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points
            .Where(p => (p.TimeStamp >= start.Value)
                             && (p.TimeStamp < end.Value))
            .ToList()
            .OrderBy(o => o.TimeStamp);
    }

    public static IEnumerable<DailySVAnalogChannel> GetDailyAnalogPointsInRange(this IQueryable<DailySVAnalogChannel> points, DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points
            .Where(p => (p.TimeStamp >= start.Value)
                             && (p.TimeStamp < end.Value))
            .ToList()
            .OrderBy(o => o.TimeStamp);
    }

    public static IEnumerable<DailySVDigitalChannel> GetDailyAnalogPointsInRange(this IQueryable<DailySVDigitalChannel> points, DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points
            .Where(p => (p.TimeStamp >= start.Value)
                             && (p.TimeStamp < end.Value))
            .ToList()
            .OrderBy(o => o.TimeStamp);
    }
    /// <summary>
    /// Unlike the overloads around it, this one has no ToList. The result is still a deferred
    /// query, so the provider does the sort, and the query runs again on every enumeration.
    /// </summary>
    public static IEnumerable<Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint> GetDailyAnalogPointsInRange(
        this IQueryable<Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint> points,
            DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points.Where(p => (p.TimeStamp >= start.Value)
                                  && (p.TimeStamp < end.Value))
                     .OrderBy(o => o.TimeStamp);
    }
    /// <summary>
    /// Keeps points on channel channelID and on every channel numbered above it, within the window.
    /// Like the overload above, it stays deferred until it is enumerated.
    /// </summary>
    public static IEnumerable<Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint> GetSvDataPointsFromChannel(
         this IQueryable<Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint> points,
             DateTime? start, DateTime? end, int channelID)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points.Where(p => (p.Channel >= channelID)
                                  && (p.TimeStamp >= start.Value)
                                  && (p.TimeStamp < end.Value))
                     .OrderBy(o => o.TimeStamp);
    }
    /// <summary>
    /// Matches channelID exactly. Because of ToList, the query runs at the call rather than on
    /// enumeration.
    /// </summary>
    public static IEnumerable<Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint> GetSvDataPointsForChannel(
     this IQueryable<Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint> points,
         DateTime? start, DateTime? end, int channelID)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points.Where(p => (p.Channel == channelID)
                                  && (p.TimeStamp >= start.Value)
                                  && (p.TimeStamp < end.Value))
                     .ToList()
                     .OrderBy(o => o.TimeStamp);
    }

    /// <summary>
    /// DataPointsSVDiagnostic and DataPointsSVRemoteComm rows follow the ToList-then-sort pattern,
    /// so the ordering happens in memory on the fetched rows.
    /// </summary>
    public static IEnumerable<DataPointsSVDiagnostic> GetDailyAnalogPointsInRange(this IQueryable<DataPointsSVDiagnostic> points,
                                              DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points.Where(p => (p.TimeStamp >= start.Value)
                                  && (p.TimeStamp < end.Value))
                     .ToList()
                     .OrderBy(o => o.TimeStamp);
    }
    public static IEnumerable<DataPointsSVRemoteComm> GetDailyAnalogPointsInRange(this IQueryable<DataPointsSVRemoteComm> points,
                                      DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points.Where(p => (p.TimeStamp >= start.Value)
                                  && (p.TimeStamp < end.Value))
                     .ToList()
                     .OrderBy(o => o.TimeStamp);
    }





    /// <summary>
    /// Package rows are filtered and ordered as a deferred query, as in the SVChannelDataPoint
    /// overload.
    /// </summary>
    public static IEnumerable<Package> GetDailyAnalogPointsInRange(this IQueryable<Package> points,
                                            DateTime? start, DateTime? end)
    {
        if (!start.HasValue)
            start = SVConstants.MIN_DATE;

        if (!end.HasValue)
            end = SVConstants.MAX_DATE;



        return points.Where(p => (p.TimeStamp >= start.Value)
                                  && (p.TimeStamp < end.Value))
                     .OrderBy(o => o.TimeStamp);
    }



    /// <summary>
    /// Uses a margin of 2. A request from midnight of day D to midnight of day D+1 therefore reads
    /// logger records from day D-2 up to, but not including, day D+3.
    /// </summary>
    public static IEnumerable<DailySVLogger> GetDailyLoggerPointsWithDefaultMargin(this IEnumerable<DailySVLogger> logs,
        DateTime? start, DateTime? end)
    {
        return logs.GetDailyLoggerPointsWithMargin(start, end, 2);
    }
    /// <summary>
    /// A bound left null stays null, so the margin is added only to bounds the caller supplied, and
    /// the MIN_DATE or MAX_DATE default applies unchanged. A negative value narrows the window
    /// instead of widening it.
    /// </summary>
    public static IEnumerable<DailySVLogger> GetDailyLoggerPointsWithMargin(this IEnumerable<DailySVLogger> logs,
                                            DateTime? start, DateTime? end, int hours)
    {
        //
        // Widen the requested range by the given number of days on each side so that
        // daily records whose timestamps lie slightly past the boundaries are not missed.
        //
        if (start.HasValue) {
            // AddDays throws ArgumentOutOfRangeException if the shifted value falls outside the
            // range of DateTime.
            start = start.Value.AddDays(-hours);
          }
        if(end.HasValue) {
            end = end.Value.AddDays(hours);
          }
        // Passes the shifted bounds to the DailySVLogger overload of GetAnemometerPointsInRange.
        // That overload fills any missing bound, filters [start, end) and orders by TimeStamp.
        return logs.GetAnemometerPointsInRange(start, end);
    }
}
