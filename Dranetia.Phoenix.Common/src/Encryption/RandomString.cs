using System.Security.Cryptography;
using System.Text;

namespace Dranetia.Phoenix.Common.Encryption
{
    /// <summary>
    /// Random strings for passwords, drawn from a cryptographic random source.
    /// </summary>
    public static class RandomString
    {
        private const string LETTERS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string DIGITS = "0123456789";

        public static string Generate(int length, bool allowDigits = true)
        {
            var alphabet = allowDigits ? LETTERS + DIGITS : LETTERS;
            var bytes = new byte[length];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }
            var result = new StringBuilder(length);
            foreach (var b in bytes)
            {
                result.Append(alphabet[b % alphabet.Length]);
            }
            return result.ToString();
        }
    }
}
