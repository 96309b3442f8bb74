/*
 * Backs a user-preferences dialog whose settings read and write straight through to the workspace
 * manager's UserPreferences object, so edits change that shared object at once. Closing the window
 * saves the client data through the workspace manager. Password change is offered only when a user
 * is set and that user allows it, and the password section is hidden in multi-site mode. Browse
 * picks the snapshot folder, and reset turns all warning messages back on and then confirms.
 */
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Shared.Dialogs;
using System.Windows.Forms;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class UserPreferencesWindowViewModel : SeViewModelBase
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ILoginManager _loginManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private ISerUser _user;

        public UserPreferencesWindowViewModel(IWorkspaceManager workspaceManager, IGlobalWindowManager globalWindowManager,
            ILoginManager loginManager, ISchedulerFactory schedulerFactory)
        {
            _workspaceManager = workspaceManager;
            _globalWindowManager = globalWindowManager;
            _loginManager = loginManager;
            _schedulerFactory = schedulerFactory;

            ChangePasswordCommand = new RelayCommand(ExecuteChangePasswordCommand, CanChangePassword);
            ResetWarningsCommand = new RelayCommand(ExecuteResetWarningsCommand);
            BrowseCommand = new RelayCommand(ExecuteBrowseCommand);
            WindowClosingCommand = new RelayCommand<CancelEventArgs>(ExecuteWindowClosingCommand);
            DoneCommand = new RelayCommand<ICloseable>(ExecuteDoneCommand);
        }

        /// <summary>
        /// The password command's CanExecute and the permission warning both read this user; a null
        /// user counts as unable to change the password.
        /// </summary>
        public ISerUser User
        {
            get => _user;
            set
            {
                _user = value;
                base.NotifyPropertyChanged(nameof(User));
            }
        }

        /// <summary>
        /// No backing field: reads and writes go to the workspace manager, so setting this swaps
        /// the preferences object the workspace uses.
        /// </summary>
        public ISerPhxUserPreferences UserPreferences
        {
            get => _workspaceManager.UserPreferences;
            set
            {
                _workspaceManager.UserPreferences = value;
                base.NotifyPropertyChanged(nameof(UserPreferences));
            }
        }

        /// <summary>
        /// Reads and writes SnapshotFolderPath on the current preferences. Raising FolderPath lets
        /// the bound field update after Browse sets it.
        /// </summary>
        public string FolderPath
        {
            get => UserPreferences.SnapshotFolderPath ;
            set
            {
                UserPreferences.SnapshotFolderPath  = value;
                base.NotifyPropertyChanged(nameof(FolderPath));
            }
        }

        /// <summary>
        /// True exactly when CanChangePassword is false, including when no user is set.
        /// </summary>
        public bool IsPasswordPermissionWarningVisible => !CanChangePassword();

        /// <summary>
        /// Hidden whenever the login configuration uses multiple sites.
        /// </summary>
        public bool IsPasswordSectionVisible => !_loginManager.ConfigurationModel.UseMultipleSites;

        public bool ShowTimeInWindow
        {
            get => UserPreferences.ShowTimeInWindow;
            set
            {
                UserPreferences.ShowTimeInWindow = value;
                // Also switches the shared LiveClock instance, so the clock appears or disappears
                // at once and does not wait for a restart.
                LiveClock.Instance.IsEnabled = value;
            }
        }

        private bool CanChangePassword()
        {
            return (_user != null && _user.CanChangePassword());
        }

        public RelayCommand<UserPreferences> ChangeSectionCommand { get; private set; }

        public RelayCommand ChangePasswordCommand { get; private set; }

        public RelayCommand ResetWarningsCommand { get; private set; }

        public RelayCommand BrowseCommand { get; private set; }

        public RelayCommand<CancelEventArgs> WindowClosingCommand { get; private set; }

        public RelayCommand<ICloseable> DoneCommand { get; private set; }

        private void ExecuteChangePasswordCommand()
        {
            // A new view model is built on each click with the current user and scheduler factory.
            ChangePasswordWindowViewModel viewModel = new ChangePasswordWindowViewModel(_schedulerFactory, _user, true);
            _globalWindowManager.ShowChangePasswordWindow(viewModel);
        }

        private void ExecuteResetWarningsCommand()
        {
            // Warnings are turned back on before the confirmation is shown, so they are already
            // reset when the user sees it.
            _workspaceManager.EnableAllWarningMessages();
            _globalWindowManager.ShowConfirmationDialog(
                new ConfirmationDialogViewModel(
                    PhoenixStrings.ResetWarningsButton,
                    PhoenixStrings.ResetWarningsConfirmationText,
                    true,
                    new DialogButtonDefault()));
        }

        private void ExecuteBrowseCommand()
        {
            var dialog = new FolderBrowserDialog();
            var result = dialog.ShowDialog();
            // Only OK updates the path; cancelling leaves the current folder unchanged.
            if (result == DialogResult.OK)
            {
                FolderPath = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// The CancelEventArgs is not used, so the close is never cancelled; the save is started
        /// and awaited inside this handler.
        /// </summary>
        private async void ExecuteWindowClosingCommand(CancelEventArgs obj)
        {
            await _workspaceManager.SaveClientDataObject();
        }

        private void ExecuteDoneCommand(ICloseable closable)
        {
            // The window arrives as the command parameter; a null parameter does nothing.
            closable?.Close();
        }
    }
}
