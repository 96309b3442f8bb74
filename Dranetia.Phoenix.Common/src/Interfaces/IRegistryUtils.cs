using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>Reads and writes single registry values by hive, sub key and value name.</summary>
    public interface IRegistryUtils
    {
        /// <summary>The value, or default(T) when the key or the value is missing.</summary>
        T GetValue<T>(RegistryHive hive, string subKey, string valueName);

        /// <summary>The value as text, or an empty string when the key or the value is missing.</summary>
        string GetValue(RegistryHive hive, string subKey, string valueName);

        /// <summary>Writes the value, creating the key if needed.</summary>
        void SetValue<T>(RegistryHive hive, string subKey, string valueName, T value);
    }
}
