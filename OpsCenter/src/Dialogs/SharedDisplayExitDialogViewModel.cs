/*
 * Drives the dialog shown when leaving shared display mode. A one-second periodic action counts
 * down from 30 and updates the countdown text on each tick. When the count reaches zero, the
 * dialog closes itself. Before then, the user can log in with local admin credentials to open the
 * workstation configuration window, exit the application, or cancel. A successful login, cancel,
 * timeout and Cleanup all go through CloseDialog, which clears IsDialogOpened and stops the timer.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class SharedDisplayExitDialogViewModel : SeViewModelBase
    {
        /// <summary>
        /// Number of seconds before the dialog closes on its own; it is also the first value shown
        /// in the countdown text.
        /// </summary>
        private const int RETURN_COUNT_START = 30;

        /// <summary>
        /// Starts as an empty disposable and is set to null once disposed, so CloseDialog can run
        /// more than once without disposing twice.
        /// </summary>
        private IDisposable _scheduledAction = Disposable.Empty;
        private readonly IScheduler _scheduler;
        private readonly ILoginManager _loginManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISharedDisplayApplicationLifecycle _sharedDisplayAppLifecycle;
        private readonly IMessenger _messenger;
        private readonly IShutdownManager _shutdownManager;
        /// <summary>
        /// Starts true and is only ever set to false, through CloseDialog.
        /// </summary>
        private bool _isDialogOpened = true;
        private int returnCount;
        private string _localAdminUsername;
        private string _returningToSharedDisplayModeCountdownText;

        public RelayCommand<IHaveMaskedText> LocalLoginCommand { get; private set; }
        public RelayCommand ExitApplicationCommand { get; private set; }
        public RelayCommand CancelCommand { get; }

        public SharedDisplayExitDialogViewModel(ILoginManager loginManager, IGlobalWindowManager globalWindowManager, ISchedulerFactory schedulerFactory, ISharedDisplayApplicationLifecycle sharedDisplayAppLifecycle, IMessenger messenger, IShutdownManager shutdownManager)
        {
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            _scheduler = schedulerFactory.GetUIScheduler();
            _sharedDisplayAppLifecycle = sharedDisplayAppLifecycle;
            _messenger = messenger;
            _shutdownManager = shutdownManager;
            returnCount = RETURN_COUNT_START;
            ReturningToSharedDisplayModeCountdownText = string.Format(PhoenixStrings.ReturningToSharedDisplayMode, returnCount);
            LocalLoginCommand = new RelayCommand<IHaveMaskedText>(ExecuteLocalLoginCommand);
            ExitApplicationCommand = new RelayCommand(ExecuteExitApplicationCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);

            // Trace: the first tick, one second in, takes the count from 30 to 29 and shows 29.
            // The thirtieth tick reaches 0 and closes the dialog instead of showing 0.
            _scheduledAction = Scheduler.SchedulePeriodic(_scheduler, TimeSpan.FromSeconds(1), () =>
            {
                returnCount--;

                if (returnCount <= 0)
                {
                    CloseDialog();
                }
                else
                {
                    ReturningToSharedDisplayModeCountdownText = string.Format(PhoenixStrings.ReturningToSharedDisplayMode, returnCount);
                }
            });
        }

        public ILoginManager LoginManager
        {
            get { return _loginManager; }
        }

        public string ReturningToSharedDisplayModeCountdownText
        {
            get
            {             
                return _returningToSharedDisplayModeCountdownText;
            }
            set 
            { 
                _returningToSharedDisplayModeCountdownText = value;
                NotifyPropertyChanged(nameof(ReturningToSharedDisplayModeCountdownText));
            }
        }

        public string LocalAdminUsername
        {
            get { return _localAdminUsername; }
            set
            {
                _localAdminUsername = value;
                NotifyPropertyChanged(nameof(LocalAdminUsername));
            }
        }

        private void ExecuteLocalLoginCommand(IHaveMaskedText passwordProvider)
        {
            if (passwordProvider != null)
            {
                var localAdminPassword = passwordProvider.MaskedText;
                // A null password provider does nothing. Valid admin credentials show the
                // configuration window before this dialog closes. Wrong credentials show a failure
                // message and leave the dialog and countdown running.
                if (_loginManager.IsAdminCredentials(LocalAdminUsername, localAdminPassword))
                {
                    var vm = ViewModelLocator.LocateViewModel<ConfigureWorkstationWindowViewModel>();
                    _globalWindowManager.ShowConfigureWorkstationWindow(vm);
                    CloseDialog();
                }
                else
                {
                    ShowLoginFailedMessage();
                }
            }
        }

        private void ExecuteExitApplicationCommand()
        {
            // Marks the shutdown as user-initiated before requesting exit. IsDialogOpened and the
            // timer are left as they are.
            _sharedDisplayAppLifecycle.UpdateUserInitiatedShutdown(true);
            _shutdownManager.RequestExitApplication(true);
        }

        private void ExecuteCancelCommand()
        {
            CloseDialog();
        }

        private async Task Logout()
        {
            await _shutdownManager.RequestLogoffApplication(true, LoginViewState.LoginCredentials);
        }

        private void ShowLoginFailedMessage()
        {
            // The only button is a cancel-style OK button with no command, so the message can just
            // be dismissed. A null owner window is passed.
            _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.LoginFailedDialogTitle,
                                                                PhoenixStrings.WorkstationConfigLoginFailedDialogMessage,
                                                                new DialogButtonCancel(PhoenixStrings.OkButton, null)), (ISerWindow)null);
        }

        private void CloseDialog()
        {
            // The flag is cleared first, then the periodic action is stopped. The null check and
            // the null assignment make repeated calls harmless, for example a final tick followed
            // by Cleanup.
            IsDialogOpened = false;
            if (_scheduledAction != null)
                _scheduledAction.Dispose();
            _scheduledAction = null;
        }

        public override void Cleanup()
        {
            // Stops the countdown when the view model is cleaned up, so the periodic action does
            // not keep firing.
            CloseDialog();
            base.Cleanup();
        }

        public bool IsDialogOpened
        {
            get { return _isDialogOpened; }
            private set { Set(ref _isDialogOpened, value); }
        }
    }
}
