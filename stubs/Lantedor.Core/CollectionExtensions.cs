// Stub (maker's library): small collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        public static List<T> ObjectToList<T>(this T item)
        {
            return new List<T> { item };
        }

        /// <summary>Adds the key with addValue, or replaces its value by update(old value).</summary>
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue addValue, Func<TValue, TValue> update)
        {
            dictionary[key] = dictionary.TryGetValue(key, out TValue old) ? update(old) : addValue;
        }
    }
}
