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
        private bool _notificationsDisabled;
        private bool _changedWhileQuiet;
        private NotifyCollectionChangedEventHandler _collectionChanged;

        public ObservableKeyedList(Func<TItem, TKey> keySelector)
            : base(keySelector)
        {
            MajorChange.Ended += (s, e) => OnQuietEnded();
        }

        public ObservableKeyedList(Func<TItem, TKey> keySelector, IEnumerable<TItem> items)
            : this(keySelector)
        {
            AddRange(items);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _collectionChanged += value;
                Notifier.IsBound = _collectionChanged != null;
            }
            remove
            {
                _collectionChanged -= value;
                Notifier.IsBound = _collectionChanged != null;
            }
        }

        /// <summary>Tells whether a view is bound to the list (listens to its changes).</summary>
        public CollectionNotifier Notifier { get; } = new CollectionNotifier();

        /// <summary>Holds back the change events until <see cref="EnableNotifications"/>, which raises one Reset.</summary>
        public void DisableNotifications() => _notificationsDisabled = true;

        public void EnableNotifications()
        {
            _notificationsDisabled = false;
            OnQuietEnded();
        }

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

        private void OnQuietEnded()
        {
            if (_changedWhileQuiet && !_notificationsDisabled && !MajorChange.IsActive)
            {
                _changedWhileQuiet = false;
                OnReset();
            }
        }

        private void Raise(NotifyCollectionChangedEventArgs args)
        {
            if (_suppressNotifications)
            {
                return;
            }
            if (_notificationsDisabled || MajorChange.IsActive)
            {
                _changedWhileQuiet = true;
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            _collectionChanged?.Invoke(this, args);
        }

        protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
