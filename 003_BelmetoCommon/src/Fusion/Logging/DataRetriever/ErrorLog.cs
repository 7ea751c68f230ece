/*
 * Retriever log for an error, carrying device, logger and message; the constructor presets LogType
 * to the error kind.
 */
using System;

namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    [Serializable]
    public class ErrorLog : BaseRetrieverLog
    {
        public ErrorLog()
        {
            LogType = DataRetrieverLogType.Error;
        }

        public string DeviceId { get; set; }
        public int LoggerSn { get; set; }
        public string ErrorMessage { get; set; }
    }
}
