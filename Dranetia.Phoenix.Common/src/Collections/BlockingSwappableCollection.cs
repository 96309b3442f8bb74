using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>
    /// The producer-consumer queue of a task loop over a <see cref="SwappableQueue{T}"/>: producers
    /// <see cref="Add"/> from any thread, one consumer takes the tasks in order through
    /// <see cref="GetConsumingEnumerable"/>, which waits for work until adding is completed or the token is
    /// cancelled.
    /// </summary>
    public class BlockingSwappableCollection<T> : IEnumerable<StrongBox<T>>, IDisposable
        where T : class, ISwappable<T>, IEquatable<T>
    {
        private readonly SwappableQueue<T> _queue;
        private readonly object _sync = new object();
        private bool _addingCompleted;
        private bool _disposed;

        public BlockingSwappableCollection(SwappableQueue<T> queue)
        {
            _queue = queue ?? throw new ArgumentNullException(nameof(queue));
        }

        public int Count
        {
            get
            {
                lock (_sync)
                {
                    return _queue.Count;
                }
            }
        }

        public bool IsAddingCompleted
        {
            get
            {
                ThrowIfDisposed();
                return _addingCompleted;
            }
        }

        public bool IsCompleted
        {
            get
            {
                lock (_sync)
                {
                    return _addingCompleted && _queue.Count == 0;
                }
            }
        }

        public void Add(StrongBox<T> item) => Add(item, CancellationToken.None);

        /// <summary>Queues the task; throws <see cref="InvalidOperationException"/> once adding is completed.</summary>
        public void Add(StrongBox<T> item, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            lock (_sync)
            {
                ThrowIfDisposed();
                if (_addingCompleted)
                {
                    throw new InvalidOperationException("The collection has been marked as complete with regards to additions.");
                }
                _queue.Enqueue(item);
                Monitor.PulseAll(_sync);
            }
        }

        public bool TryTake(out StrongBox<T> item)
        {
            lock (_sync)
            {
                return _queue.TryDequeue(out item);
            }
        }

        public void CompleteAdding()
        {
            lock (_sync)
            {
                _addingCompleted = true;
                Monitor.PulseAll(_sync);
            }
        }

        public IEnumerable<StrongBox<T>> GetConsumingEnumerable() => GetConsumingEnumerable(CancellationToken.None);

        public IEnumerable<StrongBox<T>> GetConsumingEnumerable(CancellationToken cancellationToken)
        {
            using (cancellationToken.Register(() =>
            {
                lock (_sync)
                {
                    Monitor.PulseAll(_sync);
                }
            }))
            {
                while (true)
                {
                    StrongBox<T> item;
                    lock (_sync)
                    {
                        while (_queue.Count == 0 && !_addingCompleted)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            Monitor.Wait(_sync);
                        }
                        cancellationToken.ThrowIfCancellationRequested();
                        if (!_queue.TryDequeue(out item))
                        {
                            yield break;
                        }
                    }
                    yield return item;
                }
            }
        }

        public IEnumerator<StrongBox<T>> GetEnumerator()
        {
            lock (_sync)
            {
                return _queue.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            lock (_sync)
            {
                _disposed = true;
                _addingCompleted = true;
                Monitor.PulseAll(_sync);
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
