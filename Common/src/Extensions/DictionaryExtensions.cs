using System.Collections.Generic;

namespace Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under key as T, or default(T) when the key is missing or holds another type.
        /// </summary>
        public static T GetValue<T>(this IDictionary<string, object> dictionary, string key)
        {
            return dictionary != null && dictionary.TryGetValue(key, out var value) && value is T typed ? typed : default(T);
        }
    }
}
