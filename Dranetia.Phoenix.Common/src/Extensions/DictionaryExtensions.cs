using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue ValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary != null && key != null && dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
        }

        public static TValue ValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
            => ((IDictionary<TKey, TValue>)dictionary).ValueOrDefault(key, defaultValue);

        /// <summary>The first key that maps to the value; throws when none does.</summary>
        public static TKey KeyByValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value)
            => dictionary.First(pair => EqualityComparer<TValue>.Default.Equals(pair.Value, value)).Key;

        public static TKey KeyByValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value, TKey defaultKey = default(TKey))
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                if (EqualityComparer<TValue>.Default.Equals(pair.Value, value))
                {
                    return pair.Key;
                }
            }
            return defaultKey;
        }

        /// <summary>Removes the key and gives its value, or default when it was not there.</summary>
        public static TValue FindAndRemove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key)
            => dictionary.TryRemove(key, out TValue value) ? value : default(TValue);

        /// <summary>Sets the key's value, adding the key when it is not there.</summary>
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            => dictionary[key] = value;

        /// <summary>Runs the action for each key and value.</summary>
        public static void ForEach<TKey, TValue>(this System.Collections.Generic.IDictionary<TKey, TValue> dictionary, System.Action<TKey, TValue> action)
        {
            foreach (var pair in dictionary)
            {
                action(pair.Key, pair.Value);
            }
        }
    }
}
