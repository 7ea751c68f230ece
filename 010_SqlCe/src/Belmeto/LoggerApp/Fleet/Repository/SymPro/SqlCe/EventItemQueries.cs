using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// Query helpers over the event table, in the manner of PackageQueries; null or empty when
    /// nothing matches.
    /// </summary>
    public static class EventItemQueries
    {
        public static EventItem ByIdAndTimeStamp(this IQueryable<EventItem> events, int packageId, DateTime timeStamp)
        {
            return events.FirstOrDefault(e => e.PackageID == packageId && e.TimeStamp == timeStamp);
        }

        /// <summary>
        /// A missing bound is open, as in the data point range queries: start inclusive, stop
        /// exclusive, ordered by time.
        /// </summary>
        public static IEnumerable<EventItem> ByDateTime(this IQueryable<EventItem> events, DateTime? start, DateTime? stop)
        {
            if (!start.HasValue)
                start = SVConstants.MIN_DATE;

            if (!stop.HasValue)
                stop = SVConstants.MAX_DATE;

            return events.Where(e => e.TimeStamp >= start && e.TimeStamp < stop).OrderBy(e => e.TimeStamp);
        }
    }
}
