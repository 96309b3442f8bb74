namespace Common
{
    /// <summary>
    /// Values are const, so callers compile them in; changing one means rebuilding every assembly
    /// that uses it.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// Current version property to get version info.
        /// </summary>
        public const string CurrentVersion = "CurrentVersion";
        /// <summary>
        /// WiX Vx Toolbox constant
        /// </summary>
        public const string WixVxToolbox = "VxToolbox";
        /// <summary>
        /// Toolbox registry key
        /// </summary>
        public const string ToolboxRegistryKey = @"Software\Dranetia\VxToolbox";
    }
}
