/*
 * Reads and writes an animation setting through SystemParametersInfo using an ANIMATIONINFO
 * structure, in place of the plain bool that the base class passes.
 */
using System.Runtime.InteropServices;

using Dranetia.Phoenix.Common.Windows;
using Win32 = Dranetia.Phoenix.Common.Windows.Win32;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings
{
    public abstract class Win32AnimationPerformanceOption : Win32PerformanceOption
    {
        public override bool CurrentValue
        {
            get
            {
                // The structure is built with false before the read, and its cbSize is passed as
                // the size argument.
                var animationInfo = new ANIMATIONINFO(false);
                Win32.SystemParametersInfo(GetOption, animationInfo.cbSize, ref animationInfo, SPIF.None);
                Marshal.GetLastWin32Error();

                return animationInfo.DoAnimate;
            }
            set
            {
                var animationInfo = new ANIMATIONINFO(value);
                // UpdateINIFile with SendChange saves the new value to the user profile and
                // broadcasts the change.
                Win32.SystemParametersInfo(SetOption, animationInfo.cbSize, ref animationInfo,
                    SPIF.UpdateINIFile | SPIF.SendChange);
                Marshal.GetLastWin32Error();
            }
        }
    }
}
