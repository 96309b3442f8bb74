using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Common.Paging
{
    /// <summary>
    /// An observable collection whose change events can be held back while many items change
    /// (<see cref="DeferNotification"/>); one Reset is raised at the end instead of one event per item.
    /// </summary>
    public class BatchedObservableCollection<T> : ObservableCollection<T>
    {
        private int _deferCount;
        private bool _changedWhileDeferred;

        public BatchedObservableCollection()
        {
        }

        public BatchedObservableCollection(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        /// <summary>Holds back the change events until the returned object is disposed.</summary>
        public IDisposable DeferNotification()
        {
            _deferCount++;
            return new Deferral(this);
        }

        public void AddRange(IEnumerable<T> items)
        {
            using (DeferNotification())
            {
                foreach (T item in items.ToList())
                {
                    Add(item);
                }
            }
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            using (DeferNotification())
            {
                foreach (T item in items.ToList())
                {
                    Remove(item);
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_deferCount > 0)
            {
                _changedWhileDeferred = true;
                return;
            }
            if (_dispatcher != null && !_dispatcher.UnderlyingDispatcher.CheckAccess())
            {
                _dispatcher.Dispatch(() => base.OnCollectionChanged(e));
                return;
            }
            base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_deferCount > 0)
            {
                _changedWhileDeferred = true;
                return;
            }
            base.OnPropertyChanged(e);
        }

        private void EndDefer()
        {
            if (--_deferCount == 0 && _changedWhileDeferred)
            {
                _changedWhileDeferred = false;
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        private sealed class Deferral : IDisposable
        {
            private BatchedObservableCollection<T> _owner;

            public Deferral(BatchedObservableCollection<T> owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                _owner?.EndDefer();
                _owner = null;
            }
        }

        private IDispatcher _dispatcher;

        /// <summary>The lock that code changing the collection from several threads takes.</summary>
        public object SynchronizeRoot { get; } = new object();

        /// <summary>A collection that raises its change events on the dispatcher's thread.</summary>
        public static BatchedObservableCollection<T> Create(IDispatcher dispatcher) => new BatchedObservableCollection<T> { _dispatcher = dispatcher };

        protected void SetDispatcher(IDispatcher dispatcher) => _dispatcher = dispatcher;
    }

    /// <summary>A <see cref="BatchedObservableCollection{T}"/> that adds and removes ranges of items with one event.</summary>
    public class RangedBatchedObservableCollection<T> : BatchedObservableCollection<T>, IRangedObservableCollection<T>
    {
        public RangedBatchedObservableCollection()
        {
        }

        public RangedBatchedObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>A collection that raises its change events on the dispatcher's thread.</summary>
        public static new RangedBatchedObservableCollection<T> Create(IDispatcher dispatcher)
        {
            var collection = new RangedBatchedObservableCollection<T>();
            collection.SetDispatcher(dispatcher);
            return collection;
        }
    }

    /// <summary>An observable list that takes ranges of items.</summary>
    public interface IRangedObservableCollection<T> : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        void AddRange(IEnumerable<T> items);

        void RemoveRange(IEnumerable<T> items);
    }

    public class RangedObservableCollection<T> : RangedBatchedObservableCollection<T>
    {
    }
}
