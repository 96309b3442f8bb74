/*
 * Backs the user menu of the main window: each RelayCommand opens a window, dialog or help page
 * through the window manager or help helper, and some commands are gated on the logged-in user. A
 * UserLoginMessage from Messenger.Default sets the site name display, starts loading the ISerUser
 * without awaiting it, reads the manage-exports permission and enables tag management. Once the
 * user arrives, the commands that depend on it re-query CanExecute and the user names are filled
 * in. A ConfigurationSavedMessage refreshes only the site name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Unity;
using Dranetia.Phoenix.Interfaces.User;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class UserViewModel : SeViewModelBase
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ILoginManager _loginManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISavedViewManager _savedViewManager;
        private readonly IHelpFilesHelper _helpFilesHelper;
        private readonly Dranetia.Phoenix.Shared.Util.ISecurityManager _securityManager;

        private string _userName;
        private string _friendlyName;
        private string _siteName;
        private bool _showSiteName;
        /// <summary>
        /// Loaded asynchronously after login and null until then; the saved views, view launcher
        /// and preferences commands check it in their CanExecute.
        /// </summary>
        private ISerUser _user;
        private bool _userCanManageExports;
        private bool _canManageTags = false;

        public UserViewModel(IWorkspaceManager workspaceManager, ILoginManager loginManager,
            IGlobalWindowManager globalWindowManager, ISavedViewManager savedViewManager, 
            IHelpFilesHelper helpFilesHelper, Dranetia.Phoenix.Shared.Util.ISecurityManager securityManager)
        {
            this._workspaceManager = workspaceManager;
            this._loginManager = loginManager;
            this._globalWindowManager = globalWindowManager;
            this._savedViewManager = savedViewManager;
            this._helpFilesHelper = helpFilesHelper;
            _securityManager = securityManager;

            // Commands are created before the user is known, so those gated on _user start
            // disabled until LoadUserObjectAsync raises CanExecuteChanged.
            ExitCommand = new RelayCommand<DependencyObject>(ExecuteExitCommand);
            SavedViewsCommand = new RelayCommand(ExecuteSavedViewsCommand, CanExecuteSavedViewsCommand);
            SavedViewLauncherCommand = new RelayCommand(ExecuteSavedViewLauncherCommand, CanExecuteSavedViewLauncherCommand);
            UserPreferencesCommand = new RelayCommand(ExecuteUserPreferencesCommand, CanShowPreferences);
            WorkstationConfigureCommand = new RelayCommand(ExecuteWorkstationConfigureCommand);
            LogOffCommand = new RelayCommand(ExecuteLogOffCommand, CanShowLogOff);
            KeyboardShortcutsCommand = new RelayCommand(ExecuteKeyboardShortcutsCommand);
            AboutMenuCommand = new RelayCommand(ExecuteAboutMenuCommand);
            ExportArchiveCommand = new RelayCommand(ExecuteExportArchiveCommand, CanShowExportArchiveWindow);
            HelpMenuCommand = new RelayCommand(ExecuteHelpMenuCommand);
            ManageTagsCommand = new RelayCommand(ExecuteManageTagsCommand);
            EventViewerCommand = new RelayCommand(ExecuteEventViewerCommand);

            // Registered on the default messenger with this instance as recipient, so logins and
            // configuration saves reach it while it stays registered.
            Messenger.Default.Register<UserLoginMessage>(this, UserLoginMessageReceived);
            Messenger.Default.Register<ConfigurationSavedMessage>(this, ConfigurationSavedMessageReceived);
        }

        public RelayCommand<DependencyObject> ExitCommand { get; private set; }

        public RelayCommand LogOffCommand { get; private set; }

        public RelayCommand UserPreferencesCommand { get; private set; }

        public RelayCommand WorkstationConfigureCommand { get; private set; }

        public RelayCommand AboutMenuCommand { get; private set; }

        public RelayCommand HelpMenuCommand { get; private set; }

        public RelayCommand KeyboardShortcutsCommand { get; private set; }

        public RelayCommand ExportArchiveCommand { get; private set; }

        public RelayCommand SavedViewsCommand { get; private set; }

        public RelayCommand SavedViewLauncherCommand { get; private set; }

        public RelayCommand ManageTagsCommand { get; private set; }

        public ICommand EventViewerCommand { get; }

        public string UserName
        {
            get { return this._userName; }
            // Raises the change notification on every assignment, even with an equal value;
            // SiteName below notifies only on a real change.
            private set
            {
                this._userName = value;
                NotifyPropertyChanged("UserName");
            }
        }

        public string FriendlyName
        {
            get { return _friendlyName; }
            private set
            {
                _friendlyName = value; 
                NotifyPropertyChanged("FriendlyName");
            }
        }

        public string SiteName
        {
            get { return _siteName; }
            private set
            {
                if (_siteName != value)
                {
                    _siteName = value;
                    NotifyPropertyChanged("SiteName");
                }
            }
        }

        public bool ShowSiteName
        {
            get { return _showSiteName; }
            private set
            {
                _showSiteName = value;
                NotifyPropertyChanged("ShowSiteName");
            }
        }

        public bool ShowSourceNames
        {
            get
            {
                // Reads through to the workspace manager's shared preferences object and reports
                // false while no preferences are loaded; the setter writes back into that same
                // object.
                return _workspaceManager.UserPreferences == null ? false
                    : _workspaceManager.UserPreferences.ShowSourceNames;
            }
            set
            {
                if (_workspaceManager.UserPreferences.ShowSourceNames != value)
                {
                    _workspaceManager.UserPreferences.ShowSourceNames = value;
                    NotifyPropertyChanged("ShowSourceNames");
                }
            }
        }

        public bool ShowViewLauncherLink
        {
            get
            {
                // Computed on each read with no change notification of its own, so bindings see a
                // new value only when they re-read it.
                return _loginManager.ConfigurationModel.UseMultipleSites ||
                    SavedViewManager.HasLaunchRemoteViewsPermissions;
            }
        }

        public bool ShowThumbnailsInInfoPanels
        {
            get
            {
                return _workspaceManager.UserPreferences == null ? false
                    : _workspaceManager.UserPreferences.ShowThumbnailsInInfoPanels;
            }
            set
            {
                if (_workspaceManager.UserPreferences.ShowThumbnailsInInfoPanels != value)
                {
                    _workspaceManager.UserPreferences.ShowThumbnailsInInfoPanels = value;
                    NotifyPropertyChanged("ShowThumbnailsInInfoPanels");
                }
            }
        }

        public bool UserCanManageExports
        {
            get { return _userCanManageExports; }
            set
            {
                if (_userCanManageExports != value)
                {
                    _userCanManageExports = value;
                    NotifyPropertyChanged("UserCanManageExports");
                }
            }
        }

        public bool CanManageTags
        {
            get { return _canManageTags; }
            // Goes through the base class Set; UserLoginMessageReceived sets it to true on each
            // login.
            set { Set(ref _canManageTags, value, false); }
        }

        public bool IsEventViewerEnabled { get; private set; }

        private void ExecuteExitCommand(DependencyObject sender)
        {
            Window senderWindow = null;

            if (sender != null)
            {
                // Window.GetWindow finds the window hosting the element; a null sender leaves
                // senderWindow null for the exit prompt.
                senderWindow = Window.GetWindow(sender);
            }

            _globalWindowManager.PromptToExitApplication(senderWindow);
        }

        #region Saved View Commands

        private bool CanExecuteSavedViewsCommand()
        {
            // Needs a loaded user who is not a local admin; the launcher below needs only a loaded
            // user.
            return _user != null && !_user.IsLocalAdmin;
        }

        private void ExecuteSavedViewsCommand()
        {
            _globalWindowManager.ShowSavedViewsWindow();
        }

        private bool CanExecuteSavedViewLauncherCommand()
        {
            return _user != null;
        }

        private async void ExecuteSavedViewLauncherCommand()
        {
            bool hasDestinations;
            // First checks the devices already held by the repository for a monitor; a null
            // resource list counts as none.
            hasDestinations = _securityManager.Repository.Devices.Resources?.Any(dev => dev.DeviceType == DeviceType.Monitor) ?? false;
            if (!hasDestinations)
            {
                // Only when no monitor is cached, fetch the UI and monitor devices asynchronously;
                // any device at all then counts as a destination.
                try
                {
                    var destDevices = await _securityManager.Repository.Devices.GetUiAndMonitorDevicesAsync();
                    hasDestinations = destDevices.Any();
                }
                catch (Exception e)
                {
                    // A failed fetch is logged at debug level and the command ends without any
                    // dialog.
                    Log.DebugException(e);
                    return;
                }
            }
            if (!hasDestinations)
            {
                // No destination was found either way, so show an error dialog instead of opening
                // the launcher.
                ErrorDialogViewModel errorVm = new ErrorDialogViewModel(PhoenixStrings.ErrorLabel, PhoenixStrings.NoDestinationsFound, null);
                _globalWindowManager.ShowErrorDialog(errorVm);
                return;
            }

            _globalWindowManager.ShowSavedViewLauncherWindow(SavedViewLauncherPosition.PRIME);
        }

        #endregion

        private void ExecuteUserPreferencesCommand()
        {
            var vm = ViewModelLocator.LocateViewModel<UserPreferencesWindowViewModel>();
            // The preferences window receives the loaded user, which may still be null when a
            // multi-site configuration enables the command before the user loads.
            vm.User = _user;
            _globalWindowManager.ShowUserPreferencesWindow(vm);
        }

        private void ExecuteWorkstationConfigureCommand()
        {
            bool? dialogResult = null;
            // Local admins and multi-site configurations skip the admin login; everyone else must
            // pass the local admin login dialog first.
            if ((_securityManager.SerUser?.IsLocalAdmin ?? false) ||
                _loginManager.ConfigurationModel.UseMultipleSites)
            {
                dialogResult = true;
            }
            else
            {
                var vm = ViewModelLocator.LocateViewModel<AdminLoginWindowViewModel>();
                dialogResult = _globalWindowManager.ShowLocalAdminLoginDialog(vm);
            }

            // Only a dialog result of true opens the configuration window; false or null does
            // nothing.
            if (dialogResult.HasValue && dialogResult.GetValueOrDefault())
            {
                var vm = ViewModelLocator.LocateViewModel<ConfigureWorkstationWindowViewModel>();
                _globalWindowManager.ShowConfigureWorkstationWindow(vm);
            }
        }

        private void ExecuteLogOffCommand()
        {
            _globalWindowManager.PromptToLogOff();
        }

        private void ExecuteKeyboardShortcutsCommand()
        {
            _helpFilesHelper.ShowKeyboardShortcutsHelp();
        }

        private void ExecuteHelpMenuCommand()
        {
            _helpFilesHelper.ShowHelpMenuHelp();
        }

        private void ExecuteAboutMenuCommand()
        {
            _globalWindowManager.ShowAboutWindow();
        }

        private void ExecuteExportArchiveCommand()
        {
            _globalWindowManager.ShowExportArchiveWindow();
        }

        private bool CanShowExportArchiveWindow()
        {
            return true;
        }

        private void ExecuteManageTagsCommand()
        {
            
            // A FolderTagsViewModel is resolved from the Unity container on every invocation and
            // wrapped in a new window view model with a null first argument.
            var viewModel = ViewModelLocator.Container.Resolve<FolderTagsViewModel>();
            var winVm = new TagsWindowViewModel(null, _securityManager, _globalWindowManager, viewModel);
            _globalWindowManager.ShowTagsWindow(winVm);
        }

        private void ExecuteEventViewerCommand()
        {
            _globalWindowManager.ShowEventViewerWindow();
        }

        public void UserLoginMessageReceived(UserLoginMessage notificationMessage)
        {
            // Ignores a null message and logins where the login manager has no current user yet.
            if (notificationMessage == null || _loginManager.CurrentUser == null)
            {
                return;
            }

            // Local admins never see a site name; SiteName itself keeps whatever value it had.
            if (_loginManager.CurrentUser.IsLocalAdmin)
            {
                ShowSiteName = false;
            }
            else
            {
                // Other users get the current site's alias, shown only when multiple sites are
                // available.
                SiteName = _loginManager.ConfigurationModel.CurrentSite.ServerAlias;
                ShowSiteName = _loginManager.ConfigurationModel.MultipleSitesAvailable;
            }

            // Not awaited: the user name and _user are set later, so commands depending on _user
            // stay disabled until it completes (and are re-raised then).
            LoadUserObjectAsync(notificationMessage.SerenitySystem);
            // Runs while the user load is still pending, since it reads permissions from the
            // security manager rather than from _user.
            SetManageExportsPermission();
            CanManageTags = true;
        }

        public void ConfigurationSavedMessageReceived(ConfigurationSavedMessage message)
        {
            // CurrentSite may be null here, which clears SiteName to null.
            SiteName = _loginManager.ConfigurationModel.CurrentSite?.ServerAlias;
        }

        private async void LoadUserObjectAsync(ISerSystem serenitySystem)
        {
            // With no system to ask, nothing changes and UserName keeps its previous value.
            if (serenitySystem != null)
            {
                try
                {
                    _user = await serenitySystem.GetUserAsync();
                    // The commands that wait for the user are told (MvvmLight 5's RelayCommand).
                    SavedViewsCommand.RaiseCanExecuteChanged();
                    SavedViewLauncherCommand.RaiseCanExecuteChanged();
                    UserPreferencesCommand.RaiseCanExecuteChanged();
                    // If GetUserAsync returned null, reading Name throws and the catch below sets
                    // UserName to None.
                    UserName = _user.Name;
                    FriendlyName = _user.FriendlyName;

                    // An empty or null name is replaced with Unknown after FriendlyName is set.
                    if (String.IsNullOrEmpty(_user.Name))
                    {
                        UserName = "Unknown";
                    }
                }
                catch (Exception)
                {
                    // Any failure, including one from the awaited call, shows None; the method is
                    // async void, so this catch is the only place a failure is handled.
                    UserName = "None";
                }
            }
        }

        private bool CanShowPreferences()
        {
            // Allowed for a loaded non-admin user, or in a multi-site configuration even before
            // the user loads.
            return (_user != null && !_user.IsLocalAdmin)
                || _loginManager.ConfigurationModel.UseMultipleSites;
        }

        private bool CanChangePassword()
        {
            return _user != null && _user.CanChangePassword();
        }

        private bool CanShowLogOff()
        {
            return true;
        }

        private void SetManageExportsPermission()
        {
            // Defaults to false: any exception from the permission check is logged at debug level
            // and denies the permission.
            var manageExportsPermission = false;
            try
            {
                manageExportsPermission = _securityManager.SerSystem.HasManageExportsPermission();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            // The setter raises a change notification only when the value differs.
            UserCanManageExports = manageExportsPermission;
        }

        public ISavedViewManager SavedViewManager
        {
            get { return _savedViewManager; }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from builds without the DEBUG
        /// symbol.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void EnabledEventViewerInDebugMode()
        {
            IsEventViewerEnabled = true;
        }
    }
}
