using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Windows.Registry
{
    /// <summary>
    /// Reads and writes single values of the Windows registry.
    /// </summary>
    public interface IRegistryUtils
    {
        /// <summary>
        /// The value as text, or null when the key or the value does not exist.
        /// </summary>
        string GetValue(RegistryHive hive, string subKey, string valueName);

        /// <summary>
        /// The value converted to <typeparamref name="T"/>, or default(T) when the key or the value does not exist.
        /// </summary>
        T GetValue<T>(RegistryHive hive, string subKey, string valueName);

        /// <summary>
        /// Writes the value, creating the key when needed.
        /// </summary>
        void SetValue<T>(RegistryHive hive, string subKey, string valueName, T value);

        /// <summary>
        /// Removes the value; true when it existed.
        /// </summary>
        bool DeleteValue(RegistryHive hive, string subKey, string valueName);
    }
}
