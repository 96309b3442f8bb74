/*
 * Reads and writes a boolean system setting through SystemParametersInfo. Derived classes supply
 * the action codes used to get and set it.
 */
using System.Runtime.InteropServices;

using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings
{
    public abstract class Win32PerformanceOption : PerformanceOption<bool>
    {
        protected abstract SPI GetOption { get; }

        protected abstract SPI SetOption { get; }

        public override bool CurrentValue
        {
            get
            {
                bool value = false;

                // The read fills value by reference with no flags. If the call fails to set value,
                // it stays false.
                Phoenix.Common.Windows.Win32.SystemParametersInfo(GetOption, 0, ref value, SPIF.None);
                Marshal.GetLastWin32Error();

                return value;
            }
            set
            {
                // The write passes the value directly with size 0. UpdateINIFile and SendChange
                // save it to the user profile and broadcast the change.
                Phoenix.Common.Windows.Win32.SystemParametersInfo(SetOption, 0, value, SPIF.UpdateINIFile | SPIF.SendChange);
                Marshal.GetLastWin32Error();
            }
        }
    }
}
