using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Logging;
using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Windows.Registry
{
    /// <summary>
    /// The Windows compatibility settings of programs for all users: under HKLM's AppCompatFlags\Layers each value
    /// name is a program's full path and its data the settings (e.g. "~ HIGHDPIAWARE").
    /// </summary>
    public class CompatibilityRegistrySettingsManager
    {
        public const RegistryHive LAYERS_HIVE = RegistryHive.LocalMachine;
        public const string LAYERS_SUB_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";

        private readonly RegistryUtils _registryUtils;
        private readonly Logger _logger;

        public CompatibilityRegistrySettingsManager(RegistryUtils registryUtils, Logger logger)
        {
            _registryUtils = registryUtils;
            _logger = logger;
        }

        /// <summary>Program path to settings; empty when nothing is set or the key can't be read.</summary>
        public IDictionary<string, string> GetCompatibilitySettings()
        {
            try
            {
                using (var root = RegistryKey.OpenBaseKey(LAYERS_HIVE, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default))
                using (var key = root.OpenSubKey(LAYERS_SUB_KEY))
                {
                    return (key?.GetValueNames() ?? new string[0])
                        .ToDictionary(name => name, name => Convert.ToString(key.GetValue(name)), StringComparer.OrdinalIgnoreCase);
                }
            }
            catch (Exception e)
            {
                _logger.Error("Could not read the compatibility settings.", e);
                return new Dictionary<string, string>();
            }
        }

        public bool SetCompatibilitySetting(string path, string setting)
        {
            try
            {
                _registryUtils.SetValue(LAYERS_HIVE, LAYERS_SUB_KEY, path, setting);
                _logger.Info($"Compatibility setting of {path} set to '{setting}'.");
                return true;
            }
            catch (Exception e)
            {
                _logger.Error($"Could not set the compatibility setting of {path}.", e);
                return false;
            }
        }

        public bool DeleteCompatibilitySetting(string path)
        {
            try
            {
                bool deleted = _registryUtils.DeleteValue(LAYERS_HIVE, LAYERS_SUB_KEY, path);
                _logger.Info(deleted ? $"Compatibility setting of {path} deleted." : $"No compatibility setting of {path} to delete.");
                return deleted;
            }
            catch (Exception e)
            {
                _logger.Error($"Could not delete the compatibility setting of {path}.", e);
                return false;
            }
        }
    }
}
