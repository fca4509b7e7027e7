// Stub (maker's library): values kept under sorted keys (ascending), several values per key, each value under one key.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.VideoSurveillance.Common.Utilities
{
    public class MultiKeySortedList<TKey, TValue> : IEnumerable<KeyValuePair<TKey, List<TValue>>>
    {
        private readonly SortedList<TKey, List<TValue>> m_items = new SortedList<TKey, List<TValue>>();

        public int Count => m_items.Count;

        public void Add(TKey key, TValue value)
        {
            if (!m_items.TryGetValue(key, out List<TValue> values))
            {
                m_items.Add(key, values = new List<TValue>());
            }
            values.Add(value);
        }

        public bool ContainsValue(TValue value)
        {
            return m_items.Values.Any(values => values.Contains(value));
        }

        /// <summary>Removes the value from every key; a key left with no value goes too.</summary>
        public void RemoveValue(TValue value)
        {
            foreach (TKey key in m_items.Keys.ToList())
            {
                List<TValue> values = m_items[key];
                if (values.RemoveAll(v => EqualityComparer<TValue>.Default.Equals(v, value)) > 0 && values.Count == 0)
                {
                    m_items.Remove(key);
                }
            }
        }

        /// <summary>Puts the value under the new key, wherever it was before (or adds it).</summary>
        public void ChangeKeyOfValue(TKey newKey, TValue value)
        {
            RemoveValue(value);
            Add(newKey, value);
        }

        /// <summary>Removes the key at the index (0 is the smallest) with all its values.</summary>
        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public MultiKeySortedList<TKey, TValue> Copy()
        {
            var copy = new MultiKeySortedList<TKey, TValue>();
            foreach (var item in m_items)
            {
                copy.m_items.Add(item.Key, new List<TValue>(item.Value));
            }
            return copy;
        }

        public IEnumerator<KeyValuePair<TKey, List<TValue>>> GetEnumerator() => m_items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
