/*
 * Extension helpers for dictionaries, sequences and strings. Get is the base for the counting
 * helpers: a missing key reads as the supplied default, which for int dictionaries is 0. So the
 * increment and "bigger than zero" helpers work without first adding the key. Random and IndexOf
 * work on any sequence, and ToEnum parses an enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.ComponentModel;

namespace Assets.IOToolkit.Helpers
{
    public static class CollectionHelpers
    {
        /// <summary>
        /// On a missing key the default is returned and the dictionary is left unchanged.
        /// </summary>
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue @default = default(TValue))
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : @default;
        }

        public static void AddAndIncrement<TKey>(this Dictionary<TKey, int> dictionary, TKey key)
        {
            // A missing key reads as 0, so the first call stores 1; a key holding 4 becomes 5.
            dictionary[key] = dictionary.Get(key) + 1;
        }

        public static void AddAndIncrementObservable<TKey>(this ObservableDictionary<TKey, int> dictionary, TKey key)
        {
            dictionary[key] = dictionary.Get(key) + 1;
        }

        public static bool ContainsBiggerThanZero<TKey>(this IDictionary<TKey, int> dictionary, TKey key)
        {
            return dictionary.Get(key) > 0;
        }

        public static T Random<T>(this IEnumerable<T> source)
        {
            // A list is indexed in place; any other sequence is copied into a list once so it can
            // be indexed.
            var items = source as IList<T> ?? source.ToList();
            // The int overload of Range excludes its upper bound, so the index falls in
            // 0..Count-1; an empty source leaves no index to read and the lookup throws.
            return items[UnityEngine.Random.Range(0, items.Count)];
        }

        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public static T ToEnum<T>(this string value) where T : struct, Enum
        {
            return Enum.Parse<T>(value);
        }
    }
}
