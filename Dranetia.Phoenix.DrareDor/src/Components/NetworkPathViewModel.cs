/*
 * View model behind the network path view: it holds the current INetworkPathInfo, shows the
 * password only as a fixed mask, and runs an optional connection test through a callback supplied
 * on that info. Three boolean flags (in progress, completed, result) hold the test state. Any
 * change of path, password or info resets them and re-queries the test command's CanExecute. The
 * real password is read from an IHaveMaskedText provider that only reaches this class through
 * PasswordEnterCommand. Until that command runs, Password and the test use no password.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Components
{
    public class NetworkPathViewModel : CommonViewModelBase
    {
        #region Fields

        /// <summary>
        /// Milliseconds each result dialog stays open: 3000 becomes
        /// TimeSpan.FromMilliseconds(3000), three seconds.
        /// </summary>
        private const int AUTODISMISS_CONFIRMATION_DURATION = 3000;

        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _windowMgr;
        private INetworkPathInfo _networkInfo;
        /// <summary>
        /// Set only by ExecutePasswordEnterCommand. It stays null until then, so Password returns
        /// an empty string and ClearNetworkPassword does nothing to any box.
        /// </summary>
        private IHaveMaskedText _passwordProvider;
        private readonly ISchedulerFactory _schedulerFactory;

        private bool _isConnectionTestInProgress;
        private bool _isConnectionTestCompleted;
        private bool _connectionTestResult;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkPathViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, ISchedulerFactory schedulerFactory)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;

            NetworkPathEnterCommand =
                new RelayCommand(ExecuteNetworkPathEnterCommand);
            PasswordEnterCommand =
                new RelayCommand<IHaveMaskedText>(ExecutePasswordEnterCommand);
            TestPathConnectionCommand =
                new AsyncDelegateCommand(ExecuteTestPathConnectionCommand, CanExecuteTestPathConnectionCommand);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Command to handle Network Path Enter key
        /// </summary>
        public RelayCommand NetworkPathEnterCommand { get; private set; }

        /// <summary>
        /// Command to handle Password Enter key
        /// </summary>
        public RelayCommand<IHaveMaskedText> PasswordEnterCommand { get; private set; }

        /// <summary>
        /// Command to test Path Connection
        /// </summary>
        public AsyncDelegateCommand TestPathConnectionCommand { get; private set; }

        /// <summary>
        /// Gets or sets the network information for this view model
        /// </summary>
        public INetworkPathInfo NetworkInfo
        {
            get => _networkInfo;
            set
            {
                // A reference check, so assigning an equal but distinct info object still counts
                // as a change and resets the test state.
                if (!ReferenceEquals(_networkInfo, value))
                {
                    _networkInfo = value;

                    NotifyPropertyChanged(nameof(NetworkInfo));
                    // A new info object may carry a different stored-password flag and path, so
                    // the mask is re-notified and any earlier test result is cleared.
                    NotifyPasswordChanged();
                }
            }
        }

        /// <summary>
        /// Gets the password as obscured for use in binding the view
        /// </summary>
        public string PasswordObscured
        {
            get
            {
                if (NetworkInfo?.IsNetworkPasswordExists ?? false)
                {
                    // A fixed mask shown whenever a password is stored, so the view never reflects
                    // the real password or its length.
                    return "••••••••";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the password, used to pass to outer logic
        /// </summary>
        public string Password
        {
            get { return _passwordProvider?.MaskedText ?? string.Empty; }
        }

        /// <summary>
        /// Gets whether the network specified is valid or not
        /// </summary>
        public bool IsValidNetworkInfo
        {
            get { return !string.IsNullOrEmpty(NetworkInfo?.NetworkPath); }
        }

        /// <summary>
        /// Gets whether connection test is available or not
        /// </summary>
        public bool IsConnectionTestAvailable
        {
            get { return NetworkInfo?.TestPathConnectionCallback != null; }
        }

        /// <summary>
        /// Gets or sets whether the connection test is in progress or not
        /// </summary>
        public bool IsConnectionTestInProgress
        {
            get => _isConnectionTestInProgress;
            set
            {
                // Set reports whether the value changed, so the command's CanExecute is re-queried
                // only on real changes. Marking a test as in progress this way disables the
                // command while it runs.
                if (Set(ref _isConnectionTestInProgress, value))
                {
                    RefreshConnectionTestState();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the connection test is completed or not
        /// </summary>
        public bool IsConnectionTestCompleted
        {
            get => _isConnectionTestCompleted;
            set
            {
                if (Set(ref _isConnectionTestCompleted, value))
                {
                    RefreshConnectionTestState();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the connection test result is success or not
        /// </summary>
        public bool ConnectionTestResult
        {
            get => _connectionTestResult;
            // No state refresh here: the result only matters once IsConnectionTestCompleted is
            // set.
            set => Set(ref _connectionTestResult, value);
        }

        #endregion

        #region Private methods

        private void NotifyPasswordChanged()
        {
            NotifyPropertyChanged(nameof(PasswordObscured));
            // Passing true clears both progress flags, so a result shown for the old password or
            // info disappears.
            RefreshConnectionTestState(true);
        }

        #endregion

        #region Public methods

        public override void Cleanup()
        {
            // The password is cleared before base cleanup runs, while the provider is still
            // reachable.
            ClearNetworkPassword();

            base.Cleanup();
        }

        public void ClearNetworkPassword()
        {
            _passwordProvider?.Clear();
            // Notifies even when no provider is known yet, so the mask and test state are still
            // refreshed.
            NotifyPasswordChanged();
        }

        #endregion

        #region COMMANDS

        private void ExecuteNetworkPathEnterCommand()
        {
            // Entering a new path invalidates any earlier test outcome and re-evaluates whether
            // the test can run.
            RefreshConnectionTestState(true);
        }

        private void ExecutePasswordEnterCommand(IHaveMaskedText passwordProvider)
        {
            // The view passes its password box here. That is the only way this class obtains the
            // password source.
            _passwordProvider = passwordProvider;
            RefreshConnectionTestState(true);
        }

        /// <summary>
        /// Determines whether TestPathConnectionCommand can execute
        /// </summary>
        private bool CanExecuteTestPathConnectionCommand()
        {
            // Raised on every CanExecute query, so bindings to IsConnectionTestAvailable pick up a
            // callback that appeared on NetworkInfo without notification of its own.
            NotifyPropertyChanged(nameof(IsConnectionTestAvailable));
            // The test runs only when a callback exists, no test is already running and the path
            // is non-empty.
            return IsConnectionTestAvailable && !IsConnectionTestInProgress && IsValidNetworkInfo;
        }

        /// <summary>
        /// Executes test path connection path
        /// </summary>
        private async Task ExecuteTestPathConnectionCommand()
        {
            try
            {
                // Order matters: the old outcome is cleared before InProgress is set. Setting
                // InProgress also raises CanExecuteChanged, which disables the command for the
                // duration.
                IsConnectionTestCompleted = false;
                ConnectionTestResult = false;
                IsConnectionTestInProgress = true;

                // An empty user name or password is sent as null rather than as an empty string.
                string userName = null;
                string password = null;
                if (!string.IsNullOrEmpty(NetworkInfo?.NetworkUserName))
                {
                    userName = NetworkInfo?.NetworkUserName;
                }

                if (!string.IsNullOrEmpty(_passwordProvider?.MaskedText))
                {
                    password = _passwordProvider?.MaskedText;
                }

                NetworkStorageInfoModel networkInfo =
                    new NetworkStorageInfoModel(NetworkInfo?.NetworkPath, userName, password);
                // With no callback the outcome is false, so the failure dialog is shown. For
                // example, if NetworkInfo is null, both null-conditionals fall back to
                // Task.FromResult(false).
                ConnectionTestResult = await (NetworkInfo?.TestPathConnectionCallback?.Invoke(networkInfo) ?? Task.FromResult(false));
                if (ConnectionTestResult)
                {
                    _windowMgr.ShowAutoDismissConfirmationDialog(
                        new AutoDismissConfirmationViewModel(
                            PhoenixStrings.ConnectionTestSuccessfulDialogTitle,
                            null,
                            TimeSpan.FromMilliseconds(AUTODISMISS_CONFIRMATION_DURATION),
                            _schedulerFactory)
                        {
                            DialogStatus = DialogStatus.Accepted
                        });
                }
                else
                {
                    // The failure message is wrapped in blank lines. The success dialog has no
                    // message at all.
                    _windowMgr.ShowAutoDismissConfirmationDialog(
                        new AutoDismissConfirmationViewModel(
                            PhoenixStrings.ConnectionTestFailedDialogTitle,
                            Environment.NewLine + PhoenixStrings.ConnectionTestFailedDialogMessage + Environment.NewLine,
                            TimeSpan.FromMilliseconds(AUTODISMISS_CONFIRMATION_DURATION),
                            _schedulerFactory)
                        {
                            DialogStatus = DialogStatus.Canceled
                        });
                }
            }
            finally
            {
                // Runs even if the callback throws, so the command is re-enabled and the test
                // counts as completed whatever happens.
                IsConnectionTestInProgress = false;
                IsConnectionTestCompleted = true;
            }
        }

        /// <summary>
        /// With resetState false it only re-queries CanExecute. With true it first clears both
        /// progress flags, each of which re-queries through its own setter.
        /// </summary>
        private void RefreshConnectionTestState(bool resetState = false)
        {
            if (resetState)
            {
                IsConnectionTestInProgress = false;
                IsConnectionTestCompleted = false;
            }
            TestPathConnectionCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
