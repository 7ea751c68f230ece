/*
 * Extension methods that narrow an IQueryable of Package rows by number, by number together with
 * serial number, or by a starting time stamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public static class PackageQueries
    {
        public static Package ById(this IQueryable<Package> packages, int number)
        {
            // Returns null when no package has this number. If several rows share it, the first
            // row the query yields is returned.
            return packages.FirstOrDefault(p => p.Number == number);
        }

        public static IEnumerable<Package> After(this IQueryable<Package> packages, DateTime? startDate)
        {
            // A null start date means no lower bound, so the whole set is returned unfiltered.
            // Otherwise the bound is inclusive.
            if (!startDate.HasValue) return packages;
            return packages.Where(p => p.TimeStamp >= startDate);
        }

        public static Package ByIdAndSerial(this IQueryable<Package> packages, int number, int serial)
        {
            return packages.FirstOrDefault(p => p.Number == number && p.SerialNumber == serial);
        }
    }
}
