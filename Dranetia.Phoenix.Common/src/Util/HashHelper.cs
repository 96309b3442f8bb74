using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Compares sets of values through a hash of their invariant text, so two objects of different types can be compared field by field.</summary>
    public static class HashHelper
    {
        public static byte[] GetEqualityHash(params object[] values)
        {
            string text = string.Join("\u001f", (values ?? new object[0]).Select(v => v == null ? "\u0000" : System.Convert.ToString(v, CultureInfo.InvariantCulture)));
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }

        public static bool IsEqualityHashEqual(byte[] first, byte[] second)
            => first != null && second != null && first.SequenceEqual(second);
    }
}
