/*
 * Backs a dialog for global password-expiration settings: LoadCommand fetches the current auth
 * configuration from the client service into two bindable properties, and DoneCommand hands this
 * view model back to the service to save them. IsLoading and IsDoneInProgress are set while each
 * async command runs and are cleared in finally. Failures are logged and shown through the window
 * manager's error dialog rather than thrown. When the save call doesn't throw, a LoadUsersMessage
 * goes out through the messenger, and the window is closed whether or not the save succeeded.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class GlobalUserSettingsWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serenityClientService;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IMessenger _messenger;
        private bool _isLoading;
        private bool _isDoneInProgress;
        /// <summary>
        /// These defaults (enabled, 90 days) stay in effect until the load command replaces them
        /// with the server's values.
        /// </summary>
        private bool _isPasswordExpirationEnabled = true;
        private int _passwordExpirationDays = 90;

        public GlobalUserSettingsWindowViewModel(
            ISerenityClientService serenityClientService,
            IGlobalWindowManager windowMgr,
            IMessenger messenger)
        {
            _windowMgr = windowMgr;
            _serenityClientService = serenityClientService;
            LoadCommand = new AsyncDelegateCommand(ExecuteLoadGlobalUserSettingsCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            DoneCommand = new AsyncDelegateCommand<ICloseable>(ExecuteDoneCommand);
            _messenger = messenger;
        }

        public IAsyncCommand LoadCommand { get; private set; }
        public RelayCommand<ICloseable> CancelCommand { get; private set; }
        public IAsyncCommand<ICloseable> DoneCommand { get; private set; }

        public bool IsPasswordExpirationEnabled
        {
            get { return _isPasswordExpirationEnabled; }
            set { Set(ref _isPasswordExpirationEnabled, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { Set(ref _isLoading, value); }
        }

        public bool IsDoneInProgress
        {
            get { return _isDoneInProgress; }
            set { Set(ref _isDoneInProgress, value); }
        }

        public int PasswordExpirationDays
        {
            get { return _passwordExpirationDays; }
            set { Set(ref _passwordExpirationDays, value); }
        }

        private async Task ExecuteLoadGlobalUserSettingsCommand()
        {
            IsLoading = true;

            try
            {
                ISerConfigAuth configAuth = await _serenityClientService.GetConfigAuthAsync();
                PasswordExpirationDays = configAuth.PasswordExpirationDays;
                IsPasswordExpirationEnabled = configAuth.PasswordExpirationEnabled;
            }
            catch (Exception e)
            {
                Log.Error("Error while loading global user settings.", e);
                _windowMgr.ShowErrorDialog(
                    PhoenixStrings.FailedDialogTitle,
                    PhoenixStrings.GlobalUserSettingsLoadError);
            }
            finally
            {
                // Cleared in finally so that a failed load doesn't leave the view in the loading
                // state.
                IsLoading = false;
            }
        }

        private void ExecuteCancelCommand(ICloseable windowProvider)
        {
            // Sets the result to false and closes without calling the service, so nothing is
            // saved.
            windowProvider.DialogResult = false;
            windowProvider.Close();
        }

        private async Task ExecuteDoneCommand(ICloseable windowProvider)
        {
            IsDoneInProgress = true;

            try
            {
                // The view model itself is passed as the argument, carrying the bound values as
                // edited in the dialog.
                bool result = await _serenityClientService.UpdateConfigAuthAsync(this);

                // A false result shows the error dialog but doesn't stop the flow: the reload
                // message below is still sent and the window still closes.
                if (!result)
                {
                    Log.Error("Could not update global user settings.");
                    HandleExecuteDoneCommandError();
                }

                // Reload users so to force all user's to adopt global password expiration settings.  
                _messenger.Send(new Messages.LoadUsersMessage());
            }
            catch (Exception e)
            {
                Log.Error("Error while updating global user settings.", e);
                HandleExecuteDoneCommandError();
            }
            finally
            {
                // Runs after success, a false result and an exception alike, so the dialog closes
                // even after a failed save; the null check lets the command run without a window.
                IsDoneInProgress = false;
                windowProvider?.Close();
            }
        }

        private void HandleExecuteDoneCommandError()
        {
            _windowMgr.ShowErrorDialog(
                PhoenixStrings.FailedDialogTitle,
                PhoenixStrings.GlobalUserSettingsUpdateError);
        }
    }
}
