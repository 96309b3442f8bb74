using System;

namespace Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether value occurs in text, ignoring case; false for a null text.
        /// </summary>
        public static bool InsensitiveContains(this string text, string value)
        {
            return text != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
