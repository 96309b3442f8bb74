/*
 * Supplies the standard, non-shared-display application lifecycle and adds no behaviour of its
 * own. All startup, shutdown and login handling comes from the base class. Unlike the
 * shared-display variant, it takes no workstation repository, login service or dispatcher.
 */
using System;
using Unity;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util.Shutdown;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public class StandardApplicationLifecycle : ApplicationLifecycle
    {
        /// <summary>
        /// Each argument is passed to the base constructor by name, and workspaceManager becomes
        /// workspaceManagerProvider. A dependency added to the base constructor must also be added
        /// and forwarded here.
        /// </summary>
        public StandardApplicationLifecycle(ILoginManager loginManager,
                                            ITucsonManager tucsonManager,
                                            IShutdownManager shutdownManager,
                                            ExportManager exportManager,
                                            WindowManagerStateInfo stateInfo,
                                            IWindowComponent windowComponent,
                                            IConfirmationDialogComponent shutdownConfirmationDialogComponent,
                                            Lazy<IWorkspaceManager> workspaceManager,
                                            IUnityContainer container,
                                            IServiceClientFactory<global::Communication.Services.IMaintenanceService> maintenanceService,
                                            Lazy<IGlobalWindowManager> globalWindowManagerProvider)
            : base(
            loginManager: loginManager,
            tucsonManager: tucsonManager,
            shutdownManager: shutdownManager,
            exportManager: exportManager,
            stateInfo: stateInfo,
            windowComponent: windowComponent,
            shutdownConfirmationDialogComponent: shutdownConfirmationDialogComponent,
            workspaceManagerProvider: workspaceManager,
            container: container,
            maintenanceService: maintenanceService,
            globalWindowManagerProvider: globalWindowManagerProvider)
        {
        }
    }
}
