using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// It's not real "circular linked list".
    /// It's ordered list where each added item to list with full capacity will remove first item added on the list.
    /// It removes the oldest added item.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CircularLinkedList<T> : List<T>
    {
        /// <summary>
        /// Fixed at construction, so the list never holds more than this many items through the
        /// hidden Add below.
        /// </summary>
        private readonly int m_capacity;

        public int Capacity => m_capacity;

        /// <summary>
        /// Uses &gt;= rather than ==, so items put in through base List methods such as Insert or
        /// AddRange can push Count past Capacity; Add then removes only one item per call.
        /// </summary>
        public bool IsFull => Count >= Capacity;

        /// <summary>
        /// Create an instance of circular linked list.
        /// </summary>
        /// <param name="capacity">The maximum capacity of list.</param>
        public CircularLinkedList(int capacity)
        {
            if(capacity<=0)
            {
                throw new Exception("Circular linked list must have a capacity higher than 0");
            }

            m_capacity = capacity;
        }

        /// <summary>
        /// Adds an item to the end of the list.
        /// If list is full, an item is removed from top of the list (oldest added item) and the new item is added to end of list.
        /// </summary>
        public new void Add(T item)
        {
            if (IsFull)
            {
                RemoveFirst();
            }
            base.Add(item);
        }

        /// <summary>
        /// Returns the index of the first match from the oldest item onward, or -1 when nothing
        /// matches or the list is empty.
        /// </summary>
        public int IndexOf(Func<T, bool> predicate)
        {
            for (int i = 0; i < Count; i++)
            {
                if (predicate(this[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        private void RemoveFirst()
        {
            if (Count == 0)
            {
                return;
            }
            RemoveAt(0);
        }
    }
}
