/*
 * Queue message linking an imported blob to its parsed blob for one company and logger.
 */
using System;

namespace Belmeto.Common.Fusion
{
    [Serializable]
    public class RwdParsedQueueMessage
    {
        public int CompanyId { get; set; }
        public int LoggerSerialNumber { get; set; }
        public string RwdImportBlobName { get; set; }
        public string RwdParsedBlobName { get; set; }
    }
}
