/*
 * Retriever log for a device connection; the constructor presets LogType so the serialized message
 * identifies itself as a connection entry.
 */
using System;

namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    [Serializable]
    public class ConnectionLog : BaseRetrieverLog
    {
        public ConnectionLog()
        {
            LogType = DataRetrieverLogType.Connection;
        }

        public string DeviceId { get; set; }
        public int LoggerSn { get; set; }
    }
}
