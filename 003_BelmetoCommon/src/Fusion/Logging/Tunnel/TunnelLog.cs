/*
 * Sends tunnel connection-state messages as JSON to the fixed queue tunnellog, stamping each with
 * the tunnel id given at construction.
 */
using Azure.Storage.Queues;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace Belmeto.Common.Fusion.Logging.Tunnel
{
    public class TunnelLog : BaseAzureStorageQueue, ITunnelLog
    {
        public TunnelLog(string tunnelId, string storageAccountConnectionString) : base(storageAccountConnectionString, "tunnellog")
        {
            TunnelId = tunnelId;
        }

        public string TunnelId { get; set; }
        public TunnelLogType LogType { get; set; }

        /// <summary>
        /// Builds a fresh message instead of sending the argument, so the caller's TunnelId and
        /// LogType are ignored and its object is left unchanged. A null argument throws before
        /// anything is sent.
        /// </summary>
        public async Task<ConnectionStateLog> SendConnectionStateLogAsync(ConnectionStateLog log)
        {
            // Add remaining tunnel info
            var logMessage = new ConnectionStateLog()
            {
                TunnelId = TunnelId,
                LogType = TunnelLogType.ConnectionState,
                ConnectionType = log.ConnectionType,
                DeviceId = log.DeviceId,
                DeviceName = log.DeviceName,
                LoggerSn = log.LoggerSn,
                State = log.State,
                ConnectionDurationMs = log.ConnectionDurationMs
            };

            // Create log message
            var jsonMessage = JsonSerializer.Serialize(logMessage);

            // Send log message
            await SendAsync(jsonMessage);

            // Returns the copy that was actually serialized, stamped tunnel id included.
            return logMessage;
        }
    }
}
