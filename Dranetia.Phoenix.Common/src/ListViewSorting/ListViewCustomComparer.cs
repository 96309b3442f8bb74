using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dranetia.Phoenix.Common.ListViewSorting
{
    /// <summary>
    /// The custom sort of a list view: which column (<see cref="SortBy"/>) and which way; derived classes compare
    /// two items by that column.
    /// </summary>
    public abstract class ListViewCustomComparer<T> : IComparer, IComparer<T>
    {
        public string SortBy { get; set; }

        public ListSortDirection SortDirection { get; set; }

        public int Compare(T x, T y) => CompareObjects(x, y);

        int IComparer.Compare(object x, object y) => CompareObjects((T)x, (T)y);

        protected abstract int CompareObjects(T x, T y);
    }
}
