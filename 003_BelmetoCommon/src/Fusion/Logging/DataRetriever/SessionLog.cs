/*
 * Retriever log summarizing one download session: file and error counts, duration and the package
 * date range. LogType is preset to the session kind.
 */
using System;

namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    [Serializable]
    public class SessionLog : BaseRetrieverLog
    {
        public SessionLog()
        {
            LogType = DataRetrieverLogType.Session;
        }

        public string DeviceId { get; set; }
        public int LoggerSn { get; set; }
        public int FilesDownloaded { get; set; }
        public int Errors { get; set; }
        public uint DownloadDurationMs { get; set; }
        public DateTime? PackageStartDate { get; set; }
        public DateTime? PackageEndDate { get; set; }
    }
}
