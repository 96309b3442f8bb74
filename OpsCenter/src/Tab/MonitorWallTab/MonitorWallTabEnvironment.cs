/*
 * Tab environment for the monitor wall tab, which adds the monitor wall manager and the remote and
 * local monitor services to the services shared by every tab. The constructor passes the shared
 * services to the base class and stores the three extra ones in read-only properties, so the tab's
 * view models can reach monitor registration, layout changes and both monitor services through one
 * object.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    public class MonitorWallTabEnvironment : TabEnvironment
    {
        public MonitorWallTabEnvironment(IShutdownManager shutdownManager, IMessenger messenger, IGlobalWindowManager globalWindowManager,
            ILoginManager loginManager, IMonitorWallManager monitorWallManager, ITabLayoutManager tabLayoutManager, IRemoteMonitorService remoteMonitorService, 
            ILocalMonitorService localMonitorService, IWorkspaceManager workspaceManager)
            : base(shutdownManager, messenger, globalWindowManager, loginManager, tabLayoutManager, workspaceManager)
        {
            // These three are set only here, so they do not change for the lifetime of the
            // environment.
            MonitorWallManager = monitorWallManager;
            RemoteMonitorService = remoteMonitorService;
            LocalMonitorService = localMonitorService;
        }

        public IMonitorWallManager MonitorWallManager { get; }
        public IRemoteMonitorService RemoteMonitorService { get; }
        public ILocalMonitorService LocalMonitorService { get; }
    }
}
