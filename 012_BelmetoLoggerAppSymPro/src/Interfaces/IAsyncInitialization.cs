/*
 * Exposes an object's asynchronous initialization as a Task property that callers can await.
 */
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface IAsyncInitialization
    {
        Task Initialization { get; }
    }
}
