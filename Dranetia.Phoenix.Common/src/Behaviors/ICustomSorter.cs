using System;
using System.Collections;
using System.ComponentModel;

namespace Dranetia.Phoenix.Common.Behaviors
{
    /// <summary>
    /// The comparer that a sortable list uses for one of its columns, in the direction the user chose.
    /// </summary>
    public interface ICustomSorter : IComparer
    {
        ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// The type of the values of the sorted column.
        /// </summary>
        Type ValueType { get; set; }
    }
}
