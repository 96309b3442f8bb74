/*
 * View model for the dialog shown when the server connection is lost. While IsActive is true, it
 * checks the connection on a one-shot timer and restarts the timer after each check. The result
 * moves the dialog between a lost mode, with Log off and Dismiss buttons, and a reestablished
 * mode, with an OK button. Each mode change updates the title, text and buttons, then notifies the
 * connection manager and sends a messenger message. In multi-site configurations, only configured
 * sites that are not connected and are flagged to connect automatically count as offline.
 * Otherwise the server is asked for the current user. In reestablished mode, an auto-dismiss timer
 * presses OK after the configured delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Util.Connection;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class ConnectionLostDialogViewModel : ConfirmationDialogViewModel
    {
        private enum ConnectionLostDialogMode
        {
            /// <summary>
            /// Dialog is uninitialized.
            /// </summary>
            NOT_SET,
            /// <summary>
            /// Connection has been reestablished.
            /// </summary>
            CONNECTED,
            /// <summary>
            /// Client is not logged in.
            /// </summary>
            NOT_CONNECTED
        }
       
        private readonly DialogButtonModel _logoffButton;
        private readonly DialogButtonModel _okButton;
        private readonly DialogButtonModel _dismissButton;
        private ConnectionLostDialogMode _viewMode;
        /// <summary>
        /// The setting is in seconds and clamped to 5 to 60. For example, 90 gives 60000 ms.
        /// allowNull is false, so the value is never null.
        /// </summary>
        private static readonly long CONNECTION_CHECK_INTERVAL_MS = GetMillisecondsFromSetting(Settings.Default.ConnectionLostCheckIntervalInSeconds, 15, 5, 60, false).Value;
        /// <summary>
        /// Clamped to at least 0 seconds, and 0 dismisses at once. A setting of -1 or int.MaxValue
        /// gives null, meaning the dialog never auto-dismisses. The default of 3 seconds applies
        /// only if the conversion throws.
        /// </summary>
        private static readonly long? AUTO_DISMISS_INTERVAL_MS = GetMillisecondsFromSetting(Settings.Default.ConnectionReestablishedAutoDismissIntervalInSeconds, 3, 0, int.MaxValue, true);
        private System.Timers.Timer _checkConnectionTimer;
        private readonly ISecurityManager _securityManager;
        private readonly IConnectionManager _connectionManager;
        private readonly ILoginManager _loginManager;
        private bool _isActive;
        private System.Timers.Timer _autoDismissTimer;


        /// <summary>
        /// Returns number of milliseconds from the given setting.
        /// settingValue == -1 or int.MaxValue and allowNull == true: null is returned.
        /// Otherwise settingValue, limited to minValueInSeconds and maxValueInSeconds, converted to milliseconds is returned.
        /// If the conversion fails: defaultValueInSeconds converted to milliseconds is returned.
        /// </summary>
        private static long? GetMillisecondsFromSetting(int settingValue, int defaultValueInSeconds, int minValueInSeconds, int maxValueInSeconds, bool allowNull)
        {
            long? intervalMilliseconds;
            try
            {
                // The sentinels -1 and int.MaxValue mean null only when allowNull is set.
                // Otherwise they are clamped like any other value.
                if ((settingValue == -1 || settingValue == int.MaxValue) && allowNull)
                {
                    intervalMilliseconds = null;
                }
                else
                {
                    // For example, settingValue 2 with a range of 5 to 60 is raised to 5, giving
                    // 5000 ms.
                    intervalMilliseconds = Math.Min(maxValueInSeconds, Math.Max(minValueInSeconds, settingValue)) * 1000;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                intervalMilliseconds = defaultValueInSeconds * 1000;
            }
            return intervalMilliseconds;
        }

        #region Backup offline sites

        /// <summary>
        /// A snapshot of the offline sites, refreshed whenever lost mode is entered or rechecked.
        /// Reestablished mode subtracts the current offline sites from it to list the sites that
        /// came back.
        /// </summary>
        private List<SystemModel> _offlineSitesBackup = new List<SystemModel>(); 

        #endregion
        

        #region Constructor

        public ConnectionLostDialogViewModel(
            ISecurityManager securityManager,
            IConnectionManager connectionManager,
            ILoginManager loginManager)
        {
            _securityManager = securityManager;
            _connectionManager = connectionManager;
            _loginManager = loginManager;

            // The default button. It does not close the dialog itself; it only sends the log-off
            // request.
            _logoffButton = new DialogButtonModel(PhoenixStrings.LogOff,
                new RelayCommand(ExecuteLogoffCommand), null, false)
            {
                AutoClosesDialog = false,
                DefaultButton = true
            };

            _dismissButton = new DialogButtonModel(PhoenixStrings.DismissButton,
                new RelayCommand(ExecuteDismissCommand), null);

            _okButton = new DialogButtonModel(PhoenixStrings.OkButton,
                new RelayCommand(ExecuteOkCommand), null);

            // _viewMode starts as NOT_SET, so this assignment runs the full mode change. It sets
            // the lost title, text and buttons, calls OnDisconnected and sends
            // ConnectionLostMessage.
            ViewMode = ConnectionLostDialogMode.NOT_CONNECTED;
        }

        #endregion
        

        /// <summary>
        /// Runs on a timer thread. The finally block restarts the one-shot timer only after the
        /// check has finished, so checks never overlap. If the dialog became inactive meanwhile,
        /// the same call disposes the timer instead.
        /// </summary>
        private async void CheckConnectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                await CheckConnection();
            }
            finally
            {
                HandleCheckConnectionTimer();
            }
        }

        private async System.Threading.Tasks.Task CheckConnection()
        {
            if (_loginManager.ConfigurationModel.UseMultipleSites)
            {
                //Only the offilne sites that have the flag "connect automatically" to true are considered for the reconnection
                //to the server.
                if (OfflineSites != null && OfflineSites.Any() == false)
                {
                    ViewMode = ConnectionLostDialogMode.CONNECTED;
                }
                else
                {
                    // ViewMode ignores assigning the mode it already has, so the backup, retry
                    // message and text are refreshed here on every check that stays in lost mode.
                    BackupOfflineSites();
                    Messenger.Default.Send(new CheckConnectionMessage(OfflineSites));
                    DialogText = OfflineSites.NameWithHeader(AllSites) + PhoenixStrings.ConnectionLostDialogMSAText;
                    ViewMode = ConnectionLostDialogMode.NOT_CONNECTED;
                }
            }
            else if (_securityManager.SerSystem != null && _securityManager.SerUser != null)
            {
                var connected = false;
                try
                {
                    // The connection counts as up only if the server returns a user whose name is
                    // non-empty and equals the logged-in user's name. Any exception is logged and
                    // treated as not connected.
                    var serUser = await _securityManager.SerSystem.GetUserAsync();

                    if (serUser != null && 
                        serUser.Name.HasValue() && 
                        string.Equals(serUser.Name, _securityManager.SerUser?.Name))
                    {
                        connected = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.InfoException(ex);
                }

                ViewMode = connected ? ConnectionLostDialogMode.CONNECTED : ConnectionLostDialogMode.NOT_CONNECTED;
            }
            else
            {
                // With no server system or no logged-in user, the check always reports not
                // connected.
                ViewMode = ConnectionLostDialogMode.NOT_CONNECTED;
            }
        }

        #region Button Command Handling

        private void ExecuteLogoffCommand()
        {
            Messenger.Default.Send(new RequestUserLogoffMessage(false));
        }

        private void ExecuteOkCommand()
        {
        }

        private void ExecuteDismissCommand()
        {
            // Only informs the connection manager that the user dismissed the warning.
            _connectionManager.OnUserDismissedWarning();
        }
        #endregion

        #region Dialog Mode

        private ConnectionLostDialogMode ViewMode
        {
            get { return _viewMode; }
            // The order matters: title, text and buttons are updated first, then the property is
            // notified, then the connection manager and listeners are told, and finally the
            // auto-dismiss timer is started or stopped for the new mode. Assigning the current
            // mode does nothing.
            set
            {
                if (_viewMode != value)
                {
                    _viewMode = value;
                    HandleDialogModeChanged();
                    NotifyPropertyChanged(nameof(ViewMode));
                    SendConnectionMessage();
                    HandleAutoDismissTimer();
                }
            }
        }

        private void SendConnectionMessage()
        {
            // NOT_SET matches neither branch and sends nothing.
            if (ViewMode == ConnectionLostDialogMode.CONNECTED)
            {
                _connectionManager.OnConnected();
                Messenger.Default.Send(new ConnectionReestablishedMessage());
            }
            else if (ViewMode == ConnectionLostDialogMode.NOT_CONNECTED)
            {
                _connectionManager.OnDisconnected();
                Messenger.Default.Send(new ConnectionLostMessage());
            }
        }

        private void HandleDialogModeChanged()
        {
            switch (ViewMode)
            {
                case ConnectionLostDialogMode.CONNECTED:
                    DialogTitle = PhoenixStrings.ConnectionReestalishedDialogTitle;
                    if (_loginManager.ConfigurationModel.UseMultipleSites)
                    {
                        // Lists the sites that were offline at the last backup and are not offline
                        // now. For example, a backup of {A, B} with B still offline lists A.
                        DialogText = (_offlineSitesBackup.Except(OfflineSites).ToList()).NameWithHeader(AllSites) + PhoenixStrings.ConnectionReestalishedDialogMSAText;
                    }
                    else
                    {
                        DialogText = PhoenixStrings.ConnectionReestalishedDialogText;
                    }

                    SetButtons(_okButton);
                    break;

                case ConnectionLostDialogMode.NOT_CONNECTED:
                    DialogTitle = PhoenixStrings.ConnectionLostDialogTitle;
                    if (_loginManager.ConfigurationModel.UseMultipleSites)
                    {
                        // The backup is refreshed before the text is built, so a later switch to
                        // reestablished lists the sites that were offline at this point.
                        BackupOfflineSites();
                        DialogText = OfflineSites.NameWithHeader(AllSites) + PhoenixStrings.ConnectionLostDialogMSAText;
                    }
                    else
                    {
                        DialogText = PhoenixStrings.ConnectionLostDialogText;
                    }

                    DialogButtonModel[] buttons = { _logoffButton, _dismissButton };
                    SetButtons(buttons);
                    break;
            }
        }

        public List<SystemModel> OnlineSites
        {
            get
            {
                // Returns an empty list if the security manager, repository or connection store is
                // null.
                return _securityManager != null && _securityManager.Repository != null && _securityManager.Repository.ConnectionStore != null
                    ? _securityManager.Repository.ConnectionStore.GetConnectedSites().ToList()
                    : new List<SystemModel>();
            }
        }

        public List<SystemModel> AllSites
        {
            get
            {
                return _loginManager != null && _loginManager.ConfigurationModel != null && _loginManager.ConfigurationModel.Sites != null
                    ? _loginManager.ConfigurationModel.Sites.Select(s => s.ToSystemModel()).ToList()
                    : new List<SystemModel>();
            }
        }

        public List<SystemModel> OfflineSites
        {
            get
            {
                // Recomputed on every access. The configured sites minus the connected ones are
                // compared with SystemModelComparer, and only sites flagged to connect
                // automatically are kept. For example, configured A and B (both automatic) and C
                // (manual), with A connected, gives {B}.
                return AllSites.Except(OnlineSites, new SystemModelComparer()).Where(s => s.ConnectAutomatically).ToList();
            }
        }
        private void BackupOfflineSites()
        {
            _offlineSitesBackup.Clear();
            _offlineSitesBackup.AddRange(OfflineSites);
        }

        #endregion

        #region Dialog Activation and Auto-Dismissal

        public bool IsActive
        {
            get { return _isActive; }
            // Activating starts the connection check and, in reestablished mode, the auto-dismiss
            // countdown. Deactivating stops and disposes both timers.
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;

                    HandleCheckConnectionTimer();
                    HandleAutoDismissTimer();

                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }

        private void HandleCheckConnectionTimer()
        {
            if (IsActive)
            {
                // The timer is created lazily and fires once per Start (AutoReset false). The
                // elapsed handler starts it again for the next check.
                if (_checkConnectionTimer == null)
                {
                    _checkConnectionTimer = new System.Timers.Timer(CONNECTION_CHECK_INTERVAL_MS);
                    _checkConnectionTimer.Elapsed += CheckConnectionTimer_Elapsed;
                    _checkConnectionTimer.AutoReset = false;
                }

                _checkConnectionTimer.Start();
            }
            else if (_checkConnectionTimer != null)
            {
                // Detaches the handler and releases the timer. The next activation builds a new
                // one.
                _checkConnectionTimer.Stop();
                _checkConnectionTimer.Elapsed -= CheckConnectionTimer_Elapsed;
                _checkConnectionTimer.Dispose();
                _checkConnectionTimer = null;
            }
        }

        private void HandleAutoDismissTimer(bool forceStop = false)
        {
            // forceStop lets DoAutoDismiss tear the timer down even while the dialog is still
            // active and reestablished.
            if (!forceStop && IsActive && ViewMode == ConnectionLostDialogMode.CONNECTED)
            {
                // Start or restart the auto-dismiss timer.
                if (AUTO_DISMISS_INTERVAL_MS != null)
                {
                    // With an interval of 0, the dialog is dismissed right away. This can happen
                    // from inside the ViewMode setter.
                    if (AUTO_DISMISS_INTERVAL_MS.Value <= 0)
                    {
                        DoAutoDismiss();
                        Log.Info("Connection reestablished dialog auto-dismissed immediately because the interval is 0.");
                    }
                    else
                    {
                        if (_autoDismissTimer == null)
                        {
                            _autoDismissTimer = new System.Timers.Timer(AUTO_DISMISS_INTERVAL_MS.Value);
                            _autoDismissTimer.Elapsed += AutoDismissTimer_Elapsed;
                            _autoDismissTimer.AutoReset = false;
                        }

                        _autoDismissTimer.Start();

                        // Logs the interval in seconds; for example, 3000 ms logs 3.
                        Log.InfoFormat1("Connection reestablished dialog will auto-dismiss in {0} seconds.", AUTO_DISMISS_INTERVAL_MS.Value / 1000.0);
                    }
                }
                else
                {
                    Log.Info("Connection reestablished dialog will never auto-dismiss because the interval is null.");
                }
            }
            else if (_autoDismissTimer != null)
            {
                _autoDismissTimer.Stop();
                _autoDismissTimer.Elapsed -= AutoDismissTimer_Elapsed;
                _autoDismissTimer.Dispose();
                _autoDismissTimer = null;
            }
        }

        private void AutoDismissTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DoAutoDismiss();
        }

        /// <summary>
        /// Disposes the timer first, then checks the state again, because the dialog may have been
        /// closed or the connection lost again while the timer was pending. The OK command runs on
        /// the current Application's dispatcher, with Closeable as the target.
        /// </summary>
        private void DoAutoDismiss()
        {
            HandleAutoDismissTimer(true);

            if (IsActive && ViewMode == ConnectionLostDialogMode.CONNECTED)
            {
                DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => 
                    ExecuteButtonCommand(_okButton, Closeable));
            }
        }

        #endregion

        /// <summary>
        /// Passed to ExecuteButtonCommand when the dialog auto-dismisses. It stays null unless
        /// something outside this class assigns it.
        /// </summary>
        public ICloseable Closeable;
    }
}
