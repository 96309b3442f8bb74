/*
 * Checks and clears compatibility-settings entries, held by the maintenance service, for two
 * bundled executables listed as not supporting DPI scaling. The option counts as optimal when the
 * dictionary the service returns holds none of those full paths as keys; that answer is computed
 * lazily once and cached. SetOptimalValue deletes each listed entry it finds, one service call per
 * entry, then replaces the cache so the next IsOptimal read queries the service again. Query and
 * mutation failures are logged instead of thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Communication.Services;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options
{
    public class DpiCompatibilityOption : IPerformanceOption
    {
        /// <summary>
        /// Full paths built from the running process's directory; membership tests in
        /// SetOptimalValue are case-sensitive, since the set uses the default string comparer.
        /// </summary>
        public static readonly HashSet<string> PATHS_THAT_DO_NOT_SUPPORT_DPI_SCALING =
            new HashSet<string>
            {
                PrependLocalDecoderPath("vx_decoder.exe"),
                PrependMainApplicationPath("UnderlayWindow.exe")
            };

        private readonly IServiceClientFactory<IMaintenanceService> _maintenanceServiceFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Not readonly because SetOptimalValue swaps in a fresh Lazy after its changes, forcing a
        /// new query.
        /// </summary>
        private Lazy<bool> _areOptimalValueSet;

        private static readonly Version WINDOWS_10_CREATORS_UPDATE = new Version(10, 0, 15063);

        public DpiCompatibilityOption(
            IServiceClientFactory<IMaintenanceService> maintenanceServiceFactory,
            OperatingSystem currentOs,
            ILogger logger)
        {
            _maintenanceServiceFactory = maintenanceServiceFactory;
            _logger = logger;

            var shouldUseDpiSetting = currentOs.Version >= WINDOWS_10_CREATORS_UPDATE;

            _areOptimalValueSet = new Lazy<bool>(AreOptimalValuesSet);
        }

        public bool IsOptimal => _areOptimalValueSet.Value;

        public void SetOptimalValue()
        {
            // Reading IsOptimal here may itself trigger the first service query.
            if (IsOptimal)
            {
                return;
            }

            // If this query fails, an empty dictionary comes back, the loop does nothing, and the
            // cache is still replaced.
            var settingsData = GetCompatibilitySettings();

            try
            {
                foreach (var pair in settingsData)
                {
                    if (PATHS_THAT_DO_NOT_SUPPORT_DPI_SCALING.Contains(pair.Key))
                    {
                        // A failed delete throws out of MutateOrThrow and stops the loop; earlier
                        // deletes stay applied and the cache is not replaced, so IsOptimal keeps
                        // its false result.
                        MutateOrThrow(s => s.DeleteCompatibilitySetting(pair.Key));
                    }
                }

                _areOptimalValueSet = new Lazy<bool>(AreOptimalValuesSet);
            }
            catch (Exception exception)
            {
                _logger.Exception("Could not modify settings. Is the communication service running?", exception);
            }
        }

        private void MutateOrThrow(Func<IMaintenanceService, bool> func)
        {
            // Turns a false result into an exception so the caller's catch handles both kinds of
            // failure alike.
            var success = _maintenanceServiceFactory.Run(func);

            if (!success)
            {
                throw new Exception("Settings mutation failed.");
            }
        }

        private IDictionary<string, string> GetCompatibilitySettings()
        {
            try
            {
                return _maintenanceServiceFactory.Run(service => service.GetCompatibilitySettings());
            }
            catch (Exception exception)
            {
                // Falling through returns an empty dictionary, which AreOptimalValuesSet reads as
                // optimal.
                _logger.Exception("Could not query settings. Is the communication service running?", exception);
            }

            return new Dictionary<string, string>();
        }

        private bool AreOptimalValuesSet()
        {
            var compatibilitySettings = GetCompatibilitySettings();
            foreach (var path in PATHS_THAT_DO_NOT_SUPPORT_DPI_SCALING)
            {
                string currentValue;
                // A key's presence alone, whatever its value, makes the option non-optimal.
                if (compatibilitySettings.TryGetValue(path, out currentValue))
                {
                    return false;
                }
            }

            return true;
        }

        private static string PrependLocalDecoderPath(string applicationName)
        {
            // Joins the process directory, LocalDecoder.LocalDecoderPath and the file name with
            // backslashes.
            return $"{GetCurrentProcessDirectory()}\\{LocalDecoder.LocalDecoderPath}\\{applicationName}";
        }

        private static string PrependMainApplicationPath(string applicationName)
        {
            return $"{GetCurrentProcessDirectory()}\\{applicationName}";
        }

        private static string GetCurrentProcessDirectory()
        {
            return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        }
    }
}
