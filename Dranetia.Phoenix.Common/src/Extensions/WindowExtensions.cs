using System;
using System.Configuration;
using System.Globalization;
using System.Windows;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// Keeps a window's place and size in an application setting between runs.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Restores the window from the string setting <paramref name="settingKey"/> ("left,top,width,height,state")
        /// when it opens, and writes its place back there when it closes.
        /// </summary>
        public static void EnabledSaveRestorePositionHelper(this Window window, string settingKey, ApplicationSettingsBase settings)
        {
            window.SourceInitialized += (s, e) =>
            {
                var parts = (settings[settingKey] as string)?.Split(',');
                if (parts == null || parts.Length != 5)
                {
                    return;
                }

                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = double.Parse(parts[0], CultureInfo.InvariantCulture);
                window.Top = double.Parse(parts[1], CultureInfo.InvariantCulture);
                window.Width = double.Parse(parts[2], CultureInfo.InvariantCulture);
                window.Height = double.Parse(parts[3], CultureInfo.InvariantCulture);
                window.WindowState = parts[4] == WindowState.Maximized.ToString() ? WindowState.Maximized : WindowState.Normal;
            };
            window.Closing += (s, e) =>
            {
                var bounds = window.RestoreBounds;
                settings[settingKey] = string.Join(",", Convert.ToString(bounds.Left, CultureInfo.InvariantCulture),
                    Convert.ToString(bounds.Top, CultureInfo.InvariantCulture), Convert.ToString(bounds.Width, CultureInfo.InvariantCulture),
                    Convert.ToString(bounds.Height, CultureInfo.InvariantCulture), window.WindowState.ToString());
                settings.Save();
            };
        }
    }
}
