/*
 * Sorts selection items by the SourceName of their ISourceTag element using natural string order,
 * so that "Cam2" comes before "Cam10". Descending order is produced by swapping the arguments.
 */
using System.ComponentModel;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class SourceNameComparer : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }

        public System.Type ValueType { get; set; }

        /// <summary>
        /// Each instance gets its own logical comparer.
        /// </summary>
        private readonly StringLogicalComparer _alphaNumericComparer = new StringLogicalComparer();

        public int Compare(object objValue1, object objValue2)
        {
            // Both arguments must be SelectionItem<ISourceTag>.
            var value1 = (objValue1 as SelectionItem<ISourceTag>).Element;
            var value2 = (objValue2 as SelectionItem<ISourceTag>).Element;
            // A null element or name becomes an empty string, which the logical comparer places
            // before every non-empty name.
            var stringValue1 = (value1?.SourceName ?? string.Empty);
            var stringValue2 = (value2?.SourceName ?? string.Empty);

            if (SortDirection == ListSortDirection.Ascending)
            {
                return _alphaNumericComparer.Compare(stringValue1, stringValue2);
            }
            return _alphaNumericComparer.Compare(stringValue2, stringValue1);
        }
    }
}
