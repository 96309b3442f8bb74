/*
 * Sorts list view rows by the property named in SortBy, which is read through reflection on each
 * row, and compares the values as text without regard to case. A value equal to
 * StringToAlwaysSortAsFirst is placed ahead of every other value, and SortDirection is applied
 * last by negating the result.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Media3D;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class CaseInsensitiveListViewComparer : Dranetia.Phoenix.Common.ListViewSorting.ListViewCustomComparer<object>
    {
        public string StringToAlwaysSortAsFirst { get; set; }

        protected override int CompareObjects(object x, object y)
        {
            // A row type with no property named SortBy yields null here instead of throwing.
            object xValue = x.GetType().GetProperty(this.SortBy)?.GetValue(x);
            object yValue = y.GetType().GetProperty(this.SortBy)?.GetValue(y);

            // Two null values return 0 at once, so the descending flip below never touches them.
            if ((null == xValue) && (null == yValue))
            {
                return 0;
            }

            int returnValue = 0;

            // Convert.ToString turns a single null value into an empty string, so it then sorts as
            // ordinary text.
            string xValueAsString = Convert.ToString(xValue);
            string yValueAsString = Convert.ToString(yValue);

            // A match with StringToAlwaysSortAsFirst wins before any text compare; when both
            // sides match they compare as equal.
            if (string.Equals(xValueAsString, StringToAlwaysSortAsFirst, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(yValueAsString, StringToAlwaysSortAsFirst, StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = 0;
            }
            else if (null == xValueAsString || string.Equals(xValueAsString, StringToAlwaysSortAsFirst, StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = -1;
            }
            else if (null == yValueAsString || string.Equals(yValueAsString, StringToAlwaysSortAsFirst, StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = 1;
            }
            else
            {
                returnValue = string.Compare(xValueAsString, yValueAsString, StringComparison.InvariantCultureIgnoreCase);
            }

            // Negating the result also moves the pinned string to the end. For example, ascending
            // "Any" against "b" gives -1, and descending turns that into 1.
            if (this.SortDirection == ListSortDirection.Descending)
            { 
                returnValue = -returnValue;
            }

            return returnValue;
        }
    }
}
