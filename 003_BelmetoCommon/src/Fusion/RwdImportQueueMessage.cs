/*
 * Queue message that points to an imported blob, with its company id.
 */
namespace Belmeto.Common.Fusion
{
    public class RwdImportQueueMessage
    {
        public string BlobName { get; set; }
        public int CompanyId { get; set; }
    }
}
