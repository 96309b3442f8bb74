using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>
    /// An observable collection that background threads may change: every change takes one lock, and
    /// <see cref="ToList"/> gives a copy taken under it.
    /// </summary>
    public class SynchronizedObservableCollection<T> : ObservableCollection<T>
    {
        private readonly object _sync = new object();

        public SynchronizedObservableCollection()
        {
        }

        public SynchronizedObservableCollection(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        public object SyncRoot => _sync;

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
    }
}
