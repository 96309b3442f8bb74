using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class StringExtensions
    {
        public static bool HasValue(this string value) => !string.IsNullOrEmpty(value);

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNullOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);

        public static bool Contains(this string value, string part, StringComparison comparison) => value != null && part != null && value.IndexOf(part, comparison) >= 0;

        public static bool InsensitiveContains(this string value, string part) => value.Contains(part, StringComparison.OrdinalIgnoreCase);

        /// <summary>True when the two differ, where null and "" count as the same.</summary>
        public static bool IsDifferent(this string value, string other) => !string.Equals(value ?? string.Empty, other ?? string.Empty, StringComparison.Ordinal);

        /// <summary>Compares so that runs of digits order by their number: "Camera 2" before "Camera 10".</summary>
        public static int NaturalCompare(this string left, string right)
        {
            if (left == null || right == null)
            {
                return left == null ? (right == null ? 0 : -1) : 1;
            }
            int i = 0, j = 0;
            while (i < left.Length && j < right.Length)
            {
                if (char.IsDigit(left[i]) && char.IsDigit(right[j]))
                {
                    int si = i, sj = j;
                    while (i < left.Length && char.IsDigit(left[i])) i++;
                    while (j < right.Length && char.IsDigit(right[j])) j++;
                    string a = left.Substring(si, i - si).TrimStart('0'), b = right.Substring(sj, j - sj).TrimStart('0');
                    int byNumber = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
                    if (byNumber != 0)
                    {
                        return byNumber;
                    }
                }
                else
                {
                    int byChar = string.Compare(left[i].ToString(), right[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (byChar != 0)
                    {
                        return byChar;
                    }
                    i++;
                    j++;
                }
            }
            return (left.Length - i).CompareTo(right.Length - j);
        }

        /// <summary>Doubles the curly braces, so the text passes through string.Format unchanged.</summary>
        public static string DoubleCurlyBrace(this string value) => value?.Replace("{", "{{").Replace("}", "}}");

        public static string RollbackDoublingCurlyBrace(this string value) => value?.Replace("{{", "{").Replace("}}", "}");

        /// <summary>Splits the text into the part before start, the part from start to end, and the rest.</summary>
        public static System.Collections.Generic.List<string> SplitByIndex(this string value, int start, int end)
        {
            start = Math.Max(0, Math.Min(start, value.Length));
            end = Math.Max(start, Math.Min(end, value.Length));
            return new System.Collections.Generic.List<string> { value.Substring(0, start), value.Substring(start, end - start), value.Substring(end) };
        }

        /// <summary>Splits the text into the part before the index and the rest.</summary>
        public static System.Collections.Generic.List<string> SplitByIndex(this string value, int index)
        {
            index = Math.Max(0, Math.Min(index, value.Length));
            return new System.Collections.Generic.List<string> { value.Substring(0, index), value.Substring(index) };
        }

        public static string IncludeTrailingBackslash(this string path) =>
            path == null || path.EndsWith("\\") || path.EndsWith("/") ? path : path + Path.DirectorySeparatorChar;

        /// <summary>Drops the brackets and the zone index of an IPv6 address ("[fe80::1%4]" gives "fe80::1").</summary>
        public static string CleanupIpv6Address(this string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return address;
            }
            string result = address.Trim().TrimStart('[');
            int end = result.IndexOf(']');
            if (end >= 0)
            {
                result = result.Substring(0, end);
            }
            int zone = result.IndexOf('%');
            return zone >= 0 && result.Contains(":") ? result.Substring(0, zone) : result;
        }

        /// <summary>True when this address is greater than the other, by their bytes.</summary>
        public static bool IsGreaterThanOtherIpAddress(this string address, string other)
        {
            byte[] a = IPAddress.Parse(address).GetAddressBytes(), b = IPAddress.Parse(other).GetAddressBytes();
            if (a.Length != b.Length)
            {
                return a.Length > b.Length;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i] > b[i];
                }
            }
            return false;
        }

        /// <summary>The enum member whose EnumMember value this is, else the one it names or numbers, ignoring case; default when none.</summary>
        public static T GetEnumFromStringValue<T>(this string value) where T : struct
        {
            var member = typeof(T).GetFields().FirstOrDefault(f => f.GetCustomAttributes(typeof(System.Runtime.Serialization.EnumMemberAttribute), false)
                .Any(a => ((System.Runtime.Serialization.EnumMemberAttribute)a).Value == value));
            return member != null ? (T)member.GetValue(null) : Enum.TryParse(value, true, out T result) ? result : default(T);
        }

        public static string RemoveIllegalPathCharacters(this string value) =>
            value == null ? null : new string(value.Where(c => !Path.GetInvalidFileNameChars().Contains(c) && !Path.GetInvalidPathChars().Contains(c)).ToArray());

        public static string GetSafeFilename(this string value) => value?.RemoveIllegalPathCharacters().Trim();

        /// <summary>The path itself when no file is there, else the path with " (n)" before the extension.</summary>
        public static string GetUniqueFilePath(this string path)
        {
            if (!File.Exists(path))
            {
                return path;
            }
            string folder = Path.GetDirectoryName(path) ?? string.Empty, name = Path.GetFileNameWithoutExtension(path), extension = Path.GetExtension(path);
            for (int n = 1; ; n++)
            {
                string candidate = Path.Combine(folder, string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", name, n, extension));
                if (!File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }

        public static string RemoveWhitespace(this string value) => value == null ? null : Regex.Replace(value, @"\s+", string.Empty);

        /// <summary>The user part of a user principal name: "jo@site.local" gives "jo".</summary>
        public static string UpnToUserName(this string upn)
        {
            int at = upn?.IndexOf('@') ?? -1;
            return at > 0 ? upn.Substring(0, at) : upn;
        }

        /// <summary>The text as a URI, or null when it is not one.</summary>
        public static System.Uri ToUri(this string value)
            => System.Uri.TryCreate(value, System.UriKind.RelativeOrAbsolute, out System.Uri uri) ? uri : null;

        public static bool IsIPv6(this string value) =>
            System.Net.IPAddress.TryParse(value ?? string.Empty, out var address) && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;

        /// <summary>The values with <paramref name="separator"/> between them.</summary>
        public static string Join(this System.Collections.Generic.IEnumerable<string> values, string separator) => string.Join(separator, values);
    }
}
