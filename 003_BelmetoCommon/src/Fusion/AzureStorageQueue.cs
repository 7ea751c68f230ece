/*
 * Concrete queue sender that adds nothing to the base class, so it sends text to whichever queue
 * it is given.
 */
using Azure.Storage.Queues;

namespace Belmeto.Common.Fusion
{
    public class AzureStorageQueue : BaseAzureStorageQueue, IAzureStorageQueue
    {
        public AzureStorageQueue(string storageAccountConnectionString, string queueName) : base(storageAccountConnectionString, queueName)
        {
        }
    }
}
