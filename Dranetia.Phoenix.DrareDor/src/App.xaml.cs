/*
 * Starts the WPF application. The culture and settings are set up first, then a named global mutex
 * allows only one running copy. A second copy shows an "already running" dialog, asks to shut down
 * and returns before any services exist. The first copy builds a Unity container from three
 * modules and hands control to the login service. OnExit releases the mutex only when this process
 * owns it. The dispatcher exception handler logs the failure, shows an exit dialog and shuts the
 * application down.
 */
using GalaSoft.MvvmLight.Threading;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Modules;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Serenity.Utils;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Unity;

namespace Dranetia.Phoenix.DrareDor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held for the life of the process; owned only when WaitOne in EnsureSingleInstance
        /// succeeded.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// True only when this process took the mutex; both OnStartup and OnExit rely on it.
        /// </summary>
        private bool _firstInstance;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Set before EnsureSingleInstance so the already-running dialog uses the chosen
            // culture for its strings.
            PhoenixStrings.Culture = new CultureSelector().SetCulture();

            SerenityApplicationSettings.Initialize(shouldListenForApplicationEvents: false, shouldListenForWindowsEvents: false, shouldUsePreviousDatabaseForEmbeddedLocalDatabaseEngine: false);
            UIContext.Init();
            // Runs before the dispatcher helpers and the container so that a second copy never
            // builds services or opens windows.
            EnsureSingleInstance();
            if (!_firstInstance)
            {
                return;
            }

            DispatcherHelper.Initialize();
            CursorHelper.Dispatcher = new ApplicationDispatcher(Dispatcher);

            base.OnStartup(e);
            RunApplication();

            Log.Info("Application Startup");
            // The tier sits in the high word of RenderCapability.Tier, so 0x00020000 >> 16 gives
            // 2.
            Log.Debug($"Render tier (0-2): {RenderCapability.Tier >> 16}.");
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Log.Info("Application Exit");
            base.OnExit(e);

            Log.Stop();

            // Only the owning thread may release a mutex, and releasing an unowned one throws, so
            // a second copy skips this.
            if (_firstInstance && _mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Dispose();
            }
        }

        private void RunApplication()
        {
            // Makes relative file paths resolve against the program's folder, whatever folder it
            // was started from.
            Directory.SetCurrentDirectory(new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName);

            var viewModelContainer = new UnityContainer();

            new Bootstrapper(viewModelContainer)
                   .RegisterModule<CommonServicesModule>()
                   .RegisterModule<Primary>()
                   .RegisterModule<Modules.Phoenix>()
                   // The views find their view models (ViewModelMarkup, ViewModelLocator) through the service locator.
                   .ConfigureServiceLocator();

            // Resolved for the side effects of its construction; the container keeps the instance (Primary registers
            // it as a singleton), so its messenger registration lives as long as the app.
            viewModelContainer.Resolve<ReportTemplateMigrationService>();

            var userLoginService = viewModelContainer.Resolve<IUserLoginService>();
            // From here the login service decides how the rest of startup proceeds.
            userLoginService.AttemptLoginAndStartApplication();
        }

        private void EnsureSingleInstance()
        {
            try
            {
                // The "Global\" prefix makes the name visible across all sessions on the machine,
                // so the limit is one copy per machine, not per user.
                string mutext = $"Global\\{Assembly.GetExecutingAssembly().GetName().Name}.SingleInstance";
                // Not taken at creation; ownership comes from WaitOne below, and createdNew is
                // only logged.
                _mutex = new Mutex(false, mutext, out var createdNew);
                Log.DebugFormat1("Did we create a new mutex? {0}.", createdNew ? "Yes" : "No");

                // A timeout of zero tests without blocking and returns false at once when another
                // process holds the mutex.
                _firstInstance = _mutex.WaitOne(0, false);
            }
            catch (UnauthorizedAccessException ex)
            {
                // Arises when the mutex already exists with access rights that deny this user;
                // treated as another copy running.
                Log.DebugException(ex);
                _firstInstance = false;
            }
            catch (Exception ex)
            {
                // Any other failure also stops startup, since _firstInstance stays false.
                Log.WarnException(ex);
                _firstInstance = false;
            }

            if (!_firstInstance)
            {
                var viewModel = new ConfirmationDialogViewModel(PhoenixStrings.DrareDor_AppTitle,
                    PhoenixStrings.DrareDor_AlreadyRunningDialogMessage,
                    new DialogButtonDefaultCancel(PhoenixStrings.OkButton));

                // Topmost because no main window exists yet that could own the dialog.
                var messageBox = new ConfirmationDialog(viewModel) { Topmost = true, ShownBy = ModalDialogShownByType.FullWindow };
                messageBox.ShowDialog();


                // Shutdown is asynchronous, so OnStartup checks _firstInstance and returns by itself.
                Application.Current.Shutdown();
            }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            // Marking it handled stops WPF from ending the process at once, so the dialog and an
            // orderly shutdown can still run.
            args.Handled = true;

            Log.Warn("Something awful happened. Abandon ship!");
            // Unsubscribed first so that a failure while showing the dialog or shutting down
            // doesn't re-enter this handler.
            DispatcherUnhandledException -= App_DispatcherUnhandledException;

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
                DispatcherWrapper.Invoke(() =>
                                         {
                                             ConfirmationDialog messageBox;
                                             messageBox = new ConfirmationDialog(new ConfirmationDialogViewModel(
                                                                                     PhoenixStrings.AppToolboxExitingUnexpectedlyDialogTitle,
                                                                                     PhoenixStrings.AppToolboxExitingUnexpectedlyDialogMessage,
                                                                                     new DialogButtonDefault(PhoenixStrings.OkButton)
                                                                                 ))
                                                    { Topmost = true };

                                             // When this yields null the dialog falls back to a
                                             // plain modal ShowDialog.
                                             var modalDialogService = CommonViewModelLocator.TryResolve<IModalDialogService>();
                                             if (modalDialogService != null)
                                             {
                                                 modalDialogService.ShowModalDialog(messageBox);
                                             }
                                             else
                                             {
                                                 messageBox.ShowDialog();
                                             }
                                         },
                    Dispatcher);
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
            finally
            {
                // In finally so the application shuts down even if showing the dialog throws.
                Application.Current.Shutdown();
            }
        }
    }
}
