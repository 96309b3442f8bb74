using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Interfaces;
using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Windows.Registry
{
    /// <summary>
    /// Registry access by hive, sub key and value name. Integers are written as DWORD, byte arrays as binary and
    /// everything else as text.
    /// </summary>
    public class RegistryUtils : IRegistryUtils
    {
        public T GetValue<T>(RegistryHive hive, string subKey, string valueName)
        {
            using (var key = OpenSubKey(hive, subKey, false))
            {
                var value = key?.GetValue(valueName);
                if (value == null)
                {
                    return default(T);
                }
                if (value is T typed)
                {
                    return typed;
                }
                return (T)Convert.ChangeType(value, typeof(T));
            }
        }

        public string GetValue(RegistryHive hive, string subKey, string valueName)
        {
            return GetValue<object>(hive, subKey, valueName)?.ToString() ?? string.Empty;
        }

        public void SetValue<T>(RegistryHive hive, string subKey, string valueName, T value)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (var key = baseKey.CreateSubKey(subKey))
            {
                if (value is int || value is byte[])
                {
                    key.SetValue(valueName, value);
                }
                else if (value is bool flag)
                {
                    key.SetValue(valueName, flag ? 1 : 0, RegistryValueKind.DWord);
                }
                else
                {
                    key.SetValue(valueName, Convert.ToString(value), RegistryValueKind.String);
                }
            }
        }

        /// <summary>Every value of the key by name; empty when the key is missing.</summary>
        public IDictionary<string, object> GetValues(RegistryHive hive, string subKey)
        {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            using (var key = OpenSubKey(hive, subKey, false))
            {
                if (key != null)
                {
                    foreach (var name in key.GetValueNames())
                    {
                        values[name] = key.GetValue(name);
                    }
                }
            }
            return values;
        }

        /// <summary>Removes the value; a missing key or value is not an error.</summary>
        public void DeleteValue(RegistryHive hive, string subKey, string valueName)
        {
            using (var key = OpenSubKey(hive, subKey, true))
            {
                key?.DeleteValue(valueName, false);
            }
        }

        private static RegistryKey OpenSubKey(RegistryHive hive, string subKey, bool writable)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            {
                return baseKey.OpenSubKey(subKey, writable);
            }
        }
    }
}
