using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// A list that several threads may use at once: every call takes one lock, and enumerating walks a copy, so a
    /// change on another thread never breaks a running loop.
    /// </summary>
    public class ThreadSafeListWrapper<T> : IList<T>
    {
        private readonly IList<T> _list;
        private readonly object _sync = new object();

        public ThreadSafeListWrapper()
            : this(new List<T>())
        {
        }

        /// <summary>Wraps the list itself (changes go to it); any other sequence is copied first.</summary>
        public ThreadSafeListWrapper(IEnumerable<T> items)
        {
            _list = items as IList<T> ?? items.ToList();
        }

        public int Count
        {
            get
            {
                lock (_sync)
                {
                    return _list.Count;
                }
            }
        }

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get
            {
                lock (_sync)
                {
                    return _list[index];
                }
            }
            set
            {
                lock (_sync)
                {
                    _list[index] = value;
                }
            }
        }

        public void Add(T item)
        {
            lock (_sync)
            {
                _list.Add(item);
            }
        }

        public void Insert(int index, T item)
        {
            lock (_sync)
            {
                _list.Insert(index, item);
            }
        }

        public bool Remove(T item)
        {
            lock (_sync)
            {
                return _list.Remove(item);
            }
        }

        public void RemoveAt(int index)
        {
            lock (_sync)
            {
                _list.RemoveAt(index);
            }
        }

        public void Clear()
        {
            lock (_sync)
            {
                _list.Clear();
            }
        }

        public bool Contains(T item)
        {
            lock (_sync)
            {
                return _list.Contains(item);
            }
        }

        public int IndexOf(T item)
        {
            lock (_sync)
            {
                return _list.IndexOf(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_sync)
            {
                _list.CopyTo(array, arrayIndex);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            lock (_sync)
            {
                copy = _list.ToList();
            }
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The lock every call takes; hold it to make several calls as one.</summary>
        public object Lock => _sync;

        /// <summary>The list this wraps (not thread safe itself).</summary>
        public IList<T> WrappedList => _list;

        /// <summary>Removes and returns the item at the index, or the default when there is none.</summary>
        public T Take(int index)
        {
            lock (_sync)
            {
                if (index < 0 || index >= _list.Count)
                {
                    return default(T);
                }

                var item = _list[index];
                _list.RemoveAt(index);
                return item;
            }
        }

        /// <summary>Runs the action on each item of a copy of the list.</summary>
        public void ForEach(System.Action<T> action)
        {
            foreach (var item in this)
            {
                action(item);
            }
        }

        public int CountWhere(System.Func<T, bool> predicate)
        {
            lock (_sync)
            {
                return _list.Count(predicate);
            }
        }
    }
}
