/*
 * Common fields of every retriever log message: its time and its kind.
 */
using System;

namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    public class BaseRetrieverLog
    {
        public DateTime Timestamp { get; set; }
        public DataRetrieverLogType LogType { get; set; }
    }
}
