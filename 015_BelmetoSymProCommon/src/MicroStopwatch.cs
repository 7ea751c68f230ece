/*
 * Stopwatch whose constructor throws unless a high-resolution timer exists; ElapsedMicroseconds
 * multiplies ticks by 1,000,000 / Frequency and truncates, so at 10 MHz 12,345 ticks give 1,234
 * µs.
 */
using System;
using System.Diagnostics;

namespace Belmeto.SymProCommon
{
    public class MicroStopwatch : Stopwatch
    {
        readonly double microSecPerTick =
            1000000D / Stopwatch.Frequency;

        public MicroStopwatch()
        {
            if (!Stopwatch.IsHighResolution)
            {
                throw new Exception("High resolution timer is not available.");
            }
        }

        public long ElapsedMicroseconds
        {
            get
            {
                return (long)(ElapsedTicks * microSecPerTick);
            }
        }
    }
}
