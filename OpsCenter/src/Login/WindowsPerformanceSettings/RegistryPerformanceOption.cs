using Microsoft.Win32;

using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings
{
    /// <summary>
    /// A class that provides the ability to work with the system registry
    /// in a convenient manner with the same API as integer values.
    /// </summary>
    public abstract class RegistryPerformanceOption : PerformanceOption<int>
    {
        protected const string REGKEY_CONTROLPANEL_EXPLORER_ADVANCED = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced";
        protected const string REGKEY_VISUALEFFECTS = @"Software\Microsoft\Windows\CurrentVersion\Explorer\VisualEffects";
        /// <summary>
        /// Every option reads and writes the current user's hive, so changes affect only this user.
        /// </summary>
        private const RegistryHive _hive = RegistryHive.CurrentUser;
        private readonly IRegistryUtils _registryUtils;

        protected abstract string SubKey { get; }

        protected abstract string ValueName { get; }

        public override int CurrentValue
        {
            // The result when the value is missing depends on IRegistryUtils.GetValue.
            get => _registryUtils.GetValue<int>(_hive, SubKey, ValueName);
            set => _registryUtils.SetValue(_hive, SubKey, ValueName, value);
        }

        public RegistryPerformanceOption(IRegistryUtils registryUtils)
        {
            _registryUtils = registryUtils;
        }
    }
}
