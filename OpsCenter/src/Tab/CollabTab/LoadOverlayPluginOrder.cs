using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// An overlay plug-in that a collaborative tab's cell shows, loaded into the local tab's cell at the same place
    /// with the plug-in's saved state.
    /// </summary>
    public class LoadOverlayPluginOrder : TabControlOrder
    {
        private readonly int _cellIndex;
        private readonly IPluginStartInfo _startInfo;
        private readonly string _pluginState;

        public LoadOverlayPluginOrder(int cellIndex, IPluginStartInfo startInfo, string pluginState)
        {
            _cellIndex = cellIndex;
            _startInfo = startInfo;
            _pluginState = pluginState;
        }

        public override Task Execute(TabViewModel tabViewModel)
        {
            var cell = GetViewModelByIndex<CellViewModelBase>(_cellIndex, tabViewModel);
            if (cell?.CellInfo != null)
            {
                cell.CellInfo.PluginState = _pluginState;
            }

            tabViewModel.LoadPlugin(cell, _startInfo);
            return Task.CompletedTask;
        }
    }
}
