using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Windows.Registry;
using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Reads and writes TightVNC's server settings in HKLM\SOFTWARE\TightVNC\Server. The password is kept the way
    /// VNC servers keep it: up to 8 characters, zero-padded and DES-encrypted with VNC's fixed key.
    /// </summary>
    public class VncConfigurationManager : IVncConfigurationManager
    {
        public const string VNC_SERVICE_NAME = "TightVNC Server";
        public const RegistryHive VNC_HIVE = RegistryHive.LocalMachine;
        public const string VNC_SUB_KEY = @"SOFTWARE\TightVNC\Server";
        public const string PASSWORD_VALUE = "Password";
        public const string EXTRA_PORTS_VALUE = "ExtraPorts";
        public const string USE_MIRROR_DRIVER_VALUE = "UseMirrorDriver";

        // VNC's fixed DES key {23,82,107,6,35,78,88,7}, each byte bit-reversed as standard DES expects it.
        private static readonly byte[] VncKey = { 0xE8, 0x4A, 0xD6, 0x60, 0xC4, 0x72, 0x1A, 0xE0 };
        private static readonly TimeSpan RestartTimeout = TimeSpan.FromMinutes(1);

        private readonly RegistryUtils _registryUtils;
        private readonly IServiceManager _serviceManager;

        public VncConfigurationManager(RegistryUtils registryUtils, IServiceManager serviceManager)
        {
            _registryUtils = registryUtils;
            _serviceManager = serviceManager;
        }

        public bool CheckIsVncServiceRunning()
        {
            return _serviceManager.CheckIsRunning(VNC_SERVICE_NAME, TimeSpan.Zero);
        }

        public bool IsViewerPasswordSet()
        {
            var password = GetClientPassword();
            return password != null && password.Length > 0;
        }

        public byte[] SetClientPassword(string password)
        {
            var encrypted = EncryptPassword(password);
            _registryUtils.SetValue(VNC_HIVE, VNC_SUB_KEY, PASSWORD_VALUE, encrypted);
            return encrypted;
        }

        public byte[] GetClientPassword()
        {
            return _registryUtils.GetValue<byte[]>(VNC_HIVE, VNC_SUB_KEY, PASSWORD_VALUE) ?? new byte[0];
        }

        public string DecryptPassword(byte[] encryptedPassword)
        {
            if (encryptedPassword == null || encryptedPassword.Length == 0)
            {
                return string.Empty;
            }
            using (var decryptor = CreateDes().CreateDecryptor())
            {
                var plain = decryptor.TransformFinalBlock(encryptedPassword, 0, 8);
                return Encoding.ASCII.GetString(plain.TakeWhile(b => b != 0).ToArray());
            }
        }

        public static byte[] EncryptPassword(string password)
        {
            var plain = new byte[8];
            var bytes = Encoding.ASCII.GetBytes(password ?? string.Empty);
            Array.Copy(bytes, plain, Math.Min(bytes.Length, plain.Length));
            using (var encryptor = CreateDes().CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        public bool ReconcileExtraPortsConfiguration(string expectedExtraPortConfiguration)
        {
            var expected = expectedExtraPortConfiguration ?? string.Empty;
            var current = _registryUtils.GetValue(VNC_HIVE, VNC_SUB_KEY, EXTRA_PORTS_VALUE);
            if (string.Equals(current, expected, StringComparison.Ordinal))
            {
                return true;
            }

            Log.Info($"VNC extra ports change from '{current}' to '{expected}'.");
            _registryUtils.SetValue(VNC_HIVE, VNC_SUB_KEY, EXTRA_PORTS_VALUE, expected);
            // The server reads its ports only when it starts.
            return _serviceManager.Restart(VNC_SERVICE_NAME, RestartTimeout, TimeSpan.Zero);
        }

        public bool UseMirrorDriver
        {
            get { return _registryUtils.GetValue<int>(VNC_HIVE, VNC_SUB_KEY, USE_MIRROR_DRIVER_VALUE) != 0; }
            set { _registryUtils.SetValue(VNC_HIVE, VNC_SUB_KEY, USE_MIRROR_DRIVER_VALUE, value ? 1 : 0); }
        }

        private static DES CreateDes()
        {
            var des = DES.Create();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.None;
            des.Key = VncKey;
            return des;
        }
    }
}
