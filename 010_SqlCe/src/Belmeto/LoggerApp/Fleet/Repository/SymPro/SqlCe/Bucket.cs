using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// One run of neighbouring items with the same key, read from an enumerator shared with
    /// BucketGroupBy: the run starts at the enumerator's current item and ends before the first
    /// item the predicate rejects. Its items are kept once read, so the run can be enumerated again.
    /// </summary>
    public class Bucket<TKey, T> : IGrouping<TKey, T>
    {
        private readonly IEnumerator<T> m_Source;
        private readonly Func<T, bool> m_BelongsHere;
        private readonly List<T> m_Items = new List<T>();
        private bool m_Finished;
        private bool m_SourceEnded;

        public Bucket(TKey key, IEnumerator<T> source, Func<T, bool> belongsHere)
        {
            Key = key;
            m_Source = source;
            m_BelongsHere = belongsHere;
            m_Items.Add(source.Current);
        }

        public TKey Key { get; private set; }

        /// <summary>
        /// Reads the rest of this run, leaving the shared enumerator on the first item of the next
        /// run. Returns true when the source has no more items.
        /// </summary>
        public bool ReadRemaining()
        {
            while (ReadNext())
            {
            }
            return m_SourceEnded;
        }

        private bool ReadNext()
        {
            if (m_Finished)
                return false;
            if (!m_Source.MoveNext())
            {
                m_SourceEnded = true;
                m_Finished = true;
                return false;
            }
            if (!m_BelongsHere(m_Source.Current))
            {
                m_Finished = true;
                return false;
            }
            m_Items.Add(m_Source.Current);
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            var index = 0;
            while (true)
            {
                if (index < m_Items.Count)
                {
                    yield return m_Items[index++];
                }
                else if (!ReadNext())
                {
                    yield break;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
