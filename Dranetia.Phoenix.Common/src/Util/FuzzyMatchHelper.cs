using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// Pairs the items of two lists: first the pairs that match exactly, then, among what is left, the
    /// closest pairs first. Each item is used once; what stays unpaired can be read from either side.
    /// </summary>
    public class FuzzyMatchHelper<TA, TB>
    {
        private readonly List<TA> _sideA;
        private readonly List<TB> _sideB;

        public FuzzyMatchHelper(IEnumerable<TA> sideA, IEnumerable<TB> sideB)
        {
            _sideA = sideA.ToList();
            _sideB = sideB.ToList();
        }

        public List<TA> UnmatchedSideA => _sideA.ToList();

        public List<TB> UnmatchedSideB => _sideB.ToList();

        public void Match(Func<TA, TB, bool> isMatch, Action<TA, TB> onMatch)
        {
            foreach (var a in _sideA.ToList())
            {
                var index = _sideB.FindIndex(b => isMatch(a, b));
                if (index >= 0)
                {
                    var b = _sideB[index];
                    _sideA.Remove(a);
                    _sideB.RemoveAt(index);
                    onMatch(a, b);
                }
            }
        }

        /// <summary>Pairs the remaining items by ascending distance, up to the maximum distance.</summary>
        public void FuzzyMatch(Func<TA, TB, double> distance, Action<TA, TB> onMatch, double maximumDistance)
        {
            var candidates = (from a in _sideA
                              from b in _sideB
                              let d = distance(a, b)
                              where d <= maximumDistance
                              orderby d
                              select (a, b)).ToList();
            foreach (var (a, b) in candidates)
            {
                if (_sideA.Contains(a) && _sideB.Contains(b))
                {
                    _sideA.Remove(a);
                    _sideB.Remove(b);
                    onMatch(a, b);
                }
            }
        }
    }
}
