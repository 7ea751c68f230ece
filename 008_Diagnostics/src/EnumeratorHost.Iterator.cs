using System.Threading;

internal static partial class EnumeratorHost
{
    #region Nested types

    /// <summary>
    /// Iterator members of ThreadBoundEnumerable: state -2 is a fresh enumerable, 0 a started
    /// iterator, -1 a finished one. It yields seed + offset once.
    /// </summary>
    internal sealed partial class ThreadBoundEnumerable
    {
        IGenericIterator<int> IGenericIterable<int>.GetIterator()
        {
            // The creating thread reuses this instance; any other thread gets its own copy.
            if (this.state == -2 && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                this.state = 0;
                return this;
            }

            var iterator    = new ThreadBoundEnumerable(0);
            iterator.offset = this.offset;
            iterator.seed   = this.seed;
            return iterator;
        }

        IIterator IIterable.GetIterator()
        {
            return ((IGenericIterable<int>)this).GetIterator();
        }

        public bool MoveNext()
        {
            if (this.state != 0)
            {
                return false;
            }

            this.current = this.seed + this.offset;
            this.state   = -1;
            return true;
        }

        int IGenericIterator<int>.GetCurrent()
        {
            return this.current;
        }

        object IIterator.GetCurrent()
        {
            return this.current;
        }

        void IIterator.Reset()
        {
            throw new System.NotSupportedException();
        }

        void IDisposableIterator.Dispose()
        {
        }
    }

    #endregion
}
