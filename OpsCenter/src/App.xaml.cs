/*
 * Starts and stops the WPF application. At startup it first hooks the process-wide exception
 * handlers, sets the culture and UI helpers, and takes a global named mutex so only one copy runs;
 * a second copy shows a dialog and shuts down. The first copy loads its resource dictionaries,
 * migrates and loads the configuration, and builds a Unity bootstrapper whose modules depend on
 * the workstation mode. It then configures the service locator, sets desktop composition from the
 * monitor configuration, and hands control to the window manager. The _firstInstance flag gates
 * the teardown in OnExit, which restores composition, stops the orchestrator and releases the
 * mutex.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Threading;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Themes;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.MainWindow;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options;
using Dranetia.Phoenix.UI.Modules;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Named mutex shared by every copy of the program on the machine; only the copy whose
        /// WaitOne succeeded owns it and releases it in OnExit.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// True only when EnsureSingleInstance acquired the mutex; it decides whether startup
        /// continues and whether OnExit restores composition, stops the orchestrator and releases
        /// the mutex.
        /// </summary>
        private bool _firstInstance;
        /// <summary>
        /// Writing CurrentValue on this option switches desktop composition; ToggleDwm is the only
        /// writer here.
        /// </summary>
        private readonly DesktopCompositionOption _desktopCompositionOption = new DesktopCompositionOption();
        private SpacemouseProcessDetector _spacemouseProcessDetector;

        /// <summary>
        /// Because this is async void, an exception thrown after the await has no caller to reach
        /// and is raised on the dispatcher instead.
        /// </summary>
        [STAThread]
        [LoaderOptimization(LoaderOptimization.MultiDomainHost)]
        protected override async void OnStartup(StartupEventArgs e)
        {
            // Detached again in OnExit (DetachEventHandlers).
            AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;

            // The culture is set before any PhoenixStrings lookup, including the already-running
            // dialog that EnsureSingleInstance may show.
            PhoenixStrings.Culture = new CultureSelector().SetCulture();

            SerenityApplicationSettings.Initialize(true, true);
            // Runs on the UI thread before any window exists, so the dispatcher helpers capture
            // this application's dispatcher.
            InitializeUiComponents();

            // The global dictionaries are imported before the single-instance check, so they are
            // already loaded if that check shows its dialog.
            ThemeHelper.ImportGlobalResourceDictionaries(Current.Resources);
            // EnsureSingleInstance calls Shutdown when another copy holds the mutex; Shutdown only
            // takes effect once the dispatcher processes it, so startup stops here in that case.
            EnsureSingleInstance();
            if (!_firstInstance)
            {
                return;
            }
            // Only the first copy reaches base.OnStartup and the merged dictionaries below; a
            // second copy returns above with Shutdown already requested.
            base.OnStartup(e);
            ThemeHelper.AddMergedDictionaries(Current.Resources, UriKind.RelativeOrAbsolute,
                "Resources/Converters.xaml",
                "Resources/Constants.xaml",
                "Resources/Colors.xaml",
                "Resources/GlobalStyles.xaml",
                "Resources/Styles.xaml",
                "Resources/CellStyles.xaml",
                "Resources/ButtonStyles.xaml",
                "Resources/ExpandableMenuStyle.xaml",
                "Prime/SourceList/FolderView/DataSourceFolderViewStyle.xaml",
                "Tags/FolderViewStyles.xaml",
                "Resources/LoginStyles.xaml",
                "Resources/PopupMenuControlStyle.xaml",
                "Cell/Resources/Slider.xaml",
                "Resources/TabTabControl.xaml",
                "Resources/ComboBoxStyles.xaml",
                "Resources/TimelineControl.xaml",
                "Resources/ProgressBarStyle.xaml",
                "Resources/JumpToCalendarStyles.xaml",
				"Resources/JumpToDateTimeUpDownStyles.xaml",
                "Core/Components/Panels/HoverContentPanelTheme.xaml",
                "Resources/PlaybackScrubberV2Theme.xaml",
                "Prime/SourceList/DataSessionsListBoxTheme.xaml",
                "Core/Components/CustomTabControl/WorkspaceTabControlTheme.xaml",
                "Tab/TabMode/SequenceTheme.xaml",
                "Resources/PopupButtonStyles.xaml",
                "Themes/UXGMissionControlRegularTheme.xaml",
                "Themes/UXGMissionControlHighVisibilityTheme.xaml",
                "Cell/Resources/VideoControl.xaml",
                "Cell/PixelSearch/PixelSearchStyles.xaml");

            // by default, MS caps framerate timelines to 60 fps, here we down cap to 30
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                    typeof(Timeline),
                    new FrameworkPropertyMetadata()
                    {
                        DefaultValue = 30
                    }
                );

            // The startup log entry is written only after the task from the window manager's
            // StartApplicationAsync completes.
            await RunApplication();
            Log.Info("Application Startup");

            // The rendering tier is held in the high word of RenderCapability.Tier; for example
            // 0x00020000 shifted right by 16 gives tier 2.
            Log.Debug(string.Format("Render tier (0-2): {0}.", RenderCapability.Tier >> 16));
        }

        /// <summary>
        /// Also runs for a second copy that called Shutdown in EnsureSingleInstance; the
        /// _firstInstance checks keep that copy away from state it never set up.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            if (_firstInstance)
            {
                // Composition is set back to enabled because MakeDwmAdjustments may have turned it
                // off during startup.
                ToggleDwm(true);
            }
            StopTucsonOrchestrator();
            Log.Info("Application Exit");

            base.OnExit(e);
            // Handlers are detached before Log.Stop, so exceptions raised up to this point can
            // still be logged.
            DetachEventHandlers();
            Log.Stop();

            if (_firstInstance && _mutex != null)
            {
                // OnExit runs on the UI thread that took the mutex synchronously in OnStartup, and
                // ReleaseMutex must be called by the owning thread.
                _mutex.ReleaseMutex();
                _mutex.Dispose();
            }
        }

        /// <summary>
        /// Bootstraps the application, shows the login screen and starts the window manager.
        /// </summary>
        private Task RunApplication()
        {
            // Files are migrated first so that LoadConfiguration can see a configuration copied
            // from the old folder.
            this.CheckIfConfigurationFilesExistAndCopyIfNot();

            ConfigurationModel configurationModel = ConfigurationFileHelper.LoadConfiguration(false);
            // if no configuration file found load new empty configuration model
            if (configurationModel == null)
            {
                configurationModel = new ConfigurationModel();
            }
            // Upgrade if needed
            ConfigurationUpgradeManager.UpgradeIfNeeded(new FileIO(), configurationModel);

            // TucsonModule is registered first, then exactly one of SharedDisplayModule or
            // StandardModule, chosen by WorkstationMode, then the service, view-model and device
            // modules.
            IBootstrapper bootstrapper = new Bootstrapper(new UnityContainer())
                .RegisterModule<TucsonModule>();

            if(configurationModel.WorkstationMode == Dranetia.Phoenix.DataTypes.Enum.WorkstationModeOption.sharedDisplay)
            {
                bootstrapper.RegisterModule<SharedDisplayModule>();
            }
            else
            {
                bootstrapper.RegisterModule<StandardModule>();
            }

            bootstrapper.RegisterModule<ServicesModule>()
                .RegisterModule<ViewModelModule>()
                                        .RegisterModule<DeviceModule>();


            // Every ServiceLocator.Current lookup below, including the one in MakeDwmAdjustments,
            // depends on this call having run.
            bootstrapper.ConfigureServiceLocator();

            this.MakeDwmAdjustments();

            var hiddenMainWindow = new HiddenMainWindow();
            hiddenMainWindow.Show();

            var manager = ServiceLocator.Current.GetInstance<ILoginManager>();

            manager.ConfigurationModel = configurationModel;

            var wm = ServiceLocator.Current.GetInstance<IGlobalWindowManager>();

            // this must be set before calling StartApplication
            if(configurationModel != null && configurationModel.WorkstationMode == WorkstationModeOption.sharedDisplay)
            {
                wm.IsSharedDisplayMode = true;
                wm.SharedDisplayTitle = configurationModel.WorkstationName;
                // The number starts out empty and is replaced only when one is configured; for
                // example a SharedDisplayModeNumber of 3 gives "3" and also sets MonitorNumber 3
                // on the first monitor configuration, if one exists.
                wm.SharedDisplayNumber = "";
                if(configurationModel.SharedDisplayModeNumber.HasValue)
                {
                    wm.SharedDisplayNumber = configurationModel.SharedDisplayModeNumber.ToString();
                    var monitorConfig = ServiceLocator.Current.GetInstance<IMonitorConfigRepository>().MonitorConfigCollection?.FirstOrDefault();
                    if(monitorConfig != null)
                    {
                        monitorConfig.MonitorNumber = configurationModel.SharedDisplayModeNumber;
					}
				}
                // Any subscription of App_DispatcherUnhandledException is removed here, so in
                // shared display mode a dispatcher exception does not take the dialog-and-shutdown
                // path.
                DispatcherUnhandledException -= App_DispatcherUnhandledException;
            }

            manager.ViewState = LoginViewState.LoginCredentials;

            // OnStartup awaits the returned task, so startup is not finished until the window
            // manager's start completes.
            return wm.StartApplicationAsync();
        }

        private void InitializeUiComponents()
        {
            // MvvmLight's DispatcherHelper captures the current thread's dispatcher, which is why
            // this must run on the UI thread.
            DispatcherHelper.Initialize();
            UIContext.Init(null);
            // Dispatcher timing is switched on or off from the EnabledDispatcherTiming user
            // setting.
            DispatcherWrapper.TimingEnabled = global::Dranetia.Phoenix.UI.Properties.Settings.Default.EnabledDispatcherTiming;

            // needed to trigger the creation of a static dispatcher for the CursorHelper.
            CursorHelper.Dispatcher = new ApplicationDispatcher(this.Dispatcher);
        }

        private void EnsureSingleInstance()
        {
            try
            {
                // The Global\ prefix puts the mutex in the machine-wide namespace, so copies in
                // other sessions see it too; an assembly named Foo gives
                // Global\Foo.SingleInstance.
                var mutexName = string.Format("Global\\{0}.SingleInstance", Assembly.GetExecutingAssembly().GetName().Name);

                bool createdNew;
                // The mutex is created without initial ownership, so ownership comes only from the
                // WaitOne below; createdNew is only logged.
                _mutex = new Mutex(false, mutexName, out createdNew);
                Log.DebugFormat1("Did we create a new mutex? {0}.", createdNew ? "Yes" : "No");

                // A timeout of zero returns at once: true means this copy now owns the mutex,
                // false means another copy holds it.
                _firstInstance = _mutex.WaitOne(0, false);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.DebugException(ex);
                _firstInstance = false;
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                _firstInstance = false;
            }

            // Any failure above leaves _firstInstance false, so errors also lead to the
            // already-running dialog and shutdown.
            if (!_firstInstance)
            {
                var confirmationDialogViewModel = new ConfirmationDialogViewModel(PhoenixStrings.VideoExpertTitle, PhoenixStrings.AppAlreadyRunningDialogMessage,
                        new DialogButtonModel[]
                        {
                            new DialogButtonDefaultCancel(PhoenixStrings.OkButton)
                        });

                var confirmationDialog = new ConfirmationDialog(confirmationDialogViewModel)
                { Topmost = true };

                confirmationDialog.ShowDialog();

                // Shutdown only queues the exit; the caller must check _firstInstance and return,
                // which OnStartup does.
                Current.Shutdown();
            }
        }

        private void DetachEventHandlers()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnAppDomainUnhandledException;
            TaskScheduler.UnobservedTaskException -= OnUnobservedTaskException;
        }

        private void ToggleDwm(bool enabled)
        {
            _desktopCompositionOption.CurrentValue = enabled;
        }

        private void StopTucsonOrchestrator()
        {
            if (_firstInstance)
            {
                var orchestrator = ServiceLocator.Current.GetInstance<IOrchestrator>();
                // Stop is called only on a started orchestrator, and the _firstInstance check
                // means a second copy never resolves it from a locator it never configured.
                if (orchestrator.IsStarted)
                {
                    orchestrator.Stop();
                }
            }
        }

        /// <summary>
        /// Checks whether configuration files exists under CommonAppData, and copy from Windows/Temp folders if not.
        /// </summary>
        private void CheckIfConfigurationFilesExistAndCopyIfNot()
        {
            // Each file is handled on its own, so missing files are restored individually and
            // existing ones are left alone.
            CheckIfConfigurationFileExistsAndCopyIfNot("Configuration.xml");
            CheckIfConfigurationFileExistsAndCopyIfNot(MonitorConfigRepository.MonitorConfigFileName);
            CheckIfConfigurationFileExistsAndCopyIfNot("WorkstationData.xml");
        }

        /// <summary>
        /// Checks whether configuration file exits under CommonAppData, and copies from Windows Temp folders if not.
        /// </summary>
        private void CheckIfConfigurationFileExistsAndCopyIfNot(string configurationFileName)
        {
            // IncludeTrailingBackslash keeps a separator between folder and file name, so
            // "Configuration.xml" becomes a path inside CommonAppDataFolder.
            string configFileName = CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + configurationFileName;
            
            if (!System.IO.File.Exists(configFileName))
            {
                var windowsTempFile = CommonDirectories.WindowsOldAppDataFolder.IncludeTrailingBackslash() + configurationFileName;
                if (System.IO.File.Exists(windowsTempFile))
                {
                    if (!System.IO.Directory.Exists(CommonDirectories.CommonAppDataFolder))
                    {
                        System.IO.Directory.CreateDirectory(CommonDirectories.CommonAppDataFolder);
                    }
                    // A copy happens only when the target is missing and the old file exists; the
                    // directory is created first, and any IO error propagates out of
                    // RunApplication.
                    System.IO.File.Copy(windowsTempFile, configFileName);
                }
            }
        }

        #region Exception Handlers

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            // Marking the exception handled stops WPF's default termination, and the handler then
            // ends the application itself in the finally block.
            args.Handled = true;
            Log.Warn("Something awful happened. Abandon ship!");
            // Detaching first means an exception thrown while this handler runs, for example by
            // the dialog, does not re-enter it.
            this.DispatcherUnhandledException -= App_DispatcherUnhandledException;

            if (args.Exception != null)
            {
                Log.WarnException(args.Exception);
            }
            else
            {
                Log.Warn("Unknown exception occurred.");
            }

            try
            {
                var loginManager = ViewModelLocator.Container.Resolve<ILoginManager>();
                loginManager.ApplicationShuttingDown();

                // The workspace save runs on the thread pool and is not awaited, so it proceeds
                // while the dialog is showing; its own failures are only logged.
                Task.Run(async () =>
                {
                    try
                    {
                        await ViewModelLocator.Container.Resolve<IWorkspaceManager>().SaveCurrentWorkspaceAsync();
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("Couldn't save the workspace.");
                        Log.WarnException(ex);
                    }
                }).RunAsync();

                DispatcherWrapper.Invoke(() =>
                {
                    var confirmationDialogViewModel = new ConfirmationDialogViewModel(PhoenixStrings.AppExitingUnexpectedlyDialogTitle, PhoenixStrings.AppExitingUnexpectedlyDialogMessage, new DialogButtonModel[]
                    {
                        new DialogButtonDefault(PhoenixStrings.OkButton)
                    });

                    var confirmationDialog = new ConfirmationDialog(confirmationDialogViewModel)
                    { Topmost = true };

                    confirmationDialog.ShowDialog();
                }, this.Dispatcher);
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
            finally
            {
                // Shutdown is requested whether or not the login manager, the save or the dialog
                // succeeded.
                Current.Shutdown();
            }
        }

        /// <summary>
        /// Faulted tasks whose exceptions were never observed are only logged here.
        /// </summary>
        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Log.WarnException(e.Exception);
        }

        private void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception, hence the cast and
            // the fallback message.
            Exception exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                Log.WarnException(exception);
            }
            else
            {
                Log.Warn("Unknown exception occurred.");
            }
        }

        #endregion

        /// <summary>
        /// Enables desktop composition only when no monitor configuration uses a virtual connection.
        /// </summary>
        private void MakeDwmAdjustments()
        {
            // Composition is enabled only when no monitor configuration uses a Virtual connection;
            // with two configurations where one is Virtual, the count is 1 and composition is
            // turned off until OnExit.
            var enableDwm = ServiceLocator.Current.GetInstance<MonitorConfigRepository>().MonitorConfigCollection.Count(c => c.ConnectionOption == Tucson.Core.Configuration.ConnectionOption.Virtual) == 0;

            Log.DebugFormat1("HandleDwm [enabled: {0}]", enableDwm);

            this.ToggleDwm(enableDwm);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only in DEBUG
        /// builds, and it registers the module only when EnableComponentsTestWindow is set.
        /// </summary>
        [Conditional("DEBUG")]
        private void RegisterSharedDisplayUniqueModules(IBootstrapper bootstrapper)
        {
            if (global::Dranetia.Phoenix.UI.Properties.Settings.Default.EnableComponentsTestWindow)
            {
                bootstrapper.RegisterModule<SharedDisplayUniqueModules>();
            }
        }
    }
}
