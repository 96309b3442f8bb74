/*
 * Drives a user's session from login to logout. UserLoggedIn swaps the login window for the Prime
 * window. It then either finishes login at once for a single site, or polls through a one-shot
 * timer until the auto-connect sites are connected; after that, workspace, monitors and banners
 * load on the UI thread. UserLoggedOut reverses this: it closes every session window type, resets
 * login and security state and reopens the login window, while PromptToLogOff and LogOff save the
 * workspace and send the logoff request. The UserLoginLogoutOperation flag in the state object
 * stays raised while windows are swapped, so the window-closed handler does not shut the
 * application down mid-transition.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.PostLoginChecks;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.Help;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.Connection;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Messages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Linq;
using Unity;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Application = System.Windows.Application;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Dependencies come in through the constructor; the workspace and monitor managers are Lazy,
    /// so they are created only when login, logout or LogOff first use them.
    /// </summary>
    public class UserSession : IUserSession
    {
        private readonly IConnectionManager _connectionManager;
        private readonly IApplicationLifecycle _appLifecycleComponet;
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly IWindowComponent _windowComponent;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly IConfirmationDialogComponent _confirmationDialogComponent;
        private readonly IShutdownManager _shutdownManager;
        private readonly ILoginManager _loginManager;
        private readonly ISecurityManager _securityManager;
        private readonly Lazy<IWorkspaceManager> _workspaceManager;
        private readonly Lazy<IMonitorManager> _monitorManager;
        private readonly IMessenger _messenger;
        private readonly IUserLoginService _userLoginService;
        private readonly IVersionInformationProvider _versionInfoProvider;
        private readonly Tucson.Core.Configuration.MonitorConfigRepository _monitorConfigRepository;
        private readonly IMemoryManager _memoryManager;

        /// <summary>
        /// Created at the end of login only outside shared display mode; set back to null on logout
        /// after every AlertsBannerWindow has been closed.
        /// </summary>
        private AlertsBannerWindow _acknowledgeableAlertsBannerWindow;
        private AlertsBannerWindow _dismissableAlertsBannerWindow;

        /// <summary>
        /// One-shot 1000 ms timer: AutoReset is false, so each tick fires once and the handler
        /// restarts it when more waiting is needed; only multi-site logins start it.
        /// </summary>
        private Timer _waitForSystemToConnectTimer = new Timer(1000)
        {
            AutoReset = false,
            Enabled = false,
        };
        /// <summary>
        /// System and user from the last UserLoggedIn, kept so a timer tick can pass them on to
        /// FinishLoginWhenSystemsConnected.
        /// </summary>
        private ISerSystem _system;
        private ISerUser _user;
        /// <summary>
        /// Number of ticks since the current multi-site login started; UserLoggedIn resets it to 0
        /// before starting the timer.
        /// </summary>
        private int _waitForSystemConnectCount;

        public UserSession(IConnectionManager connectionManager, IApplicationLifecycle appLifecycleComponet, WindowManagerStateInfo stateInfo,
            IWindowComponent windowComponent, ICustomUiComponent customUiComponent, IConfirmationDialogComponent confirmationDialogComponent,
            IShutdownManager shutdownManager, ILoginManager loginManager, ISecurityManager securityManager,
            Lazy<IWorkspaceManager> workspaceManager, Lazy<IMonitorManager> monitorManager, IMessenger messenger,
            IUserLoginService userLoginService, IVersionInformationProvider versionInfoProvider, Tucson.Core.Configuration.MonitorConfigRepository monitorConfigRepository,
            IMemoryManager memoryManager)
        {
            _connectionManager = connectionManager;
            _appLifecycleComponet = appLifecycleComponet;
            _stateInfo = stateInfo;
            _windowComponent = windowComponent;
            _customUiComponent = customUiComponent;
            _confirmationDialogComponent = confirmationDialogComponent;
            _shutdownManager = shutdownManager;
            _loginManager = loginManager;
            _securityManager = securityManager;
            _workspaceManager = workspaceManager;
            _monitorManager = monitorManager;
            _messenger = messenger;
            _userLoginService = userLoginService;
            _versionInfoProvider = versionInfoProvider;
            _monitorConfigRepository = monitorConfigRepository;
            _memoryManager = memoryManager;
            // The handler is attached once here, so every later Start of the timer reuses the same
            // handler.
            _waitForSystemToConnectTimer.Elapsed += DelayedFinishLogin();
        }

        /// <summary>
        /// Builds the tick handler. Each tick compares the number of sites marked
        /// ConnectAutomatically with the number the connection store reports as connected. Login
        /// finishes when the two match or on the fifth tick. Example: the count starts at 0, ticks
        /// 1 to 4 raise it to 4 and restart the timer while sites are missing, and tick 5 raises it
        /// to 5, which is above 4, so login finishes about five seconds in even if some sites never
        /// connect.
        /// </summary>
        private ElapsedEventHandler DelayedFinishLogin()
        {
            return new ElapsedEventHandler(async (sender, args) =>
            {
                var expectedConnections = _loginManager.ConfigurationModel.Sites.Where(s => s.ConnectAutomatically).ToList().Count();
                var actualConnections = _securityManager.Repository.ConnectionStore.GetConnectedSites().ToList().Count();

                _waitForSystemConnectCount++;
                if (actualConnections == expectedConnections || _waitForSystemConnectCount > 4)
                {
                    await FinishLoginWhenSystemsConnected(_system, _user);
                }
                else
                {
                    // The timer is one-shot, so it has to be restarted by hand to get the next
                    // tick.
                    _waitForSystemToConnectTimer.Start();
                }
            });
        }

        /// <summary>
        /// Entry point after authentication. It stores the session, subscribes to session-expiry
        /// messages and starts connection monitoring before any window changes.
        /// </summary>
        public async Task UserLoggedIn(ISerSystem system, ISerUser user)
        {
            _system = system;
            _user = user;

            _messenger.Register<SerenitySessionExpiredMessage>(this, SerenitySessionExpiredMessageReceived);
            _connectionManager.OnConnected();
            _connectionManager.ListenForSerenityExceptions();

            // Raised before the login window closes so the window-closed handler does not count
            // that close as the last window closing and shut the app down;
            // FinishLoginWhenSystemsConnected clears it, or the catch below on failure.
            _stateInfo.UserLoginLogoutOperation = true;

            try
            {
                // Close Login Window
                await _windowComponent.CloseOpenedWindows<LoginWindow>(true);

                // The Prime window opens at the saved login window position with the saved Prime
                // height, on the screen that contains that saved point.
                double left = Settings.Default.LoginWindowLeft;
                double top = Settings.Default.LoginWindowTop;
                double height = Settings.Default.PrimeWindowHeight;

                var screenHeight = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int) Settings.Default.LoginWindowLeft, (int) Settings.Default.LoginWindowTop)).WorkingArea.Height;

                double adjustedTop = top;
                // The prime window height won't fit on the given screen, make it fit
                if (height > screenHeight)
                {
                    // Example: a saved height of 1200 on a 1040-high working area is clamped to
                    // 1040 and placed at top 0.
                    height = screenHeight;
                    adjustedTop = 0;
                }
                // Height fit on screen, but prime is going past the bottom of the screen
                else if (top + height > screenHeight)
                {
                    double availableOffset = screenHeight - height;
                    double notAvailableOffset = screenHeight - (height + top);

                    // Example: screen 1040, height 800, top 400 gives available 240 and not
                    // available -160, so adjustedTop = 400 - 160 - 120 = 120, which equals (1040 -
                    // 800) / 2: the window ends up vertically centred.
                    adjustedTop = top + notAvailableOffset - availableOffset/2;
                }

                _customUiComponent.NewPrimeWindow(new Point(left, adjustedTop), height);

                // A single site needs no wait for other connections, so login finishes now;
                // multi-site logins hand over to the timer.
                if (!_loginManager.ConfigurationModel.UseMultipleSites)
                {
                    await FinishLoginWhenSystemsConnected(_system, _user);
                    return;
                }
                
                // The counter is reset before starting, so each login gets its full five ticks.
                _waitForSystemConnectCount = 0;
                _waitForSystemToConnectTimer.Start();
            }
            catch (Exception)
            {
                // FinishLoginWhenSystemsConnected normally clears the flag, but it does not run
                // after an exception here, so it is cleared in this catch instead.
                _stateInfo.UserLoginLogoutOperation = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread through DispatchIfNeeded. The workspace loads before monitors.
        /// Errors are logged rather than thrown, and the finally always clears the login operation
        /// flag so the window-closed handler can shut down again.
        /// </summary>
        private async Task FinishLoginWhenSystemsConnected(ISerSystem system, ISerUser user)
        {
            await Application.Current.DispatchIfNeeded(async () =>
            {
                try
                {
                    await _workspaceManager.Value.LoadAsync(user);
                    await _monitorManager.Value.LoadAsync();

                    var siteAddress = _loginManager.ConfigurationModel.CurrentSite.ServerAddress;
                    if (!user.IsLocalAdmin)
                    {
                        // Post-login checks run for every user except local admins, against the
                        // current site's server address.
                        ViewModelLocator.Container.Resolve<PostLoginChecksRunner>().Run(system, siteAddress).RunAsync();
                    }

                    // Shared display mode reloads the configuration and copies its camera-name
                    // setting into user preferences instead of opening the two alert banners.
                    if (_stateInfo.IsSharedDisplayMode)
                    {
                        _loginManager.LoadConfiguration();
                        _workspaceManager.Value.UserPreferences.ShowSourceNames = _loginManager.ConfigurationModel.SharedModeShowCameraName;
                    }
                    else
                    {
                        _acknowledgeableAlertsBannerWindow = _customUiComponent.NewAlertsBannerWindow(AlertsViewMode.ACKNOWLEDGABLE_BANNER_WINDOW);
                        _dismissableAlertsBannerWindow = _customUiComponent.NewAlertsBannerWindow(AlertsViewMode.DISMISSABLE_BANNER_WINDOW);                        
                    }

                    // If this is a Local admin login, open the Configure Workstation Screen for the user
                    if (user.IsLocalAdmin && !_loginManager.ConfigurationModel.UseMultipleSites)
                    {
                        var configureWorkstationViewModel = ViewModelLocator.LocateViewModel<ConfigureWorkstationWindowViewModel>();
                        _customUiComponent.ShowConfigureWorkstationWindow(configureWorkstationViewModel);
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
                finally
                {
                    _stateInfo.UserLoginLogoutOperation = false;
                }
                
            });
        }

        /// <summary>
        /// Handles the session-expiry messages registered in UserLoggedIn. Kiosk mode logs off
        /// directly; other modes close extra windows on the UI thread and show an error dialog.
        /// SerenitySessionExpiredOperationInProgress drops repeat messages while one is being
        /// handled and is cleared in each branch's finally. Errors in either branch are logged.
        /// </summary>
        private async void SerenitySessionExpiredMessageReceived(SerenitySessionExpiredMessage message)
        {
           
            try
            {
                if (_loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.Kiosk)
                {
                    // If we are already performing the shutdown operation then we don't need to do anything just return
                    if (_stateInfo.SerenitySessionExpiredOperationInProgress) return;
                    _stateInfo.SerenitySessionExpiredOperationInProgress = true;
                    try
                    {
                        await LogOff();
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                    }
                    finally
                    {
                        _stateInfo.SerenitySessionExpiredOperationInProgress = false;
                    }
                }
                else
                {
                    // Queued to the UI thread because it closes windows and shows a dialog; the
                    // in-progress check happens inside, in UI-thread order.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // If we are already performing the session expired operation then we don't need to do anything just return
                        if (_stateInfo.SerenitySessionExpiredOperationInProgress)
                        {
                            Log.Info("SerenitySessionExpiredMessage ignored because operation is already in progress.");
                            return;
                        }
                        _stateInfo.SerenitySessionExpiredOperationInProgress = true;
                        try
                        {
                            // Only single-site sessions close the main window's owned windows;
                            // multi-site sessions keep them and only get the dialog.
                            if (!_loginManager.ConfigurationModel.UseMultipleSites)
                            {
                                Log.Debug("Session expired, logging out the user.");
                                if (Application.Current?.MainWindow?.OwnedWindows != null)
                                {
                                    foreach (Window window in Application.Current.MainWindow.OwnedWindows)
                                    {
                                        //Don't close Prime and since PrimeView is a child of DockingPrimeWindow why check if window is DockingPrimeWindow
                                        if (!(window is PrimeWindow) && !(window is ICanDockPrime))
                                        {
                                            Log.Debug($"Closing {window.Title}");
                                            window.Close();
                                        }
                                    }
                                }
                            }

                            _customUiComponent.ShowUserSessionErrorDialog(message);
                        }
                        catch (Exception ex)
                        {
                            Log.DebugException(ex);
                        }
                        finally
                        {
                            _stateInfo.SerenitySessionExpiredOperationInProgress = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Tears the session down in a fixed order. It unsubscribes from expiry messages and
        /// connection exceptions, unloads monitors, closes every session window type and clears
        /// references, then resets login, security, lifecycle and memory state. viewState is passed
        /// on to the login manager. The login window is reopened in finally, so a failed logout
        /// still ends on a login screen.
        /// </summary>
        public async Task UserLoggedOut(LoginViewState viewState = LoginViewState.LoginCredentials)
        {
            _messenger.Unregister<SerenitySessionExpiredMessage>(this);
            _connectionManager.StopListeningForSerenityExceptions();

            // Raised so that closing all these windows does not trigger
            // ShutdownIfAllWindowsClosed; it is cleared in finally after the new login window
            // exists.
            _stateInfo.UserLoginLogoutOperation = true;

            try
            {
                // Monitors are unloaded inside the try, so a failure here still reaches the
                // finally that reopens login.
                await _monitorManager.Value.UnloadAsync();

                // All window closes run concurrently and are awaited together before any session
                // state is reset.
                var tasks = new List<Task>();
                // Clean up anything that logged in user has created
                // in theory all of these windows should already be closed by now
                tasks.Add(_windowComponent.CloseOpenedWindows<TabWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<PrimeWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<DocumentViewerWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<UserPreferencesWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<ExportArchiveWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<SavedViewLauncherWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<SavedViewsWindow>(true));
                // Close any remaining alerts banner windows
                tasks.Add(_windowComponent.CloseOpenedWindows<AlertsBannerWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<LoginWindow>(true));
                tasks.Add(_windowComponent.CloseOpenedWindows<ConnectionLostDialog>(true));
                await Task.WhenAll(tasks);
                tasks.Clear();

                // Null alerts banner windows
                _acknowledgeableAlertsBannerWindow = null;
                _dismissableAlertsBannerWindow = null;

                if (_stateInfo.PrimeView != null)
                {
                    _stateInfo.PrimeView = null;  //this triggers recreation of the PrimeView/ViewModel with a new AlarmView/ViewModel
                }

                // The login manager is told before the logout call is made and before SerUser is
                // cleared.
                _loginManager.UserLoggedOut(viewState);

                // Logout, lifecycle startup and memory cleanup also run concurrently, in the list
                // that was cleared of the finished close tasks.
                tasks.Add(_userLoginService.AttemptLogout(null));
                _securityManager.SerUser = null;
                tasks.Add(_appLifecycleComponet.Startup());
                tasks.Add(_memoryManager.CleanupAsync());
                await Task.WhenAll(tasks);

            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                // The new login window is created before the flag drops, so a close event handled
                // after that already counts it among the open windows.
                _customUiComponent.NewLoginWindow();
                
                _stateInfo.UserLoginLogoutOperation = false;
            }
        }

        /// <summary>
        /// Shows a log-off confirmation. If the lifecycle component reports it is not ready (Item1
        /// false), its reason text (Item2) goes above the standard prompt, separated by a blank
        /// line; confirming runs LogOff.
        /// </summary>
        public void PromptToLogOff()
        {
            var message = PhoenixStrings.LogOutPromptLabel;

            var result = _appLifecycleComponet.IsReadyToLogOffOrExitApplication();
            if (!result.Item1)
            {
                message = result.Item2 + System.Environment.NewLine + System.Environment.NewLine + message;
            }

            var model = new ConfirmationDialogViewModel(
              PhoenixStrings.LogOff,
              message,
              new DialogButtonCancel(PhoenixStrings.CancelButton),
              new DialogButtonDefault(PhoenixStrings.LogOff, new RelayCommand(async () => await LogOff()))
              );
            _confirmationDialogComponent.ShowConfirmationDialog(model);
        }

        /// <summary>
        /// Cancels downloading exports, then either saves the workspace now or, when the shutdown
        /// manager still has pending tasks, sets RequestSaveWorkspace so the message's receivers
        /// save it. This method only sends RequestUserLogoffMessage; it does not log out itself.
        /// </summary>
        public async Task LogOff()
        {
            bool requestSaveWorkspace = false;

            _appLifecycleComponet.CancelAllDownloadingExports();

            if (_shutdownManager.PendingTasksCount == 0)
            {
                // workspace saving is the biggest issue for a quick<5s log-off,
                // so saving now instead of deferring at the message subscriber is preferable
                // it is also consistent with actions for Exit, Shutdown, and Reset
                await _workspaceManager.Value.SaveCurrentWorkspaceAsync();
            }
            else
            {
                requestSaveWorkspace = true;
            }
            _messenger.Send(new RequestUserLogoffMessage(false) { RequestSaveWorkspace = requestSaveWorkspace });
        }

        /// <summary>
        /// Delegates entirely to the lifecycle component, passing on the window that owns the
        /// prompt.
        /// </summary>
        public void PromptToExitApplication(Window ownerWindow)
        {
            _appLifecycleComponet.PromptToExitApplication(ownerWindow);
        }
    }
}
