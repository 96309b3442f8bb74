/*
 * Adapts a delegate to IEqualityComparer: equality comes from the delegate, and hashing uses each
 * object's own GetHashCode.
 */
using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class EqualityComparer<T> : IEqualityComparer<T>
    {

        public EqualityComparer(Func<T, T, bool> comparer)
        {
            Comparer = comparer;
        }

        /// <summary>
        /// The delegate can be replaced after construction, and later Equals calls use the new one.
        /// </summary>
        public Func<T, T, bool> Comparer { get; set; }

        public bool Equals(T x, T y)
        {
            return Comparer.Invoke(x, y);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }
    }
}
