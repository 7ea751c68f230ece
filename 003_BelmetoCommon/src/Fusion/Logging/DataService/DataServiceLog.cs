/*
 * Sends ActivityLog records as JSON to the fixed queue dataservicelog, relying on the base class
 * for the queue connection.
 */
using System.Text.Json;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion.Logging.DataService
{
    public class DataServiceLog : BaseAzureStorageQueue
    {
        public DataServiceLog(string storageAccountConnectionString) : base(storageAccountConnectionString, "dataservicelog")
        {
        }

        public async Task SendDataServiceLogAsync(ActivityLog log)
        {
            // Send log message
            await SendAsync(JsonSerializer.Serialize(log));
        }
    }
}
