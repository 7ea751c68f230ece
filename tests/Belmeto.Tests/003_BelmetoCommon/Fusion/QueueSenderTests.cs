using System;
using System.Text.Json;
using System.Threading.Tasks;
using Azure.Storage.Queues;
using Azure.Storage.Queues.Models;
using Belmeto.Common.Fusion;
using Belmeto.Common.Fusion.Logging.DataRetriever;
using Belmeto.Common.Fusion.Logging.DataService;
using Belmeto.Common.Fusion.Logging.Tunnel;
using Xunit;

namespace Belmeto.Tests.Fusion
{
    /// <summary>
    /// Runs against the azurite queue service whose port AZURITE_QUEUE_PORT names (.ci/run starts it).
    /// Without that variable the test is skipped, except under CI=true, where it runs and fails.
    /// </summary>
    public sealed class AzuriteFactAttribute : FactAttribute
    {
        public AzuriteFactAttribute()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("AZURITE_QUEUE_PORT")) &&
                !string.Equals(Environment.GetEnvironmentVariable("CI"), "true", StringComparison.OrdinalIgnoreCase))
            {
                Skip = "AZURITE_QUEUE_PORT is not set (azurite queue service not started)";
            }
        }
    }

    public class QueueSenderTests
    {
        /// <summary>
        /// The emulator's well-known development account.
        /// </summary>
        private static string ConnectionString
        {
            get
            {
                string port = Environment.GetEnvironmentVariable("AZURITE_QUEUE_PORT");
                if (string.IsNullOrEmpty(port))
                {
                    throw new InvalidOperationException("AZURITE_QUEUE_PORT is not set: start azurite's queue service and set it");
                }

                return "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;" +
                       "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;" +
                       $"QueueEndpoint=http://127.0.0.1:{port}/devstoreaccount1;";
            }
        }

        /// <summary>
        /// Creates the queue empty, runs the send, and returns the one message it then holds, read
        /// as the senders' consumers read it (base64).
        /// </summary>
        private static async Task<string> SendAndReceive(string queueName, Func<Task> send)
        {
            var queue = new QueueClient(ConnectionString, queueName, new QueueClientOptions { MessageEncoding = QueueMessageEncoding.Base64 });
            await queue.CreateIfNotExistsAsync();
            await queue.ClearMessagesAsync();

            await send();

            QueueMessage[] messages = (await queue.ReceiveMessagesAsync(maxMessages: 32)).Value;
            Assert.Single(messages);
            return messages[0].Body.ToString();
        }

        [AzuriteFact]
        public async Task AzureStorageQueue_SendAsync_PutsMessageOnNamedQueue()
        {
            var sender = new AzureStorageQueue(ConnectionString, "rwdimport");
            string body = JsonSerializer.Serialize(new RwdImportQueueMessage { BlobName = "820001/a.rld", CompanyId = 4 });

            string message = await SendAndReceive("rwdimport", () => sender.SendAsync(body));

            Assert.Equal("820001/a.rld", JsonSerializer.Deserialize<RwdImportQueueMessage>(message).BlobName);
        }

        [AzuriteFact]
        public async Task DataRetrieverLog_SendSessionLogAsync_SendsSessionJson()
        {
            var log = new DataRetrieverLog(ConnectionString);

            string message = await SendAndReceive("dataretrieverlog", () => log.SendSessionLogAsync(new SessionLog { LoggerSn = 820001, FilesDownloaded = 3 }));

            using var json = JsonDocument.Parse(message);
            Assert.Equal((int)DataRetrieverLogType.Session, json.RootElement.GetProperty("LogType").GetInt32());
            Assert.Equal(820001, json.RootElement.GetProperty("LoggerSn").GetInt32());
            Assert.Equal(3, json.RootElement.GetProperty("FilesDownloaded").GetInt32());
        }

        [AzuriteFact]
        public async Task TunnelLog_SendConnectionStateLogAsync_SendsLogWithTunnelId()
        {
            var log = new TunnelLog("tunnel-7", ConnectionString);
            var state = new ConnectionStateLog { TunnelId = "other", ConnectionType = TunnelConnectionType.Logger, LoggerSn = 820001 };

            string message = await SendAndReceive("tunnellog", () => log.SendConnectionStateLogAsync(state));

            var sent = JsonSerializer.Deserialize<ConnectionStateLog>(message);
            Assert.Equal("tunnel-7", sent.TunnelId);
            Assert.Equal(TunnelLogType.ConnectionState, sent.LogType);
            Assert.Equal(820001, sent.LoggerSn);
        }

        [AzuriteFact]
        public async Task DataServiceLog_SendDataServiceLogAsync_SendsActivityJson()
        {
            var log = new DataServiceLog(ConnectionString);

            string message = await SendAndReceive("dataservicelog", () => log.SendDataServiceLogAsync(new ActivityLog { CompanyId = 4, LogMessage = "imported" }));

            var sent = JsonSerializer.Deserialize<ActivityLog>(message);
            Assert.Equal(4, sent.CompanyId);
            Assert.Equal("imported", sent.LogMessage);
        }
    }
}
