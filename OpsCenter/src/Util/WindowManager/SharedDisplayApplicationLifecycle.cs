/*
 * Adapts the base application lifecycle for a shared-display workstation. Startup hands its work
 * to the injected dispatcher. That work first clears the user-initiated-shutdown flag in the
 * workstation config, then awaits the base startup. It then resets the login service's
 * user-initiated-logoff state and starts an automatic login attempt. Updating the flag loads the
 * workstation config, refreshes its assembly path, sets the flag and saves. Any exception in that
 * update is logged and not rethrown, so Startup carries on when the config cannot be loaded or
 * saved.
 */
using System;
using System.Threading.Tasks;
using Unity;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util.Shutdown;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public class SharedDisplayApplicationLifecycle : ApplicationLifecycle, ISharedDisplayApplicationLifecycle
    {
        private readonly IWorkstationDataRepository _workstationDataRepo;
        /// <summary>
        /// Lazy, so the login service is only resolved when Startup first reads Value, after base
        /// startup has finished.
        /// </summary>
        private readonly Lazy<ISharedDisplayLoginService> _sharedDisplayLoginService;
        private readonly IDispatcher _dispatcher;

        public SharedDisplayApplicationLifecycle(ILoginManager loginManager,
                                                 ITucsonManager tucsonManager,
                                                 IShutdownManager shutdownManager,
                                                 ExportManager exportManager,
                                                 WindowManagerStateInfo stateInfo,
                                                 IWindowComponent windowComponent,
                                                 IConfirmationDialogComponent shutdownConfirmationDialogComponent,
                                                 Lazy<IWorkspaceManager> workspaceManager,
                                                 IUnityContainer container,
                                                 IWorkstationDataRepository workstationDataRepo,
                                                 Lazy<ISharedDisplayLoginService> sharedDisplayLoginService,
                                                 IDispatcher dispatcher,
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
            _workstationDataRepo = workstationDataRepo;
            _sharedDisplayLoginService = sharedDisplayLoginService;
            _dispatcher = dispatcher;
        }

        public override Task Startup()
        {
            // The task returned to callers is whatever the dispatcher returns for this async
            // delegate.
            return _dispatcher.Dispatch(async () =>
            {
                // The flag is cleared on every launch, before the base startup runs; a later call
                // passing true can set it again.
                UpdateUserInitiatedShutdown(false);

                await base.Startup();

                _sharedDisplayLoginService.Value.ResetDidUserInitiateLogoff();

                // The login attempt is not awaited, so the dispatched delegate completes without
                // waiting for the login to finish.
                _sharedDisplayLoginService.Value.AttemptLogin().RunAsync();
            });
        }

        /// <summary>
        /// Exceptions raised while loading, updating or saving the config are caught and logged, so
        /// callers do not receive them.
        /// </summary>
        public void UpdateUserInitiatedShutdown(bool didUserInitiateShutdown)
        {
            try
            {
                var config = _workstationDataRepo.Load();
                config.UpdateAssemblyPath();
                config.DidUserInitiateShutdown = didUserInitiateShutdown;
                _workstationDataRepo.Save();
            }
            catch (Exception ex)
            {
                Log.Error("There was an error updating the config file.", ex);
            }
        }
    }
}
