/*
 * Reverses any IComparer by calling it with its two arguments swapped.
 */
using System.Collections;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class InvertedComparer : IComparer
    {
        private readonly IComparer _comparer;

        public InvertedComparer(IComparer comparer)
        {
            _comparer = comparer;
        }

        public int Compare(object object1, object object2)
        {
            // Swapping the arguments, not negating the result, still works when the wrapped
            // comparer returns int.MinValue.
            return _comparer.Compare(object2, object1);
        }
    }
}
