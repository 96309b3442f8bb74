/*
 * Message pairing a plugin's start information with the cell it should load into; the constructor
 * stores both as given, nulls included.
 */
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    public class LoadPluginMessage
    {
        public IPluginStartInfo Plugin { get; set; }
        public CellViewModelBase Cell { get; set; }

        public LoadPluginMessage(IPluginStartInfo plugin, CellViewModelBase cell)
        {
            Plugin = plugin;
            Cell = cell;
        }
    }
}
