using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Collections
{
    public static class ConcurrentDictionaryExtensions
    {
        /// <summary>Adds the value under the key, or replaces the value the key has.</summary>
        public static TValue AddOrUpdate<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            => dictionary.AddOrUpdate(key, value, (existingKey, oldValue) => value);

        /// <summary>Runs the action on each key and value of a snapshot of the dictionary.</summary>
        public static void ForEach<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, Action<TKey, TValue> action)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary.ToArray())
            {
                action(pair.Key, pair.Value);
            }
        }
    }
}
