using System;
using System.Configuration;
using System.Globalization;
using System.Windows;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Keeps a window's place and size in the string setting named by the key ("left,top,width,height,state"): puts the
    /// window back there once it is shown, and writes its place there when it closes.
    /// </summary>
    public class WindowSaveRestorePositionHelper
    {
        private readonly Window _window;
        private readonly string _settingKey;
        private readonly ApplicationSettingsBase _settings;

        public WindowSaveRestorePositionHelper(Window window, string settingKey, ApplicationSettingsBase settings)
        {
            _window = window;
            _settingKey = settingKey;
            _settings = settings;
            window.Closing += (s, e) => Save();
        }

        /// <summary>Restores the saved place, when there is one.</summary>
        public void OnWindowShown()
        {
            var parts = (_settings[_settingKey] as string)?.Split(',');
            if (parts == null || parts.Length != 5)
            {
                return;
            }

            _window.WindowStartupLocation = WindowStartupLocation.Manual;
            _window.Left = double.Parse(parts[0], CultureInfo.InvariantCulture);
            _window.Top = double.Parse(parts[1], CultureInfo.InvariantCulture);
            _window.Width = double.Parse(parts[2], CultureInfo.InvariantCulture);
            _window.Height = double.Parse(parts[3], CultureInfo.InvariantCulture);
            _window.WindowState = parts[4] == WindowState.Maximized.ToString() ? WindowState.Maximized : WindowState.Normal;
        }

        private void Save()
        {
            var bounds = _window.RestoreBounds;
            _settings[_settingKey] = string.Join(",", Convert.ToString(bounds.Left, CultureInfo.InvariantCulture),
                Convert.ToString(bounds.Top, CultureInfo.InvariantCulture), Convert.ToString(bounds.Width, CultureInfo.InvariantCulture),
                Convert.ToString(bounds.Height, CultureInfo.InvariantCulture), _window.WindowState.ToString());
            _settings.Save();
        }
    }
}
