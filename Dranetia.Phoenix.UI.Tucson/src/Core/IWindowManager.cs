/*
 * Reports the z-order index of a given WPF window.
 */
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IWindowManager
    {
        int GetZIndex(Window window);
    }
}
