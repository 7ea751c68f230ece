/*
 * Serializes retriever log objects to JSON and sends them to the fixed queue dataretrieverlog
 * through the base class.
 */
using Azure.Storage.Queues;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion.Logging.DataRetriever
{
    public class DataRetrieverLog : BaseAzureStorageQueue, IDataRetrieverLog
    {
        public DataRetrieverLog(string storageAccountConnectionString) : base(storageAccountConnectionString, "dataretrieverlog")
        {
        }

        /// <summary>
        /// Serialization uses the argument's declared type, so the inherited Timestamp and LogType
        /// are included. Timestamp is not set here, so the caller must fill it, or it goes out as
        /// the default value.
        /// </summary>
        public async Task SendSessionLogAsync(SessionLog log)
        {
            // Send log
            await SendAsync(JsonSerializer.Serialize(log));
        }

        public async Task SendErrorLogAsync(ErrorLog log)
        {
            // Send log
            await SendAsync(JsonSerializer.Serialize(log));
        }

        public async Task SendConnectionLogAsync(ConnectionLog log)
        {
            // Send log
            await SendAsync(JsonSerializer.Serialize(log));
        }
    }
}
