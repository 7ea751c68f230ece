/*
 * Data service activity record that DataServiceLog sends as JSON; here LogType is a plain integer,
 * not the enum used by the retriever and tunnel logs.
 */
using System;

namespace Belmeto.Common.Fusion.Logging.DataService
{
    [Serializable]
    public class ActivityLog
    {
        public DateTime Timestamp { get; set; }
        public int LogType { get; set; }
        public int PackageInfoId { get; set; }
        public int CompanyId { get; set; }
        public string RequestFormData { get; set; }
        public string LogMessage { get; set; }
        public string NecStorageLocation { get; set; }
        public int Count { get; set; }
    }
}
