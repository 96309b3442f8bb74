using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Dranetia.Phoenix.Common.Collections
{
    public static class ObservableCollectionSortExtensions
    {
        /// <summary>
        /// Puts the items in key order in place, moving each one (bound views see moves, not a reset); items with
        /// equal keys keep their order.
        /// </summary>
        public static void Sort<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> keySelector, ListSortDirection direction = ListSortDirection.Ascending)
        {
            var sorted = direction == ListSortDirection.Ascending
                ? collection.OrderBy(keySelector).ToList()
                : collection.OrderByDescending(keySelector).ToList();
            for (var target = 0; target < sorted.Count; target++)
            {
                var current = collection.IndexOf(sorted[target]);
                if (current != target)
                {
                    collection.Move(current, target);
                }
            }
        }
    }
}
