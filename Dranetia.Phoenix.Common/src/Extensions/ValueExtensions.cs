using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class ValueExtensions
    {
        /// <summary>Whether the value is one of the given ones.</summary>
        public static bool In<T>(this T value, params T[] items) => items != null && items.Contains(value);

        public static bool In<T>(this T value, IEnumerable<T> items) => items != null && items.Contains(value);

        /// <summary>The name itself when none of the existing names has it, else the name with the first free number: "Zone 2".</summary>
        public static string GetUniqueName(this string name, IEnumerable<string> existingNames)
        {
            var taken = new HashSet<string>(existingNames ?? Enumerable.Empty<string>(), StringComparer.CurrentCultureIgnoreCase);
            if (!taken.Contains(name))
            {
                return name;
            }
            for (int n = 2; ; n++)
            {
                string candidate = name + " " + n;
                if (!taken.Contains(candidate))
                {
                    return candidate;
                }
            }
        }

        /// <summary>A fraction (0..1) as a whole percentage: 0.455 gives 46.</summary>
        public static int ToIntPercent(this float fraction) => (int)Math.Round(fraction * 100, MidpointRounding.AwayFromZero);

        public static int ToIntPercent(this double fraction) => (int)Math.Round(fraction * 100, MidpointRounding.AwayFromZero);

        /// <summary>A whole percentage as a fraction: 45 gives 0.45.</summary>
        public static float IntToFloatPercent(this int percent) => percent / 100f;

        public static HashSet<T> ToSet<T>(this IEnumerable<T> source) => new HashSet<T>(source);

        /// <summary>Adds the pair unless the key is there already; true when it was added.</summary>
        public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }
            dictionary.Add(key, value);
            return true;
        }

        /// <summary>The value under the key, or the default.</summary>
        public static object Get(this IDictionary dictionary, object key, object defaultValue) =>
            key != null && dictionary.Contains(key) ? dictionary[key] : defaultValue;

        public static TValue Find<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) =>
            key != null && dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
    
        /// <summary>Whether the reference is null.</summary>
        public static bool IsNull(this object value) => value == null;

        /// <summary>The selector's value of an object, or the default when the object is null.</summary>
        public static TResult ValueOrDefault<T, TResult>(this T source, Func<T, TResult> selector) where T : class =>
            source == null ? default(TResult) : selector(source);

        /// <summary>The item at the index, or the default when the index is outside the list.</summary>
        public static T Get<T>(this IList<T> list, int index) => list != null && index >= 0 && index < list.Count ? list[index] : default(T);
    }
}
