/*
 * Sets where a plugin docks inside its cell and how large it may be, as minimum and maximum bounds
 * plus percentage sizes, with a flag to ignore the dock location.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Docking configuration for a PluginCell
    /// </summary>
    public interface ICanDockAPlugin
    {
        Dock DockLocation { get; set; }
        double PluginMinWidth { get; set; }
        double PluginMinHeight { get; set; }
        double PluginMaxWidth { get; set; }
        double PluginMaxHeight { get; set; }
        double PluginPercentageWidth { get; set; }
        double PluginPercentageHeight { get; set; }
        bool IgnoreDockLocation { get; set; }
    }
}
