/*
 * Holds six shared services (shutdown, messaging, window, login, layout and workspace managers) in
 * one object so they can be passed around together. Each is assigned once in the constructor and
 * exposed through a get-only property.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;

namespace Dranetia.Phoenix.UI.Tab.ViewModel
{
    public class TabEnvironment
    {
        /// <summary>
        /// Arguments are stored without null checks, so a null service only shows up when its
        /// property is used.
        /// </summary>
        public TabEnvironment(
            IShutdownManager shutdownManager,
            IMessenger messenger,
            IGlobalWindowManager globalWindowManager,
            ILoginManager loginManager,
            ITabLayoutManager tabLayoutManager,
            IWorkspaceManager workspaceManager)
        {
            ShutdownManager = shutdownManager;
            Messenger = messenger;
            GlobalWindowManager = globalWindowManager;
            LoginManager = loginManager;
            LayoutManager = tabLayoutManager;
            WorkspaceManager = workspaceManager;
        }

        public IShutdownManager ShutdownManager { get; }
        public IMessenger Messenger { get; }
        public IGlobalWindowManager GlobalWindowManager { get; }
        public ILoginManager LoginManager { get; }
        public ITabLayoutManager LayoutManager { get; }
        public IWorkspaceManager WorkspaceManager { get; }
    }
}
