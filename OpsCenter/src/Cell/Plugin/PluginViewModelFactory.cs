using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.CellPlugin;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <inheritdoc />
    public class PluginViewModelFactory : IPluginViewModelFactory
    {
        private readonly IPluginFactory _pluginFactory;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ISecurityManager _securityManager;
        private readonly IDispatcher _dispatcher;

        public PluginViewModelFactory(IPluginFactory pluginFactory, ISchedulerFactory schedulerFactory, IWorkspaceManager workspaceManager,
            ISecurityManager securityManager, IDispatcher dispatcher)
        {
            _pluginFactory = pluginFactory;
            _schedulerFactory = schedulerFactory;
            _workspaceManager = workspaceManager;
            _securityManager = securityManager;
            _dispatcher = dispatcher;
        }

        public IPluginViewModel Get(VideoCellViewModelBase videoCell)
        {
            return new PluginViewModel(videoCell, _pluginFactory, _schedulerFactory, _workspaceManager, _securityManager, _dispatcher);
        }
    }
}
