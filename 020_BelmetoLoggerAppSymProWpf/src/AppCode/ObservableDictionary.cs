using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// A dictionary that keeps its pairs in the order they were added and tells bound views when
    /// pairs are added, removed or cleared.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : ObservableCollection<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> _lookup = new Dictionary<TKey, TValue>();

        public void Add(TKey key, TValue value)
        {
            _lookup.Add(key, value);
            Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool ContainsKey(TKey key) => _lookup.ContainsKey(key);

        public bool TryGetValue(TKey key, out TValue value) => _lookup.TryGetValue(key, out value);

        public TValue this[TKey key] => _lookup[key];

        public IEnumerable<TKey> Keys => _lookup.Keys;

        public bool Remove(TKey key)
        {
            if (!_lookup.TryGetValue(key, out var value))
            {
                return false;
            }
            _lookup.Remove(key);
            return Remove(new KeyValuePair<TKey, TValue>(key, value));
        }

        protected override void ClearItems()
        {
            _lookup.Clear();
            base.ClearItems();
        }
    }
}
