using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>Equality comparers that compare items by a key taken from each.</summary>
    public static class LambdaComparer
    {
        public static IEqualityComparer<T> Create<T, TKey>(Func<T, TKey> keySelector) => new KeyComparer<T, TKey>(keySelector);

        private class KeyComparer<T, TKey> : IEqualityComparer<T>
        {
            private readonly Func<T, TKey> _keySelector;

            public KeyComparer(Func<T, TKey> keySelector)
            {
                _keySelector = keySelector;
            }

            public bool Equals(T x, T y) =>
                ReferenceEquals(x, y) || (x != null && y != null && EqualityComparer<TKey>.Default.Equals(_keySelector(x), _keySelector(y)));

            public int GetHashCode(T obj) => obj == null ? 0 : EqualityComparer<TKey>.Default.GetHashCode(_keySelector(obj));
        }
    }
}
