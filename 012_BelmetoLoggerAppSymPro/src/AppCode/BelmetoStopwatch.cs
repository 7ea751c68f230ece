using System.Diagnostics;
using Belmeto.SymProCommon;


namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// BelmetoStopwatch
    /// </summary>
    public class BelmetoStopwatch : Stopwatch, IStopwatch
    {
        /// <summary>
        /// BelmetoStopwatch
        /// </summary>
        public BelmetoStopwatch()
        {

        }

        /// <summary>
        /// Start
        /// </summary>
        void IStopwatch.Start()
        {
            // The interface members forward to Stopwatch, so code that only sees IStopwatch can
            // still use it.
            this.Start();
        }

        /// <summary>
        /// Reset
        /// </summary>
        void IStopwatch.Reset()
        {
            this.Reset();
        }

        /// <summary>
        /// Gets ElapsedMilliseconds.
        /// </summary>
        long IStopwatch.ElapsedMilliseconds
        {
            get { return ElapsedMilliseconds; }
        }
    }
}
