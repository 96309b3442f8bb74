using System;
using System.Globalization;
using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Windows.Registry
{
    /// <summary>
    /// <see cref="IRegistryUtils"/> over the registry of this machine, in its native (64-bit on a 64-bit system) view.
    /// </summary>
    public class RegistryUtils : IRegistryUtils
    {
        public string GetValue(RegistryHive hive, string subKey, string valueName)
        {
            var value = ReadValue(hive, subKey, valueName);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public T GetValue<T>(RegistryHive hive, string subKey, string valueName)
        {
            var value = ReadValue(hive, subKey, valueName);
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public void SetValue<T>(RegistryHive hive, string subKey, string valueName, T value)
        {
            using (var root = OpenRoot(hive))
            using (var key = root.CreateSubKey(subKey))
            {
                key.SetValue(valueName, value, KindOf(value));
            }
        }

        public bool DeleteValue(RegistryHive hive, string subKey, string valueName)
        {
            using (var root = OpenRoot(hive))
            using (var key = root.OpenSubKey(subKey, true))
            {
                if (key?.GetValue(valueName) == null)
                {
                    return false;
                }
                key.DeleteValue(valueName);
                return true;
            }
        }

        private static object ReadValue(RegistryHive hive, string subKey, string valueName)
        {
            using (var root = OpenRoot(hive))
            using (var key = root.OpenSubKey(subKey))
            {
                return key?.GetValue(valueName);
            }
        }

        private static RegistryKey OpenRoot(RegistryHive hive)
        {
            return RegistryKey.OpenBaseKey(hive, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default);
        }

        private static RegistryValueKind KindOf(object value)
        {
            if (value is int || value is uint || value is bool || value is short || value is byte)
            {
                return RegistryValueKind.DWord;
            }
            if (value is long || value is ulong)
            {
                return RegistryValueKind.QWord;
            }
            if (value is byte[])
            {
                return RegistryValueKind.Binary;
            }
            if (value is string[])
            {
                return RegistryValueKind.MultiString;
            }
            return RegistryValueKind.String;
        }
    }
}
