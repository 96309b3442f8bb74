/*
 * Logs in automatically with the shared-mode username and password stored for the login manager's
 * current site. When a login fails, it shows a dialog on the dispatcher and starts a 30-second
 * retry through the keyed timer. The dialog is a password-expired dialog when the server reports
 * that code, and a general failure dialog otherwise. When a login succeeds, it disposes the timer,
 * closes any dialog and reports the success to the user login service. The logoff flag, the dialog
 * and the timer are shared by the messenger handlers, the login callbacks and the timer handler.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Unity;
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Login
{
    public class SharedDisplayLoginService : ISharedDisplayLoginService
    {
        private readonly IUserLoginService _userLoginService;
        private readonly ILoginManager _loginManager;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly IUnityContainer _container;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Set by a logoff message. While it is true, AttemptLogin and the timed retry do nothing.
        /// A login message or ResetDidUserInitiateLogoff clears it.
        /// </summary>
        private bool _didUserInitiateLogoff;
        /// <summary>
        /// The failure dialog now shown, or null. ErrorDialogClosed sets it back to null when the
        /// dialog closes.
        /// </summary>
        private ConfirmationDialog _window;
        private KeyedTimer _timer;
        /// <summary>
        /// Delay between a failed login and the next automatic attempt.
        /// </summary>
        private static TimeSpan RETRY_TIMESPAN = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="userLoginService">login service</param>
        /// <param name="loginManager">login manager</param>
        /// <param name="customUiComponent">custom ui component</param>
        /// <param name="container">unity container</param>
        /// <param name="dispatcher">dispatcher</param>
        public SharedDisplayLoginService(IUserLoginService userLoginService, ILoginManager loginManager, ICustomUiComponent customUiComponent, IUnityContainer container, IDispatcher dispatcher, ISchedulerFactory schedulerFactory, IMessenger messenger)
        {
            _userLoginService = userLoginService;
            _loginManager = loginManager;
            _customUiComponent = customUiComponent;
            _container = container;
            _dispatcher = dispatcher;
            _timer = new KeyedTimer(this, schedulerFactory.GetUIScheduler());

            // A completed login clears the logoff flag and stops any pending retry.
            messenger.Register<UserLoginMessage>(this, m => { _didUserInitiateLogoff = false; _timer?.Stop(); });
            messenger.Register<UserLogoffMessage>(this, m => _didUserInitiateLogoff = true);
        }

        /// <summary>
        /// Attempts a login using the login manager's information.
        /// </summary>
        public Task AttemptLogin()
        {
            if (_loginManager.ConfigurationModel.CurrentSite != null)
            {
                var site = _loginManager.ConfigurationModel.CurrentSite.ToSystemModel();
                site.Password = _loginManager.ConfigurationModel.SharedModePassword;
                site.Username = _loginManager.ConfigurationModel.SharedModeUsername;

                // A logoff by the user turns off automatic login until the flag is cleared.
                if (_didUserInitiateLogoff) return Task.CompletedTask;

                // Runs the login on the thread pool. The outcome comes back through
                // HandleAttemptLogin.
                return Task.Run(async () =>
                {
                    await _userLoginService.AttemptLogin(site, HandleAttemptLogin);
                });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Callback for each login attempt. It sends the result to the success path or the failure
        /// path.
        /// </summary>
        private async Task HandleAttemptLogin(bool success, LoginCallbackParams callbackParams)
        {
            if (success)
            {
                await HandleSuccessfulLogin(callbackParams.SerenitySystem, callbackParams.SerenityUser);
            }
            else
            {
                HandleUnsuccessfulLogin(callbackParams.SerenitySystem, callbackParams.Exception);
            }
        }

        private async Task HandleSuccessfulLogin(ISerSystem serSystem, ISerUser serUser)
        {
            // No further retries are needed once a login succeeds.
            _timer?.Dispose();

            async Task CloseWindowAndLogin()
            {
                _window?.Close();
                await _userLoginService.LoginToServerSucceeded(serSystem, serUser);
            }

            // The first await waits for the dispatcher to run CloseWindowAndLogin. The second
            // await waits for the login task that the call returned.
            await await _dispatcher.InvokeAsync<Task>(CloseWindowAndLogin);
        }

        public void ResetDidUserInitiateLogoff()
        {
            _didUserInitiateLogoff = false;
        }

        private void HandleUnsuccessfulLogin(ISerSystem system, Exception exception)
        {
            Log.Warn($"Exception of type: {exception?.GetType()} thrown during login.");
            ISerError serenityError = (exception as SerenityException)?.SerenityError;
            // Only this error code counts as an expired password. Every other failure, including a
            // missing error, shows the general failure dialog.
            bool passwordExpired = serenityError?.Code == SerenityCode.PasswordHistoryPasswordMatched;

            // Any earlier subscription is removed first, so each failure adds exactly one
            // subscription and one retry.
            _timer.Interval = RETRY_TIMESPAN;
            _timer.Elapsed -= RetryTimer_Elapsed;
            _timer.Elapsed += RetryTimer_Elapsed;
            _timer.Start();

            // Dialog work is done on the dispatcher, because this can be called from the
            // thread-pool login.
            _dispatcher.Dispatch(() =>
            {
                // Makes a new dialog when none is shown or the shown one is the wrong kind. For
                // example, if a general failure dialog is open and the next failure is an expired
                // password, that dialog is closed and a password-expired dialog is shown.
                if ((_window == null) || (passwordExpired && (_window is SharedDisplayLoginFailureDialog)) || (!passwordExpired && (_window is SharedDisplayPasswordExpiredDialog)))
                {
                    // An unsuccessful login happened and our dialog was closed and/or the wrong type.
                    try
                    {
                        if (_window != null)
                        {
                            Log.Warn($"{_window.Title} is wrong type, relaunching.");
                            // Unhooked before closing so that, if closing raises Closed,
                            // ErrorDialogClosed does not stop the retry just started or clear the
                            // new dialog.
                            _window.Closed -= ErrorDialogClosed;
                            _window.Close();
                        }

                        if (passwordExpired)
                        {
                            var window = _customUiComponent.ShowWindow<SharedDisplayPasswordExpiredDialog>();
                            _window = window;
                            window.ViewModel.System = system;
                            window.ViewModel.SerenityError = serenityError;
                        }
                        else
                        {
                            _window = _customUiComponent.ShowWindow<SharedDisplayLoginFailureDialog>();
                        }

                        _window.Closed += ErrorDialogClosed;
                    }
                    catch (Exception e)
                    {
                        Log.WarnException(e);
                        // With no dialog recorded, the next failure tries to show one again.
                        _window = null;
                    }
                }
                else if (_window != null)
                {
                    // An unsuccessful login occurred and the dialog is still visible; make sure we re-show it.
                    try
                    {
                        _window.Show();
                    }
                    catch (Exception infoException)
                    {
                        Log.Error("There was an error showing the dialog window", infoException);
                    }
                }
            });
        }

        /// <summary>
        /// The user closing the failure dialog also stops the pending retry.
        /// </summary>
        public void ErrorDialogClosed(object sender, EventArgs e)
        {
            _timer?.Stop();
            _window.Closed -= ErrorDialogClosed;
            _window = null;
        }

        /// <summary>
        /// Each timer tick is one retry. It stops the timer and unhooks itself, and a new failure
        /// schedules the next retry.
        /// </summary>
        private void RetryTimer_Elapsed(object sender, EventArgs e)
        {
            _timer?.Stop();
            _timer.Elapsed -= RetryTimer_Elapsed;

            // Like AttemptLogin, this skips the retry when CurrentSite is null or the user logged off.
            if (_loginManager.ConfigurationModel.CurrentSite == null || _didUserInitiateLogoff) return;
            var site = _loginManager.ConfigurationModel.CurrentSite.ToSystemModel();
            site.Password = _loginManager.ConfigurationModel.SharedModePassword;
            site.Username = _loginManager.ConfigurationModel.SharedModeUsername;

            // Not awaited. The result arrives through HandleAttemptLogin, which may schedule
            // another retry.
            _userLoginService.AttemptLogin(site, HandleAttemptLogin).RunAsync();
        }
    }
}
