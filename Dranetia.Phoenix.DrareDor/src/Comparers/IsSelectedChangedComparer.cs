/*
 * Treats two selection items as equal when they share the same IsSelected state, whatever their
 * elements are.
 */
using Dranetia.Phoenix.DrareDor.Collections;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class IsSelectedChangedComparer<T> : IEqualityComparer<SelectionItem<T>>
    {
        public bool Equals(SelectionItem<T> x, SelectionItem<T> y)
        {
            // A null on either side counts as not equal, even when both are null.
            if (x == null || y == null)
            {
                return false;
            }
            return x.IsSelected == y.IsSelected;
        }

        public int GetHashCode(SelectionItem<T> obj)
        {
            var hash = obj.IsSelected.GetHashCode() ^ obj.Element.GetHashCode();
            return hash.GetHashCode();
        }
    }
}
