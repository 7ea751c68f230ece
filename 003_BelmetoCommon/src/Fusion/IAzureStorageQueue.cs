/*
 * Sends one JSON message string to a storage queue asynchronously.
 */
namespace Belmeto.Common.Fusion
{
    using System.Threading.Tasks;

    public interface IAzureStorageQueue
    {
        Task SendAsync(string jsonMessage);
    }
}
