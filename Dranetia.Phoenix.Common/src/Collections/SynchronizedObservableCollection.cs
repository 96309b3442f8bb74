using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>
    /// An observable collection that background threads may change: every change takes one lock, and
    /// <see cref="ToList"/> gives a copy taken under it. One made by <see cref="Create"/> raises its change events on
    /// the given dispatcher, so views bound to it are told on their own thread.
    /// </summary>
    public class SynchronizedObservableCollection<T> : ObservableCollection<T>
    {
        private readonly object _sync = new object();
        private IDispatcher _dispatcher;

        public SynchronizedObservableCollection()
        {
        }

        public SynchronizedObservableCollection(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        public object SyncRoot => _sync;

        public static SynchronizedObservableCollection<T> Create(IDispatcher dispatcher, IEnumerable<T> items = null)
        {
            return new SynchronizedObservableCollection<T>(items) { _dispatcher = dispatcher };
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_dispatcher == null)
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                _dispatcher.Dispatch(() => base.OnCollectionChanged(e));
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_dispatcher == null)
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                _dispatcher.Dispatch(() => base.OnPropertyChanged(e));
            }
        }

        public List<T> ToList()
        {
            lock (_sync)
            {
                return Items.ToList();
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            lock (_sync)
            {
                foreach (T item in items.ToList())
                {
                    Items.Add(item);
                }
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, T item)
        {
            lock (_sync)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void SetItem(int index, T item)
        {
            lock (_sync)
            {
                base.SetItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (_sync)
            {
                base.RemoveItem(index);
            }
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (_sync)
            {
                base.MoveItem(oldIndex, newIndex);
            }
        }

        protected override void ClearItems()
        {
            lock (_sync)
            {
                base.ClearItems();
            }
        }

        /// <summary>The lock that every change takes, for callers that do several changes as one.</summary>
        public object SynchronizeRoot => _sync;
    }
}
