/*
 * Sorts selection items by the SourceProperty of their ISourceTag element using natural string
 * order. ValueType decides how blank properties are treated. Descending order is produced by
 * swapping the arguments.
 */
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Collections;
using System.ComponentModel;
namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class SourcePropertyComparer : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }

        public System.Type ValueType { get; set; }

        private readonly StringLogicalComparer _alphaNumericComparer = new StringLogicalComparer();

        public int Compare(object objValue1, object objValue2)
        {
            var value1 = (objValue1 as SelectionItem<ISourceTag>).Element;
            var value2 = (objValue2 as SelectionItem<ISourceTag>).Element;
            var stringValue1 = string.Empty;
            var stringValue2 = string.Empty;
            // For integer columns, blank properties become "-1". Because '-' is neither a letter
            // nor a digit, the logical comparer puts them before any value that starts with a
            // letter or digit. For example, "-1" against "3" returns -1.
            if (ValueType == typeof(int))
            {
                stringValue1 = string.IsNullOrWhiteSpace(value1.SourceProperty) ? "-1" : value1.SourceProperty;
                stringValue2 = string.IsNullOrWhiteSpace(value2.SourceProperty) ? "-1" : value2.SourceProperty;
            }
            else
            {
                // For other column types, a null element or property becomes an empty string,
                // which sorts first.
                stringValue1 = (value1?.SourceProperty ?? string.Empty);
                stringValue2 = (value2?.SourceProperty ?? string.Empty);
            }

            if (SortDirection == ListSortDirection.Ascending)
            {
                return _alphaNumericComparer.Compare(stringValue1, stringValue2);
            }
            return _alphaNumericComparer.Compare(stringValue2, stringValue1);
        }
    }
}
