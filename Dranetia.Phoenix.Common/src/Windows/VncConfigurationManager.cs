using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Windows.Registry;
using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// <see cref="IVncConfigurationManager"/> over TightVNC's settings in HKLM\SOFTWARE\TightVNC\Server and its Windows
    /// service. The password is stored as TightVNC stores it: 8 bytes, DES-encrypted with the fixed VNC key.
    /// </summary>
    public class VncConfigurationManager : IVncConfigurationManager
    {
        private const string ServiceName = "TightVNC Server";
        private const RegistryHive Hive = RegistryHive.LocalMachine;
        private const string ServerKey = @"SOFTWARE\TightVNC\Server";
        private const string PasswordValue = "Password";
        private const string ExtraPortsValue = "ExtraPorts";
        private const string UseMirrorDriverValue = "UseMirrorDriver";
        private const int PasswordLength = 8;

        // The fixed key of the VNC password format, bit-reversed per byte as the format's DES expects.
        private static readonly byte[] VncKey = new byte[] { 23, 82, 107, 6, 35, 78, 88, 7 }.Select(ReverseBits).ToArray();

        private readonly IRegistryUtils _registryUtils;
        private readonly IServiceManager _serviceManager;

        public VncConfigurationManager(IRegistryUtils registryUtils, IServiceManager serviceManager)
        {
            _registryUtils = registryUtils;
            _serviceManager = serviceManager;
        }

        public bool CheckIsVncServiceRunning()
        {
            return _serviceManager.CheckIsRunning(ServiceName, TimeSpan.MinValue);
        }

        public bool IsViewerPasswordSet()
        {
            var password = GetClientPassword();
            return password != null && password.Length > 0;
        }

        public byte[] SetClientPassword(string password)
        {
            var encrypted = EncryptPassword(password);
            _registryUtils.SetValue(Hive, ServerKey, PasswordValue, encrypted);
            return encrypted;
        }

        public byte[] GetClientPassword()
        {
            return _registryUtils.GetValue<byte[]>(Hive, ServerKey, PasswordValue);
        }

        public string DecryptPassword(byte[] encryptedPassword)
        {
            if (encryptedPassword == null || encryptedPassword.Length < PasswordLength)
            {
                return string.Empty;
            }
            using (var des = CreateDes())
            using (var decryptor = des.CreateDecryptor())
            {
                var plain = decryptor.TransformFinalBlock(encryptedPassword, 0, PasswordLength);
                return Encoding.ASCII.GetString(plain).TrimEnd('\0');
            }
        }

        public bool ReconcileExtraPortsConfiguration(string expectedExtraPortsConfiguration)
        {
            var expected = expectedExtraPortsConfiguration ?? string.Empty;
            var current = _registryUtils.GetValue(Hive, ServerKey, ExtraPortsValue) ?? string.Empty;
            if (current == expected)
            {
                return true;
            }
            _registryUtils.SetValue(Hive, ServerKey, ExtraPortsValue, expected);
            // The server reads its ports when it starts.
            return _serviceManager.Restart(ServiceName, TimeSpan.FromMinutes(1), TimeSpan.MinValue);
        }

        public bool UseMirrorDriver
        {
            get { return _registryUtils.GetValue<int>(Hive, ServerKey, UseMirrorDriverValue) != 0; }
            set { _registryUtils.SetValue(Hive, ServerKey, UseMirrorDriverValue, value ? 1 : 0); }
        }

        private static byte[] EncryptPassword(string password)
        {
            var plain = new byte[PasswordLength];
            var bytes = Encoding.ASCII.GetBytes(password ?? string.Empty);
            Array.Copy(bytes, plain, Math.Min(bytes.Length, PasswordLength));
            using (var des = CreateDes())
            using (var encryptor = des.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(plain, 0, PasswordLength);
            }
        }

        private static DES CreateDes()
        {
            var des = DES.Create();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.None;
            des.Key = VncKey;
            des.IV = new byte[PasswordLength];
            return des;
        }

        private static byte ReverseBits(byte value)
        {
            byte result = 0;
            for (var bit = 0; bit < 8; bit++)
            {
                result = (byte)((result << 1) | ((value >> bit) & 1));
            }
            return result;
        }
    }
}
