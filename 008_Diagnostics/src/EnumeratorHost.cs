using System.Threading;

internal static partial class EnumeratorHost
{
    #region Nested types

    internal sealed partial class ThreadBoundEnumerable : IGenericIterable<int>, IGenericIterator<int>, IIterable, IIterator, IDisposableIterator
    {
        private int current;
        private int state;
        private int initialThreadId;
        public int offset;
        public int seed;

        [System.Diagnostics.DebuggerHidden]
        public ThreadBoundEnumerable(int state)
        {
            this.state           = state;
            // Records the creating thread so the iterator can tell if it is enumerated from that
            // same thread.
            this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

    }

    #endregion

}
