/*
 * Wraps a Dictionary and raises PropertyChanged with the name "Item[]" after each write through
 * the indexer, Add, a successful Remove or Clear. Observers are therefore told that the collection
 * changed, not which key did. Reads, lookups, copying and enumeration pass straight through
 * without notifying. Unlike Dictionary, the indexer getter returns the default value for a missing
 * key instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Assets.IOToolkit.ComponentModel
{
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public event PropertyChangedEventHandler PropertyChanged;

        // A missing key reads as the default value (counters start at zero).
        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                _items.TryGetValue(key, out value);
                return value;
            }
            set
            {
                // Notifies even when the stored value is unchanged, unlike ObservableObject.Set.
                _items[key] = value;
                OnChanged();
            }
        }

        public ICollection<TKey> Keys => _items.Keys;
        public ICollection<TValue> Values => _items.Values;
        public int Count => _items.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            // Dictionary.Add throws on a duplicate key before OnChanged is reached, so a failed
            // add raises no event.
            _items.Add(key, value);
            OnChanged();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            var removed = _items.Remove(key);
            if (removed) OnChanged();
            return removed;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both the key and the value match, comparing values with the
            // default equality.
            var removed = ((ICollection<KeyValuePair<TKey, TValue>>)_items).Remove(item);
            if (removed) OnChanged();
            return removed;
        }

        public void Clear()
        {
            _items.Clear();
            // Notifies even when the dictionary was already empty.
            OnChanged();
        }

        public bool ContainsKey(TKey key) => _items.ContainsKey(key);
        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        public bool TryGetValue(TKey key, out TValue value) => _items.TryGetValue(key, out value);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        private void OnChanged()
        {
            // Copies the delegate first, so a handler unsubscribing between the check and the call
            // cannot leave it null.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
