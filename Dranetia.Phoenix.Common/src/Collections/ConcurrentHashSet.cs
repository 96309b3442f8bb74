using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>A set that many threads may change at once.</summary>
    public class ConcurrentHashSet<T> : IEnumerable<T>
    {
        private readonly ConcurrentDictionary<T, byte> _items;

        public ConcurrentHashSet()
        {
            _items = new ConcurrentDictionary<T, byte>();
        }

        public ConcurrentHashSet(IEnumerable<T> items)
            : this()
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        public int Count => _items.Count;

        public bool IsEmpty => _items.IsEmpty;

        public bool Add(T item) => _items.TryAdd(item, 0);

        public bool TryAdd(T item) => Add(item);

        public bool Remove(T item) => _items.TryRemove(item, out _);

        public bool TryRemove(T item) => Remove(item);

        public bool Contains(T item) => _items.ContainsKey(item);

        public void Clear() => _items.Clear();

        public IEnumerator<T> GetEnumerator() => _items.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
