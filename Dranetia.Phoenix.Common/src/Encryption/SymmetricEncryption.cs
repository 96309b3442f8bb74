using System;
using System.Security.Cryptography;
using System.Text;

namespace Dranetia.Phoenix.Common.Encryption
{
    /// <summary>
    /// Encrypts the secrets that the programs keep in their files (workstation credentials, device and FTP
    /// passwords) with a symmetric cipher and a key of the program's own, and gives them back as Base64 text.
    /// Each <see cref="EncryptionType"/> has its own cipher and key, so a text decrypts only with the type that
    /// encrypted it.
    /// </summary>
    public static class SymmetricEncryption
    {
        public enum EncryptionType
        {
            /// <summary>AES-256: the workstation configuration file.</summary>
            AesManaged,

            /// <summary>DES: configuration files of version 2.0.</summary>
            Des,

            /// <summary>Rijndael: passwords of devices added by hand.</summary>
            RijndaelRm,

            /// <summary>Rijndael with the data-source key: passwords of data sources.</summary>
            DATA_SOURCE,

            /// <summary>AES-256 with the product key: the decoder's FTP password.</summary>
            ProductKey
        }

        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("Dranetia.Phoenix.Common.SymmetricEncryption");

        public static string Encrypt(this string plainText, EncryptionType type = EncryptionType.RijndaelRm)
        {
            if (plainText == null)
            {
                throw new ArgumentNullException(nameof(plainText));
            }
            using (SymmetricAlgorithm algorithm = Create(type))
            using (ICryptoTransform encryptor = algorithm.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>Decrypts a text that <see cref="Encrypt"/> made with the same type; a foreign text throws.</summary>
        public static string Decrypt(this string cipherText, EncryptionType type = EncryptionType.RijndaelRm)
        {
            if (cipherText == null)
            {
                throw new ArgumentNullException(nameof(cipherText));
            }
            using (SymmetricAlgorithm algorithm = Create(type))
            using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static SymmetricAlgorithm Create(EncryptionType type)
        {
            SymmetricAlgorithm algorithm;
            switch (type)
            {
                case EncryptionType.Des:
                    algorithm = DES.Create();
                    break;
                case EncryptionType.RijndaelRm:
                case EncryptionType.DATA_SOURCE:
                    algorithm = new RijndaelManaged { KeySize = 256, BlockSize = 128 };
                    break;
                default:
                    algorithm = new AesManaged { KeySize = 256 };
                    break;
            }
            algorithm.Mode = CipherMode.CBC;
            algorithm.Padding = PaddingMode.PKCS7;
            using (var derive = new Rfc2898DeriveBytes("Dranetia.Phoenix." + type, Salt, 1000))
            {
                algorithm.Key = derive.GetBytes(algorithm.KeySize / 8);
                algorithm.IV = derive.GetBytes(algorithm.BlockSize / 8);
            }
            return algorithm;
        }
    }
}
