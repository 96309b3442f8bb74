using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>
    /// A list whose items are also found by a key that a selector reads from each item. Adding an item whose key
    /// is already there replaces the old item in its place, so a key stands for one item only.
    /// </summary>
    public class KeyedList<TKey, TItem> : Collection<TItem>
    {
        private readonly Func<TItem, TKey> _keySelector;
        private readonly Dictionary<TKey, TItem> _byKey;

        public KeyedList(Func<TItem, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            _keySelector = keySelector ?? throw new ArgumentNullException(nameof(keySelector));
            _byKey = new Dictionary<TKey, TItem>(comparer ?? EqualityComparer<TKey>.Default);
        }

        public KeyedList(Func<TItem, TKey> keySelector, IEnumerable<TItem> items)
            : this(keySelector)
        {
            AddRange(items);
        }

        private static readonly System.Random Randomizer = new System.Random();

        public IEnumerable<TKey> Keys => _byKey.Keys;

        /// <summary>Reads an item's key.</summary>
        public Func<TItem, TKey> KeySelector => _keySelector;

        /// <summary>Open while a batch of changes runs; an observable list tells its views once, when it ends.</summary>
        public SimpleScope MajorChange { get; } = new SimpleScope();

        public TItem this[TKey key] => _byKey[key];

        public TKey GetKey(TItem item) => _keySelector(item);

        public bool ContainsKey(TKey key) => key != null && _byKey.ContainsKey(key);

        public bool TryGetValue(TKey key, out TItem item)
        {
            item = default(TItem);
            return key != null && _byKey.TryGetValue(key, out item);
        }

        public TItem GetValueOrDefault(TKey key) => TryGetValue(key, out TItem item) ? item : default(TItem);

        public bool Remove(TKey key) => TryGetValue(key, out TItem item) && Remove(item);

        public bool RemoveKey(TKey key) => Remove(key);

        /// <summary>The item with the key, or default.</summary>
        public TItem Find(TKey key) => GetValueOrDefault(key);

        /// <summary>Any one of the items, or default when there is none.</summary>
        public TItem Random()
        {
            lock (Randomizer)
            {
                return Count == 0 ? default(TItem) : this[Randomizer.Next(Count)];
            }
        }

        public virtual void AddRange(IEnumerable<TItem> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (TItem item in new List<TItem>(items))
            {
                Add(item);
            }
        }

        /// <summary>Replaces the item that has this item's key, or adds it.</summary>
        public void AddOrUpdate(TItem item) => Add(item);

        /// <summary>Makes the list hold exactly these items.</summary>
        public virtual void Reset(IEnumerable<TItem> items)
        {
            Clear();
            AddRange(items);
        }

        protected override void InsertItem(int index, TItem item)
        {
            TKey key = _keySelector(item);
            if (key != null && _byKey.TryGetValue(key, out TItem existing))
            {
                int at = IndexOf(existing);
                SetItem(at, item);
                return;
            }
            if (key != null)
            {
                _byKey[key] = item;
            }
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, TItem item)
        {
            TKey oldKey = _keySelector(this[index]);
            if (oldKey != null)
            {
                _byKey.Remove(oldKey);
            }
            TKey key = _keySelector(item);
            if (key != null)
            {
                _byKey[key] = item;
            }
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            TKey key = _keySelector(this[index]);
            if (key != null)
            {
                _byKey.Remove(key);
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            _byKey.Clear();
            base.ClearItems();
        }
    }
}
