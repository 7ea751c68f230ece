/*
 * Collects optional filters for the data API as strings and copies the non-blank ones onto a
 * RestSharp request as parameters. One constructor filters by logger and date range, the other
 * selects a single package.
 */
using RestSharp;
using System;
using System.Globalization;

namespace Belmeto.Common.Fusion
{
    public class DataApiRequest
    {
        public DataApiRequest(int? loggerSerialNumber, DateTime? startDate, DateTime? endDate)
        {
            LoggerSerialNumber = loggerSerialNumber.HasValue ? loggerSerialNumber.ToString() : null;
            // Invariant-culture dates are written as month/day/year with 24-hour time, so the
            // server sees the same format on any machine locale; a null date stays null and is
            // later skipped.
            StartDate = startDate != null ? ((DateTime)startDate).ToString(CultureInfo.InvariantCulture) : null;
            EndDate = endDate != null ? ((DateTime)endDate).ToString(CultureInfo.InvariantCulture) : null;
        }

        public DataApiRequest(int loggerSerialNumber, int packageNumber)
        {
            LoggerSerialNumber = loggerSerialNumber.ToString();
            PackageNumber = packageNumber.ToString();
        }

        public string LoggerSerialNumber { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string PackageNumber { get; set; }

        /// <summary>
        /// Each property is added only when it is non-blank, so the date constructor never sends
        /// PackageNumber and the package constructor never sends dates.
        /// </summary>
        public void AddParametersToRequest(RestRequest request)
        {
            if (!string.IsNullOrWhiteSpace(LoggerSerialNumber))
            {
                request.AddParameter("LoggerSerialNumber", LoggerSerialNumber);
            }
            if (!string.IsNullOrWhiteSpace(PackageNumber))
            {
                request.AddParameter("PackageNumber", PackageNumber);
            }
            if (!string.IsNullOrWhiteSpace(StartDate))
            {
                request.AddParameter("StartDate", StartDate);
            }
            if (!string.IsNullOrWhiteSpace(EndDate))
            {
                request.AddParameter("EndDate", EndDate);
            }
        }
    }
}
