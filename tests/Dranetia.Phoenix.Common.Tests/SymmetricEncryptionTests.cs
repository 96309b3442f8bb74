using System.Security.Cryptography;
using Dranetia.Phoenix.Common.Encryption;
using Xunit;
using static Dranetia.Phoenix.Common.Encryption.SymmetricEncryption;

namespace Dranetia.Phoenix.Common.Tests
{
    public class SymmetricEncryptionTests
    {
        [Theory]
        [InlineData(EncryptionType.AesManaged)]
        [InlineData(EncryptionType.Des)]
        [InlineData(EncryptionType.RijndaelRm)]
        public void EncryptedTextDecryptsBackOnlyWithItsOwnType(EncryptionType type)
        {
            string cipher = "admin päss".Encrypt(type);

            Assert.NotEqual("admin päss", cipher);
            Assert.Equal("admin päss", cipher.Decrypt(type));
            Assert.ThrowsAny<CryptographicException>(() => cipher.Decrypt(EncryptionType.ProductKey));
        }
    }
}
