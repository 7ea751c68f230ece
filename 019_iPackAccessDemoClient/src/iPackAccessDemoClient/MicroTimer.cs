using System;
using System.Threading;

using Belmeto.SymProCommon;

namespace iPackAccessDemoClient
{
    /// <summary>
    /// Raises MicroTimerElapsed every interval (in microseconds) on a background thread while
    /// Enabled. The next tick is measured from the last one, so a handler that runs longer than
    /// the interval is followed at once by the next tick.
    /// </summary>
    public class MicroTimer
    {
        public delegate void MicroTimerElapsedEventHandler(object sender, EventArgs e);

        public event MicroTimerElapsedEventHandler MicroTimerElapsed;

        private readonly long _intervalMicroseconds;
        private volatile Thread _thread;

        public MicroTimer(long intervalMicroseconds)
        {
            _intervalMicroseconds = intervalMicroseconds;
        }

        public bool Enabled
        {
            get { return _thread != null; }
            set
            {
                if (value == Enabled)
                    return;
                // A thread runs while it is the timer's current one, so stopping and starting
                // again never leaves two running.
                _thread = value ? new Thread(Run) { IsBackground = true, Name = "MicroTimer" } : null;
                if (value)
                    _thread.Start();
            }
        }

        private void Run()
        {
            var stopwatch = new MicroStopwatch();
            stopwatch.Start();
            long next = _intervalMicroseconds;
            while (_thread == Thread.CurrentThread)
            {
                long wait = next - stopwatch.ElapsedMicroseconds;
                if (wait > 0)
                {
                    // Sleep for the whole milliseconds, then spin out the rest.
                    if (wait >= 1000)
                        Thread.Sleep((int)(wait / 1000));
                    else
                        Thread.SpinWait(10);
                    continue;
                }

                next = stopwatch.ElapsedMicroseconds + _intervalMicroseconds;
                var elapsed = MicroTimerElapsed;
                if (elapsed != null)
                    elapsed(this, EventArgs.Empty);
            }
        }
    }
}
