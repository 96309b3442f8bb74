/*
 * Runs the application's startup and exit. Startup shows a splash screen, adjusts the DPI option,
 * starts the Tucson manager and builds the prime view. It then starts input devices and global
 * keys, may open workstation configuration, and finally closes the splash. PromptToExitApplication
 * asks for confirmation; on Exit it cancels downloads, saves the workspace now or leaves the save
 * to the shutdown manager, then requests exit. ShutdownApplication sets the shared AppExiting flag
 * and tears services down, and Startup reads that flag to skip itself.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Unity;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Startup;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.InputDevices;
using Communication.Services;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PluginHost.Host;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    public abstract class ApplicationLifecycle : IApplicationLifecycle
    {
        /// <summary>
        /// Fields are protected so subclasses overriding the virtual steps reach the same services.
        /// The workspace and global window managers are Lazy and are created only on first use of
        /// Value.
        /// </summary>
        protected readonly ILoginManager _loginManager;
        protected readonly ITucsonManager _tucsonManager;
        protected readonly IShutdownManager _shutdownManager;
        protected readonly ExportManager _exportManager;
        protected readonly WindowManagerStateInfo _stateInfo;
        protected readonly IWindowComponent _windowComponent;
        protected readonly IConfirmationDialogComponent _shutdownConfirmationDialogComponent;
        protected readonly Lazy<IWorkspaceManager> _workspaceManagerProvider;
        protected readonly IUnityContainer _container;
        private readonly DpiCompatibilityOption _dpiCompatibilityOption;
        private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;

        public ApplicationLifecycle(ILoginManager loginManager,
            ITucsonManager tucsonManager,
            IShutdownManager shutdownManager,
            ExportManager exportManager,
            WindowManagerStateInfo stateInfo,
            IWindowComponent windowComponent,
            IConfirmationDialogComponent shutdownConfirmationDialogComponent,
            Lazy<IWorkspaceManager> workspaceManagerProvider,
            IUnityContainer container,
            IServiceClientFactory<IMaintenanceService> maintenanceService,
            Lazy<IGlobalWindowManager> globalWindowManagerProvider)
        {
            _loginManager = loginManager;
            _tucsonManager = tucsonManager;
            _shutdownManager = shutdownManager;
            _exportManager = exportManager;
            _stateInfo = stateInfo;
            _windowComponent = windowComponent;
            _shutdownConfirmationDialogComponent = shutdownConfirmationDialogComponent;
            _workspaceManagerProvider = workspaceManagerProvider;
            _container = container;
            _globalWindowManagerProvider = globalWindowManagerProvider;

            // The DPI option is built here from the maintenance service client factory, the
            // running OS version and a new logger, and only Startup reads it.
            _dpiCompatibilityOption = new DpiCompatibilityOption(maintenanceService, Environment.OSVersion, new Logger());
        }

        /// <summary>
        /// Returns (true, empty) unless an export download manager exists and at least one of its
        /// listed downloads has started. In that case it returns false with the download warning
        /// text.
        /// </summary>
        public virtual Tuple<bool, string> IsReadyToLogOffOrExitApplication()
        {
            var resultTuple = new Tuple<bool, string>(true, string.Empty);

            if (_exportManager.ExportDownloadManager != null)
            {
                if (_exportManager.ExportDownloadManager.DownloadExportList.Count(t => t.DownloadStarted) > 0)
                {
                    resultTuple = new Tuple<bool, string>(false, PhoenixStrings.DownloadingExportWarning);
                }
            }

            return resultTuple;
        }

        public virtual void CancelAllDownloadingExports()
        {
            _exportManager.ExportDownloadManager?.CancelAllDownloadingExports();
        }

        public virtual void ShutdownApplication()
        {
            // AppExiting is set first, so a Startup that runs after this point returns at once.
            _stateInfo.AppExiting = true;
            CancelAllDownloadingExports();

            _container.Resolve<IKeyboardShortcutManager>().Dispose();
            _container.Resolve<IInputDeviceManagerHost>().ShutdownAllInputDevices();
            _container.Resolve<ITaskLoop<RasterizeTask>>().Dispose();
            _container.Resolve<IPluginFactory>().Dispose();
            _container.Resolve<IDrareDorManager>().Dispose();
            _shutdownManager.Dispose();

            // Login, Tucson and the WPF application are handled only after the resolved services
            // and the shutdown manager have been disposed. Application.Current.Shutdown comes
            // last.
            _loginManager.ApplicationShuttingDown();
            _tucsonManager.Stop();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Shows a modal shutdown confirmation built on the exit prompt, with Cancel and Exit
        /// buttons. The Exit button runs the async command below.
        /// </summary>
        public virtual void PromptToExitApplication(Window ownerWindow = null)
        {
            string message = PhoenixStrings.ExitAppPromptLabel;
            Tuple<bool, string> resultTuple = IsReadyToLogOffOrExitApplication();

            if (resultTuple.Item1 == false)
            {
                // Example: with one download started, the dialog text becomes the download
                // warning, a blank line, then the exit prompt.
                message = resultTuple.Item2 + Environment.NewLine + Environment.NewLine + message;
            }

            var viewModel = new ShutdownConfirmationDialogViewModel(
                PhoenixStrings.ExitVideoExpertTitle,
                message,
                new DialogButtonCancel(PhoenixStrings.CancelButton),
                new DialogButtonDefault(PhoenixStrings.ExitButton, new RelayCommand(async () =>
                {
                    bool requestSaveWorkspace = false;

                    CancelAllDownloadingExports();

                    // The workspace is saved now only when the shutdown manager has zero pending
                    // tasks. Otherwise the save is passed on as a flag to RequestExitApplication.
                    if (_shutdownManager.PendingTasksCount == 0)
                    {
                        await _workspaceManagerProvider.Value.SaveCurrentWorkspaceAsync();
                    }
                    else
                    {
                        requestSaveWorkspace = true;
                    }

                    _shutdownManager.RequestExitApplication(requestSaveWorkspace);
                })));

            _shutdownConfirmationDialogComponent.ShowShutdownConfirmationDialog(viewModel, null, ownerWindow);

            // Any dialog result other than true, including null, sets the prime window's
            // AllowClose back to false.
            if (viewModel.DialogResult != true)
            {
                ResetPrimeWindowAllowClose();
            }
        }

        /// <summary>
        /// Clears AllowClose on the first open PrimeWindow. A null or empty window list does
        /// nothing.
        /// </summary>
        protected virtual void ResetPrimeWindowAllowClose()
        {
            var windows = _windowComponent.GetOpenedWindows<PrimeWindow>();

            if (windows != null)
            {
                var primeWindow = windows.FirstOrDefault();

                if (primeWindow != null)
                {
                    primeWindow.AllowClose = false;
                }
            }
        }

        /// <summary>
        /// Returns at once if exit has begun. The splash is shown before Tucson starts because its
        /// view model is passed to Start. It closes only after the prime view, input devices,
        /// global keys and first-run configuration are done.
        /// </summary>
        public virtual async Task Startup()
        {
            if (_stateInfo.AppExiting)
            {
                return;
            }

            var splashScreenViewModel = _container.Resolve<SplashScreenViewModel>();
            var splashScreen = new Startup.SplashScreen(splashScreenViewModel);
            splashScreen.Show();

            // The DPI setting is changed only when it is not already optimal.
            if (!_dpiCompatibilityOption.IsOptimal)
            {
                _dpiCompatibilityOption.SetOptimalValue();
            }

            await _tucsonManager.Start(splashScreenViewModel);

            // The detector is built on the splash screen's dispatcher, after Tucson has started.
            var spaceMouse = new SpacemouseProcessDetector(new ApplicationDispatcher(splashScreen.Dispatcher));
            spaceMouse.WarnIfSpaceMouseSoftwareIsRunning();

            // Wait for prime to load before closing the splash screen             
            _stateInfo.PrimeView = new PrimeView();         
            _stateInfo.PrimeView.Startup();

            // The input devices and global hot keys start once, here; ShutdownApplication shuts them down.
            _container.Resolve<IInputDeviceManagerHost>().Initialize();
            _container.Resolve<IKeyboardShortcutManager>().RegisterGlobalKeys();

            // Runs while the splash is still open, so a first-run configuration window opens
            // before the splash closes.
            DoInitialConfiguration();

            splashScreen.Close();
        }

        private void DoInitialConfiguration()
        {
            // The configuration window opens, flagged as initial configuration, when either the
            // admin username or the admin password has no value. The Lazy global window manager is
            // created only on this path.
            if (!_loginManager.ConfigurationModel.AdminUsername.HasValue() || !_loginManager.ConfigurationModel.AdminPassword.HasValue())
            {
                var configWorkstationViewModel = _container.Resolve<ConfigureWorkstationWindowViewModel>();
                configWorkstationViewModel.IsInitialConfiguration = true;
                _globalWindowManagerProvider.Value.ShowConfigureWorkstationWindow(configWorkstationViewModel);
            }
        }
    }
}
