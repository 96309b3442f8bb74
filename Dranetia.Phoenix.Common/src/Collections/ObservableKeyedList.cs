using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>A <see cref="KeyedList{TKey,TItem}"/> that tells bound views of every change.</summary>
    public class ObservableKeyedList<TKey, TItem> : KeyedList<TKey, TItem>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private bool _suppressNotifications;

        public ObservableKeyedList(Func<TItem, TKey> keySelector)
            : base(keySelector)
        {
        }

        public ObservableKeyedList(Func<TItem, TKey> keySelector, IEnumerable<TItem> items)
            : base(keySelector)
        {
            AddRange(items);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Adds all items and raises one Reset instead of one event per item.</summary>
        public override void AddRange(IEnumerable<TItem> items)
        {
            _suppressNotifications = true;
            try
            {
                base.AddRange(items);
            }
            finally
            {
                _suppressNotifications = false;
            }
            OnReset();
        }

        protected override void InsertItem(int index, TItem item)
        {
            int before = Count;
            base.InsertItem(index, item);
            if (Count != before)
            {
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
        }

        protected override void SetItem(int index, TItem item)
        {
            TItem old = this[index];
            base.SetItem(index, item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
        }

        protected override void RemoveItem(int index)
        {
            TItem old = this[index];
            base.RemoveItem(index);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnReset();
        }

        private void OnReset() => Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        private void Raise(NotifyCollectionChangedEventArgs args)
        {
            if (_suppressNotifications)
            {
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            CollectionChanged?.Invoke(this, args);
        }
    }
}
