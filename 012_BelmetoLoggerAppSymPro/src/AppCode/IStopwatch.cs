/*
 * Declares a minimal stopwatch contract: start, reset and read elapsed milliseconds.
 */
namespace Belmeto.LoggerApp.SymPro.AppCode
{
    public interface IStopwatch
    {
        void Start();
        void Reset();
        long ElapsedMilliseconds { get; }

    }
}
