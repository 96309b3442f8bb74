using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>
    /// A first-in first-out queue of boxed tasks where a new task that can swap takes the place of an equal task
    /// still waiting: the newer one keeps the older one's turn, the older one is told through
    /// <see cref="ISwappable{T}.OnSwapped"/> and counted in <see cref="SwapCounter"/>. Not thread-safe by itself;
    /// <see cref="BlockingSwappableCollection{T}"/> guards it.
    /// </summary>
    public class SwappableQueue<T> : IEnumerable<StrongBox<T>>
        where T : class, ISwappable<T>, IEquatable<T>
    {
        private readonly List<StrongBox<T>> _items = new List<StrongBox<T>>();

        /// <summary>How many queued tasks newer ones have replaced.</summary>
        public int SwapCounter { get; private set; }

        public int Count => _items.Count;

        /// <summary>Queues the box; true when it replaced a waiting task instead of adding one.</summary>
        public bool Enqueue(StrongBox<T> box)
        {
            T task = box.Value;
            if (task != null && task.CanSwap)
            {
                int index = _items.FindIndex(queued => queued.Value != null && queued.Value.CanSwap && queued.Value.Equals(task));
                if (index >= 0)
                {
                    T replaced = _items[index].Value;
                    _items[index] = box;
                    SwapCounter++;
                    replaced.OnSwapped();
                    return true;
                }
            }
            _items.Add(box);
            return false;
        }

        public bool TryDequeue(out StrongBox<T> box)
        {
            if (_items.Count == 0)
            {
                box = null;
                return false;
            }
            box = _items[0];
            _items.RemoveAt(0);
            return true;
        }

        public IEnumerator<StrongBox<T>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
