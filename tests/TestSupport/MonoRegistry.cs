using System;
using Microsoft.Win32;

namespace TestSupport
{
    /// <summary>
    /// The tests that use the registry run under Mono with MONO_REGISTRY_PATH pointing at a folder made for the
    /// run (the README's test command sets it), so that HKEY_LOCAL_MACHINE is a file tree of the test's own.
    /// </summary>
    public static class MonoRegistry
    {
        public const string CurrentVersion = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        public const string ProductOptions = @"SYSTEM\CurrentControlSet\Control\ProductOptions";

        public static void RequireTestRegistry()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")))
            {
                throw new InvalidOperationException("Run the registry tests with MONO_REGISTRY_PATH set to a test folder.");
            }
        }

        /// <summary>Sets the values GetWindowsVersion reads; a null value is removed.</summary>
        public static void SetWindowsVersion(string productType, string currentVersion, int? major, int? minor)
        {
            RequireTestRegistry();
            Set(ProductOptions, "ProductType", productType);
            Set(CurrentVersion, "CurrentVersion", currentVersion);
            Set(CurrentVersion, "CurrentMajorVersionNumber", major);
            Set(CurrentVersion, "CurrentMinorVersionNumber", minor);
        }

        private static void Set(string keyPath, string name, object value)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                if (value == null)
                {
                    key.DeleteValue(name, false);
                }
                else
                {
                    key.SetValue(name, value);
                }
            }
        }
    }
}
