/*
 * A dictionary of lists: Add(key, value) creates the key's list on first use and then appends,
 * keeping duplicate values.
 */
using System.Collections.Generic;

namespace Assets.IOToolkit.Collections
{
    public class ListDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
        public void Add(TKey key, TValue value)
        {
            List<TValue> list;
            if (!TryGetValue(key, out list))
            {
                base.Add(key, list = new List<TValue>());
            }
            list.Add(value);
        }
    }
}
