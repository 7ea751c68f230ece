/*
 * Holds a storage connection string and a queue name and sends text messages to that queue; the
 * derived classes in this document each choose their queue name.
 */
using Azure.Storage.Queues;
using Azure.Storage.Queues.Models;
using System;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion
{
    [Serializable]
    public abstract class BaseAzureStorageQueue
    {
        protected BaseAzureStorageQueue(string storageAccountConnectionString, string queueName)
        {
            StorageAccountConnectionString = storageAccountConnectionString;
            QueueName = queueName;
        }

        public string QueueName { get; }
        public string StorageAccountConnectionString { get; }

        public async Task SendAsync(string jsonMessage)
        {
            // A new client is built for every send. It is pinned to a fixed service version and
            // set to Base64 message encoding, so the stored text is Base64-encoded and readers
            // must decode it the same way.
            var queueClient = new QueueClient(StorageAccountConnectionString, QueueName,
                new QueueClientOptions(QueueClientOptions.ServiceVersion.V2020_02_10)
                {
                    MessageEncoding = QueueMessageEncoding.Base64
                });

            await queueClient.SendMessageAsync(jsonMessage);
        }
    }
}
