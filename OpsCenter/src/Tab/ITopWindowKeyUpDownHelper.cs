/*
 * Internal contract for registering and unregistering WPF windows, imported here under the
 * wpfWindows alias.
 */
using wpfWindows = System.Windows;

namespace Dranetia.Phoenix.UI.Tab
{
    internal interface ITopWindowKeyUpDownHelper
    {
        void RegisterWindow(wpfWindows.Window window);

        void UnregisterWindow(wpfWindows.Window window);
    }
}
