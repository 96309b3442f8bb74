using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Dranetia.Phoenix.DataTypes.Extensions
{
    /// <summary>
    /// A queued item that a later, equal item may replace while it still waits: the later one
    /// takes its place in the queue and the replaced one is told so.
    /// </summary>
    public interface ISwappable<T>
    {
        bool CanSwap { get; }

        void OnSwapped();
    }

    /// <summary>
    /// A first-in first-out queue of boxed items. Adding an item that can swap replaces the value
    /// of a waiting box that holds an equal item, instead of queueing it again; the waiting item
    /// keeps its place, and <see cref="SwapCounter"/> counts the replacements.
    /// </summary>
    public class SwappableQueue<T> : IProducerConsumerCollection<StrongBox<T>>
        where T : class, ISwappable<T>, IEquatable<T>
    {
        private readonly LinkedList<StrongBox<T>> _items = new LinkedList<StrongBox<T>>();
        private readonly object _lock = new object();
        private int _swapCounter;

        public int SwapCounter => _swapCounter;

        public int Count
        {
            get { lock (_lock) { return _items.Count; } }
        }

        public bool IsSynchronized => true;

        public object SyncRoot => _lock;

        public bool TryAdd(StrongBox<T> item)
        {
            T replaced = null;
            lock (_lock)
            {
                var value = item.Value;
                if (value != null && value.CanSwap)
                {
                    foreach (var box in _items)
                    {
                        if (box.Value != null && box.Value.CanSwap && value.Equals(box.Value))
                        {
                            replaced = box.Value;
                            box.Value = value;
                            break;
                        }
                    }
                }

                if (replaced == null)
                {
                    _items.AddLast(item);
                }
                else
                {
                    Interlocked.Increment(ref _swapCounter);
                }
            }

            // The replaced item learns of it outside the lock.
            replaced?.OnSwapped();
            return true;
        }

        public bool TryTake(out StrongBox<T> item)
        {
            lock (_lock)
            {
                if (_items.Count == 0)
                {
                    item = null;
                    return false;
                }

                item = _items.First.Value;
                _items.RemoveFirst();
                return true;
            }
        }

        public StrongBox<T>[] ToArray()
        {
            lock (_lock)
            {
                var array = new StrongBox<T>[_items.Count];
                _items.CopyTo(array, 0);
                return array;
            }
        }

        public void CopyTo(StrongBox<T>[] array, int index)
        {
            ToArray().CopyTo(array, index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)ToArray()).CopyTo(array, index);
        }

        public IEnumerator<StrongBox<T>> GetEnumerator()
        {
            return ((IEnumerable<StrongBox<T>>)ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A blocking producer/consumer collection over a <see cref="SwappableQueue{T}"/>: consumers
    /// wait for work, and a swapped item adds no extra work to wait for.
    /// </summary>
    public class BlockingSwappableCollection<T> : IDisposable
        where T : class, ISwappable<T>, IEquatable<T>
    {
        private readonly SwappableQueue<T> _queue;
        private readonly object _lock = new object();
        private bool _addingCompleted;

        public BlockingSwappableCollection(SwappableQueue<T> queue)
        {
            _queue = queue;
        }

        public int Count => _queue.Count;

        public bool IsAddingCompleted
        {
            get { lock (_lock) { return _addingCompleted; } }
        }

        public void Add(StrongBox<T> item)
        {
            Add(item, CancellationToken.None);
        }

        public void Add(StrongBox<T> item, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            lock (_lock)
            {
                if (_addingCompleted)
                {
                    throw new InvalidOperationException("The collection has been marked as complete with regards to additions.");
                }

                _queue.TryAdd(item);
                Monitor.PulseAll(_lock);
            }
        }

        public bool TryTake(out StrongBox<T> item)
        {
            return _queue.TryTake(out item);
        }

        public void CompleteAdding()
        {
            lock (_lock)
            {
                _addingCompleted = true;
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// Takes items as they come until adding is complete and the queue is empty, or until the
        /// token is cancelled (which throws <see cref="OperationCanceledException"/>).
        /// </summary>
        public IEnumerable<StrongBox<T>> GetConsumingEnumerable(CancellationToken cancellationToken)
        {
            while (true)
            {
                StrongBox<T> item;
                using (cancellationToken.Register(() => { lock (_lock) { Monitor.PulseAll(_lock); } }))
                {
                    lock (_lock)
                    {
                        while (!_queue.TryTake(out item))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (_addingCompleted)
                            {
                                yield break;
                            }

                            Monitor.Wait(_lock);
                        }
                    }
                }

                yield return item;
            }
        }

        public IEnumerable<StrongBox<T>> GetConsumingEnumerable()
        {
            return GetConsumingEnumerable(CancellationToken.None);
        }

        public void Dispose()
        {
            CompleteAdding();
        }
    }
}
