/*
 * Drives a user and role management tab: it shows the server's users and roles as sorted, filtered
 * views over the master lists held by the user and role managers, and turns the tab's commands
 * into dialogs and server calls. After each dialog or server call, the local lists and selection
 * are patched to match. LoadingListCount and the two in-progress flags feed IsLoadingMasterList
 * and the CanUpdate/CanDelete properties, and their setters raise change notices for those derived
 * values. Every user or role load cancels the previous load's token before paging in fresh data,
 * so only the newest load moves the selection. Filter text changes are debounced, then refresh a
 * view and reselect; a site change resets the permission schema, and a LoadUsersMessage triggers a
 * full Reload until Cleanup unregisters everything.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    /// <summary>
    /// Holds the selection for both lists and the permission schema shown for the selected role;
    /// the base class receives the site manager and supplies Set and NotifyPropertyChanged.
    /// </summary>
    public class UserManagementViewModel : TabViewModelBase
    {
        /// <summary>
        /// Upper bound handed to the copy name generator when a duplicated role needs a new, unused
        /// name.
        /// </summary>
        private const int MAX_ROLE_NAME_LENGTH = 50;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serenityClient;
        private readonly IUserListManager _userManager;
        private readonly IRoleListManager _roleManager;
        private readonly ITabOwnerViewModel _tabOwnerViewModel;
        /// <summary>
        /// Shared by both filter observers so that fast typing runs a view refresh only after a 333
        /// ms pause rather than once per keystroke.
        /// </summary>
        private readonly IActionDelayer _refreshCollectionViewDelayer;
        private ICollectionView _userView;
        private ICollectionView _roleView;
        private DrareDorUserModel _selectedUser;
        private readonly ISiteListManager _siteManager;
        private readonly ISecurityManager _securityManager;
        private DrareDorRoleModel _selectedRole;
        private readonly FilterBaseModel _filterRoleModel;
        private readonly FilterBaseModel _filterUserModel;
        private bool _isUpdateUserInProgress;
        private bool _isUpdateRoleInProgress;
        private bool _canUpdateGlobalUserSettings;
        /// <summary>
        /// A counter rather than a flag because loads nest: Reload raises it to 1,
        /// LoadAvailableVxUsers raises it to 2 and back to 1, and Reload's finally brings it to 0,
        /// so IsLoadingMasterList stays true until the outermost load ends.
        /// </summary>
        private int _loadingListCount;
        /// <summary>
        /// System id of the site whose permission schema ExecuteLoadAvailableRolesCommand last
        /// fetched; HandleSelectedSiteChanged resets it.
        /// </summary>
        private string _previousSiteId;
        private int _selectedTabIndex;
        /// <summary>
        /// Replaced on every role load; cancelling the old source stops the previous load's page
        /// callbacks from touching the selection.
        /// </summary>
        private CancellationTokenSource _roleLoadingCancellationRequest;
        private CancellationTokenSource _userLoadingCancellationRequest;
        private PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
        private PropertyObserver<FilterBaseModel> _filterUsersPropertyObserver;
        private PropertyObserver<FilterBaseModel> _filterRolesPropertyObserver;
        /// <summary>
        /// Untouched copy of the server's permission schema; every population of PermissionSchema
        /// starts from a fresh Copy of it rather than from the schema already on screen.
        /// </summary>
        private DrareDorPermissionSchemaModel _permissionSchemaOriginal;
        private readonly ICopyFileNameGenerator _copyFileNameGenerator;
        private readonly IMessenger _messenger;

        /// <summary>
        /// Wiring order matters: commands exist before the observers can fire, and the delayer is
        /// created before InitializeFilterObservers registers handlers that call it.
        /// </summary>
        public UserManagementViewModel(IGlobalWindowManager windowMgr,
            ISerenityClientService client,
            IUserListManager userManager,
            ISiteListManager siteManager,
            IRoleListManager roleManager,
            ISecurityManager securityManager,
            ISchedulerFactory schedulerFactory,
            ITabOwnerViewModel tabOwnerViewModel,
            ICopyFileNameGenerator copyFileNameGenerator,
            IMessenger messenger) : base(siteManager)
        {
            _windowMgr = windowMgr;
            _serenityClient = client;
            _userManager = userManager;
            _siteManager = siteManager;
            _roleManager = roleManager;
            _tabOwnerViewModel = tabOwnerViewModel;
            _filterRoleModel = new FilterBaseModel();
            _filterUserModel = new FilterBaseModel();
            _securityManager = securityManager;
            _copyFileNameGenerator = copyFileNameGenerator;

            // Loading users is gated on the selected site's manage permission; adding a user is
            // gated on HasAddUserPermission.
            LoadAvailableUsersCommand = new AsyncDelegateCommand(ExecuteLoadAvailableUsersCommand, CanExecuteLoadAvailableUsersCommand);
            AddNewUserCommand = new RelayCommand(ExecuteAddNewVxUserCommand, CanExecuteAddNewVxUserCommand);
            DeleteUserCommand = new RelayCommand<DrareDorUserModel>(ExecuteDeleteVxUserCommand);
            DeleteRoleCommand = new RelayCommand<DrareDorRoleModel>(ExecuteDeleteVxRoleCommand);
            UpdateUserCommand = new RelayCommand<DrareDorUserModel>(ExecuteUpdateVxUserCommand);
            CheckGlobalUserSettingsPermissionsCommand = new AsyncDelegateCommand(CheckGlobalUserSettingsPermission);
            EditGlobalUserSettingsCommand = new AsyncDelegateCommand(ExecuteEditGlobalUserSettingsCommand);
            UsersListPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteUsersListPreviewKeyDownCommand);
            RolesListPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteRolesListPreviewKeyDownCommand);
            SelectUserCommand = new RelayCommand<DrareDorUserModel>(ExecuteSelectUserCommand);
            LoadSerConfigSettingsCommand = new AsyncDelegateCommand(ExecuteLoadSerConfigSettingsCommand);

            LoadAvailableRolesCommand = new AsyncDelegateCommand(ExecuteLoadAvailableRolesCommand, CanExecuteLoadAvailableRolesCommand);
            AddNewRoleCommand = new RelayCommand(ExecuteAddNewRoleCommand, CanExecuteAddNewRoleCommand);
            EditRoleCommand = new RelayCommand(ExecuteEditRoleCommand);
            DuplicateRoleCommand = new RelayCommand(ExecuteDuplicateRoleCommand, CanExecuteDuplicateRoleCommand);

            // Any change of the site manager's SelectedSite resets the permission schema through
            // HandleSelectedSiteChanged.
            _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager).RegisterHandler(siteListManager => siteListManager.SelectedSite,
                o => HandleSelectedSiteChanged());

            _refreshCollectionViewDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false, true);
            InitializeFilterObservers();

            _messenger = messenger;

            // Registration is keyed on this instance, so Cleanup's Unregister(this) removes it;
            // each message runs the whole Reload sequence.
            _messenger.Register<LoadUsersMessage>(this, (msg) =>
            {
                Reload();
            });
        }

        public ICommand AddNewUserCommand { get; private set; }
        public IAsyncCommand EditGlobalUserSettingsCommand { get; private set; }
        public ICommand CheckGlobalUserSettingsPermissionsCommand { get; private set; }
        public IAsyncCommand LoadAvailableUsersCommand { get; private set; }
        public ICommand DeleteUserCommand { get; private set; }
        public ICommand UpdateUserCommand { get; private set; }
        public RelayCommand<KeyEventArgs> UsersListPreviewKeyDownCommand { get; private set; }
        public RelayCommand<KeyEventArgs> RolesListPreviewKeyDownCommand { get; private set; }
        public IAsyncCommand LoadAvailableRolesCommand { get; private set; }
        public ICommand AddNewRoleCommand { get; private set; }
        public ICommand DeleteRoleCommand { get; private set; }
        public ICommand EditRoleCommand { get; private set; }
        public ICommand DuplicateRoleCommand { get; private set; }
        public ICommand SelectUserCommand { get; private set; }
        public IAsyncCommand LoadSerConfigSettingsCommand { get; private set; }

        public ObservableCollection<DrareDorRoleModel> _rolesCollection = new ObservableCollection<DrareDorRoleModel>();
        /// <summary>
        /// Built on first read and kept, so the sort and filter are fixed for the view's lifetime;
        /// LoadAvailableRoles reads _roleView directly and does nothing to the view if this getter
        /// was never called.
        /// </summary>
        public ICollectionView RoleCollection
        {
            get
            {
                if (_roleView == null)
                {
                    // The view wraps the manager's master list, so adds and removes on the manager
                    // show up here; the filter is re-evaluated per item on Refresh.
                    _roleView = new ListCollectionView(_roleManager.MasterList)
                    {
                        CustomSort = new CaseInsensitiveListViewComparer() { SortBy = nameof(DrareDorRoleModel.Name) },
                        Filter = new Predicate<object>(RolesFilter)
                    };
                }
                return _roleView;
            }
        }

        private DrareDorPermissionSchemaModel _permissionSchema = new DrareDorPermissionSchemaModel();
        public DrareDorPermissionSchemaModel PermissionSchema
        {
            get { return _permissionSchema; }

            set
            {
                Set(ref _permissionSchema, value, false, nameof(PermissionSchema));
            }
        }

        public ObservableCollection<DrareDorUserModel> _userCollection = new ObservableCollection<DrareDorUserModel>();
        /// <summary>
        /// Same lazy pattern as RoleCollection, over the user manager's master list and filtered by
        /// UserFilter.
        /// </summary>
        public ICollectionView UserCollection
        {
            get
            {
                if (_userView == null)
                {
                    _userView = new ListCollectionView(_userManager.MasterList)
                    {
                        CustomSort = new CaseInsensitiveListViewComparer() { SortBy = nameof(DrareDorUserModel.Name) },
                        Filter = new Predicate<object>(UserFilter)
                    };
                }
                return _userView;
            }
        }

        public override bool ShowTab
        {
            // False when there is no site manager, which hides the tab.
            get { return _siteManager?.HasUserTabViewPermission ?? false; }
        }

        public bool HasAddUserPermission
        {
            // Comparing with true turns a missing site manager or site into false.
            get { return _siteManager?.SelectedSite?.HasAddUserPermission == true; }
        }

        public bool HasAddRolePermission
        {
            get { return _siteManager.SelectedSite?.HasAddRolePermission ?? false; }
        }

        private bool HasAssignRolesPermission
        {
            get { return (_securityManager?.SerUser?.HasChangeRolePermission()).Value; }
        }

        public override bool ShowTabHeader
        {
            get { return true; }
        }

        /// <summary>
        /// The CanUpdateUser and CanDeleteUser notices are raised only when Set reports an actual
        /// change.
        /// </summary>
        public DrareDorUserModel SelectedUser
        {
            get { return _selectedUser; }

            set
            {
                if (Set(ref _selectedUser, value, false, nameof(SelectedUser)))
                {
                    SelectedUserNotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// A changed role starts UpdateSelectedRoleDetailsAsync without awaiting it, so the setter
        /// returns before the server fetch and schema repopulation finish.
        /// </summary>
        public DrareDorRoleModel SelectedRole
        {
            get { return _selectedRole; }

            set
            {
                if (Set(ref _selectedRole, value, false, nameof(SelectedRole)))
                {
                    UpdateSelectedRoleDetailsAsync();
                }
            }
        }

        public ObservableKeyedList<string, DrareDorRoleModel> RolesList
        {
            get
            {
                return _roleManager.MasterList;
            }
        }

        public FilterBaseModel FilterUserModel
        {
            get
            {
                return _filterUserModel;
            }
        }

        public FilterBaseModel FilterRoleModel
        {
            get
            {
                return _filterRoleModel;
            }
        }

        public bool CanUpdateGlobalUserSettings
        {
            get
            {
                return _canUpdateGlobalUserSettings;
            }
            set
            {
                Set(ref _canUpdateGlobalUserSettings, value, false, nameof(CanUpdateGlobalUserSettings));
            }
        }

        public bool CanUpdateUser
        {
            get
            {
                // Either password or edit permission is enough, and any pending load or user
                // update disables it.
                return SelectedUser != null && (SelectedUser.HasChangePasswordPermission || SelectedUser.HasEditPermission) && !IsLoadingMasterList;
            }
        }

        public bool CanDeleteUser
        {
            get
            {
                // Restricted users can never be deleted; unlike CanUpdateUser this ignores
                // LoadingListCount and only checks a running user update.
                return SelectedUser != null && !SelectedUser.IsRestrictedUser && SelectedUser.HasDeletePermission && !IsUpdateUserInProgress;
            }
        }

        public bool IsUpdateUserInProgress
        {
            get
            {
                return _isUpdateUserInProgress;
            }
            set
            {
                // IsLoadingMasterList is derived from this flag, so its notice is raised here
                // along with the user command states.
                if (Set(ref _isUpdateUserInProgress, value, false, nameof(IsUpdateUserInProgress)))
                {
                    NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedUserNotifyPropertyChanged();
                }
            }
        }

        public bool CanUpdateRole
        {
            get
            {
                // Roles carrying FULLRIGHTS are never editable; comparing with false also yields
                // false when there is no role or no permission list.
                return !IsUpdateRoleInProgress && SelectedRole?.HasEditPermission == true && SelectedRole?.PermissionsList?.Contains(PermissionId.FULLRIGHTS.GetEnumMemberValue()) == false;
            }
        }

        public bool CanDeleteRole
        {
            get
            {
                if (SelectedRole == null)
                {
                    return false;
                }
                // A missing permission list counts as full rights, so such a role cannot be
                // deleted: with PermissionsList null, isFullRights is true and the method returns
                // false.
                var isFullRights = SelectedRole.PermissionsList?.Contains(PermissionId.FULLRIGHTS.GetEnumMemberValue()) ?? true;
                var hasDeletePermission = SelectedRole.HasDeletePermission;
                // CanUserRemoveRole receives the signed-in user's name, which may be null.
                return !IsUpdateRoleInProgress && hasDeletePermission && !isFullRights &&
                    SelectedRole.CanUserRemoveRole(_securityManager.SerUser?.Name);
            }
        }

        public bool IsUpdateRoleInProgress
        {
            get
            {
                return _isUpdateRoleInProgress;
            }
            set
            {
                if (Set(ref _isUpdateRoleInProgress, value, false, nameof(IsUpdateRoleInProgress)))
                {
                    NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedRoleNotifyPropertyChanged();
                }
            }
        }

        private bool _expandPermissionDetails = true;

        /// <summary>
        /// The loop runs whether or not Set changed the value, so assigning true again still
        /// expands every permission of a newly set schema; PopulatePermissionSchema depends on
        /// this.
        /// </summary>
        public bool ExpandPermissionDetails
        {
            get { return _expandPermissionDetails; }
            set
            {
                Set(ref _expandPermissionDetails, value, false, nameof(ExpandPermissionDetails));
                if (PermissionSchema != null)
                {
                    foreach (var permission in PermissionSchema?.Permissions)
                    {
                        permission.IsExpanded = _expandPermissionDetails;
                    }
                }
            }
        }
        /// <summary>
        /// ExecuteSelectUserCommand sets this to 0 to bring the users tab forward.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                Set(ref _selectedTabIndex, value, false, nameof(SelectedTabIndex));
            }
        }

        /// <summary>
        /// Setters of LoadingListCount, IsUpdateUserInProgress and IsUpdateRoleInProgress each
        /// raise this property's notice, since it has no field of its own.
        /// </summary>
        public bool IsLoadingMasterList => LoadingListCount > 0 || IsUpdateUserInProgress || IsUpdateRoleInProgress;

        public int LoadingListCount
        {
            get { return _loadingListCount; }
            set
            {
                // Only the user command states are refreshed here; role command states do not
                // depend on LoadingListCount.
                if (Set(ref _loadingListCount, value, false, nameof(LoadingListCount)))
                {
                    NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedUserNotifyPropertyChanged();
                }
            }
        }

        private bool _isGlobalPasswordExpirationEnabled;
        /// <summary>
        /// Filled by GetPasswordSettingsFromServer; a failed read keeps the previous value.
        /// </summary>
        public bool IsGlobalPasswordExpirationEnabled
        {
            get => _isGlobalPasswordExpirationEnabled;
            set => Set(ref _isGlobalPasswordExpirationEnabled, value);
        }

        private bool _isLdapEnabled;
        /// <summary>
        /// Filled, together with IsSyncLdapUsersAndRoles, by GetLdapEnabledSettingFromServer.
        /// </summary>
        public bool IsLdapEnabled
        {
            get => _isLdapEnabled;
            set => Set(ref _isLdapEnabled, value);
        }

        private bool _isSyncLdapUsersAndRoles;
        public bool IsSyncLdapUsersAndRoles
        {
            get => _isSyncLdapUsersAndRoles;
            set => Set(ref _isSyncLdapUsersAndRoles, value);
        }

        internal override void OnActivated()
        {
            base.OnActivated();
        }

        /// <summary>
        /// Swaps in an empty schema so permissions from the old site are not shown, and resets the
        /// site id that ExecuteLoadAvailableRolesCommand compares before deciding to reload the
        /// schema.
        /// </summary>
        internal void HandleSelectedSiteChanged()
        {
            PermissionSchema = new DrareDorPermissionSchemaModel();
            _previousSiteId = string.Empty;
        }

        /// <summary>
        /// Each observer is unregistered and nulled, so a second Cleanup call skips it; the
        /// messenger unregistration stops further Reloads triggered by LoadUsersMessage.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (_siteManagerPropertyObserver != null)
            {
                _siteManagerPropertyObserver.UnregisterHandler(siteManager => siteManager.SelectedSite);
                _siteManagerPropertyObserver = null;
            }

            if (_filterUsersPropertyObserver != null)
            {
                _filterUsersPropertyObserver.UnregisterHandler(user => user.FilterText);
                _filterUsersPropertyObserver = null;
            }

            if (_filterRolesPropertyObserver != null)
            {
                _filterRolesPropertyObserver.UnregisterHandler(role => role.FilterText);
                _filterRolesPropertyObserver = null;
            }

            _messenger.Unregister(this);
        }

        /// <summary>
        /// Steps run one after another: the global settings check, the users, then the schema
        /// before the roles, because role loading copies _permissionSchemaOriginal into the
        /// displayed schema.
        /// </summary>
        public override async void Reload()
        {
            // Raising the counter up front keeps IsLoadingMasterList true across the gaps between
            // the awaited steps.
            LoadingListCount++;
            try
            {
                await CheckGlobalUserSettingsPermission();
                await LoadAvailableVxUsers();

                await LoadPermissionSchema();
                await LoadAvailableRoles();
            }
            catch (Exception ex)
            {
                // Being async void, no caller can observe an exception, so it is logged here.
                Log.Error("Failed to reload user management lists", ex);
            }
            finally
            {
                // The counter is lowered even when an awaited step throws.
                LoadingListCount--;
            }
        }

        /// <summary>
        /// Both observers react only to FilterText changes and push their work through the shared
        /// delayer, so the view refresh runs after typing pauses.
        /// </summary>
        private void InitializeFilterObservers()
        {
            _filterUsersPropertyObserver = new PropertyObserver<FilterBaseModel>(FilterUserModel).RegisterHandler(user => user.FilterText, (user) =>
            {
                _refreshCollectionViewDelayer.Execute(() =>
                {
                    string previousSelectedUsername = SelectedUser?.Name;
                    // We need to clear the selected item and move the collection view to the first item to avoid issues
                    // but need to ensure we select the first user
                    SelectedUser = null;
                    // Refresh reruns UserFilter over every master list item; SetSelectedUser then
                    // restores the earlier user if still visible, else selects the first visible
                    // one.
                    UserCollection.Refresh();
                    SetSelectedUser(previousSelectedUsername);
                });
            });

            _filterRolesPropertyObserver = new PropertyObserver<FilterBaseModel>(FilterRoleModel).RegisterHandler(role => role.FilterText, (role) =>
            {
                _refreshCollectionViewDelayer.Execute(() =>
                {
                    // Roles are restored by Id while users are restored by Name, matching the
                    // lookups FindRole and FindUser take.
                    string previousSelectedRoleId = SelectedRole?.Id;
                    // We need to clear the selected item and move the collection view to the first item to avoid issues
                    // but need to ensure we select the first role
                    SelectedRole = null;
                    RoleCollection.Refresh();
                    SetSelectedRole(previousSelectedRoleId);
                });
            });
        }

        private bool CanExecuteLoadAvailableRolesCommand()
        {
            return true;
        }

        /// <summary>
        /// The schema is refetched only when the selected site differs from the one remembered: the
        /// first run for a site loads schema and roles, and a repeat run for the same site loads
        /// roles only.
        /// </summary>
        private async Task ExecuteLoadAvailableRolesCommand()
        {
            try
            {
                // Incremented inside the try so the finally always balances it; failures are only
                // logged at debug level.
                LoadingListCount++;

                if (!_siteManager.SelectedSite.SystemId.Equals(_previousSiteId))
                {
                    _previousSiteId = _siteManager.SelectedSite.SystemId;
                    await LoadPermissionSchema();
                }

                await LoadAvailableRoles();
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while loading command.", ex);
            }
            finally
            {
                LoadingListCount--;
            }
        }

        private bool CanExecuteLoadAvailableUsersCommand()
        {
            // With no selected site the command cannot execute.
            return _siteManager?.SelectedSite?.HasUserManagePermission == true;
        }

        /// <summary>
        /// Delegates to the shared user loader, which handles cancelling an earlier load.
        /// </summary>
        private async Task ExecuteLoadAvailableUsersCommand()
        {
            await LoadAvailableVxUsers();
        }

        private bool CanExecuteAddNewVxUserCommand()
        {
            return HasAddUserPermission;
        }

        /// <summary>
        /// Async void, so every failure is caught and logged here; the finally clears
        /// IsUpdateUserInProgress even when the dialog returned something other than ADDED.
        /// </summary>
        private async void ExecuteAddNewVxUserCommand()
        {
            try
            {
                AddUserResponseModel result = _windowMgr.ShowAddNewVxUserWindow(_siteManager.SelectedSite.Name, RolesList, HasAssignRolesPermission);
                if (result.AddUserResponseType == AddUserResponseType.ADDED)
                {
                    IsUpdateUserInProgress = true;
                    // The dialog returns only the name, so the full user model is fetched from the
                    // server before it is added to the list.
                    DrareDorUserModel newUserDetails = await _serenityClient.GetUserByNameAsync(result.Name, false);
                    _userManager.Add(newUserDetails);

                    if (_userManager.MasterList.ContainsKey(newUserDetails.Name))
                    {
                        SelectedUser = _userManager.MasterList[result.Name];
                    }

                    // With no old user, UpdateRoleDetails only adds a copy of the new user to each
                    // of its assigned roles, keeping role membership and the role filter current.
                    UpdateRoleDetails(SelectedUser);

                    // Selecting newUser in User Collection Window 
                    SetSelectedUser(SelectedUser.Name);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add Vx User ", ex);
            }
            finally
            {
                IsUpdateUserInProgress = false;
            }
        }

        /// <summary>
        /// Re-reads the password expiration setting from the server after the window call returns,
        /// so IsGlobalPasswordExpirationEnabled matches whatever was saved.
        /// </summary>
        public async Task ExecuteEditGlobalUserSettingsCommand()
        {
            _windowMgr.ShowGlobalUserSettingsWindow();
            await GetPasswordSettingsFromServer();
        }

        /// <summary>
        /// Three-step fallback: try the named user, else the first visible user, else leave
        /// SelectedUser as it was. For example, if the filter hides the named user, MoveCurrentTo
        /// leaves no current item and the first visible user is chosen.
        /// </summary>
        private void SetSelectedUser(string userName = null)
        {
            if (!string.IsNullOrWhiteSpace(userName))
            {
                // A null from FindUser or an item hidden by the filter leaves the view without a
                // current item, which the next check handles.
                UserCollection.MoveCurrentTo(_userManager.FindUser(userName));
            }

            if (UserCollection.CurrentItem == null)
            {
                UserCollection.MoveCurrentToFirst();
            }

            if (UserCollection.CurrentItem != null)
            {
                SelectedUser = UserCollection.CurrentItem as DrareDorUserModel;
            }
        }

        /// <summary>
        /// Same fallback as SetSelectedUser, keyed by role id; with an empty view SelectedRole is
        /// not changed.
        /// </summary>
        private void SetSelectedRole(string roleId)
        {
            if (!string.IsNullOrWhiteSpace(roleId))
            {
                RoleCollection.MoveCurrentTo(_roleManager.FindRole(roleId));
            }
            if (RoleCollection.CurrentItem == null)
            {
                RoleCollection.MoveCurrentToFirst();
            }
            if (RoleCollection.CurrentItem != null)
            {
                SelectedRole = RoleCollection.CurrentItem as DrareDorRoleModel;
            }
        }

        /// <summary>
        /// Looks the user up by name so that the selection is the master list instance held by the
        /// views, even when the argument is another object such as one of the copies kept in a
        /// role's Users.
        /// </summary>
        private void ExecuteSelectUserCommand(DrareDorUserModel userDetails)
        {
            SelectedTabIndex = 0;
            SelectedUser = _userManager.FindUser(userDetails.Name);
        }

        /// <summary>
        /// Only an explicit true from the confirmation dialog proceeds; a null result, as from
        /// closing the dialog, counts as cancel.
        /// </summary>
        private async void ExecuteDeleteVxUserCommand(DrareDorUserModel removingIUser)
        {
            if (removingIUser == null)
            {
                return;
            }
            bool? cancelDelete = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                string.Format(PhoenixStrings.DeleteUserConfirmationHeader, removingIUser.Name),
                string.Format(PhoenixStrings.DeleteUserConfirmationDescription, removingIUser.Name),
                new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                new DialogButtonModel(PhoenixStrings.DeleteButtonText)));

            if (cancelDelete != true)
            {
                return;
            }

            try
            {
                IsUpdateUserInProgress = true;
                var deleteStatus = await _serenityClient.DeleteUser(removingIUser.Name);
                if (deleteStatus == DeleteUserResponseType.DELETED)
                {
                    DrareDorUserModel selectedUser = _userManager.FindUser(removingIUser.Name);
                    if (selectedUser != null)
                    {
                        // Passing no new user removes this user from the Users list of every role
                        // it was assigned to, before the user itself leaves the list.
                        UpdateRoleDetails(null, selectedUser);
                        _userManager.Remove(selectedUser);

                    }
                }
                else
                {
                    // Any status other than DELETED is treated like an exception: logged and shown
                    // with the same error dialog.
                    Log.Error("Failed to delete Vx User ");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxUserFailedDeleteErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete Vx User ", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxUserFailedDeleteErrorMessage);
            }
            finally
            {
                IsUpdateUserInProgress = false;
            }
        }

        /// <summary>
        /// Three outcomes after the edit window: an update reloads the whole user list, FAILED
        /// changes nothing, and any other response refetches just this user.
        /// </summary>
        private async void ExecuteUpdateVxUserCommand(DrareDorUserModel user)
        {
            try
            {
                if (user != null)
                {
                    var response = _windowMgr.ShowEditVxUserWindow(user, RolesList);
                    // Set only after the window closes, so the list is not shown as busy while the
                    // dialog is open.
                    IsUpdateUserInProgress = true;
                    if (response == UpdateUserResponseType.CURRENT_USER_ROLE_UPDATED ||
                        response == UpdateUserResponseType.UPDATED)
                    {
                        _tabOwnerViewModel.RefreshTab();
                        // The full reload clears and repages the list, so the selection is
                        // restored by name afterwards to point at the new instance.
                        await LoadAvailableVxUsers();
                        if (_userManager.MasterList.ContainsKey(user.Name))
                        {
                            SelectedUser = _userManager.MasterList[user.Name];
                        }
                    }
                    else if (response != UpdateUserResponseType.FAILED)
                    {
                        DrareDorUserModel newUserDetails = await _serenityClient.GetUserByNameAsync(user.Name, false);
                        if (newUserDetails != null)
                        {
                            _userManager.Add(newUserDetails);

                            if (_userManager.MasterList.ContainsKey(user.Name))
                            {
                                SelectedUser = _userManager.MasterList[newUserDetails.Name];
                            }
                        }
                    }
                    // Role memberships move from the roles on the passed user to those on the new
                    // selection; if the two have different ids, UpdateRoleDetails returns without
                    // changes.
                    UpdateRoleDetails(SelectedUser, user);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to update Vx User ", ex);
            }
            finally
            {
                IsUpdateUserInProgress = false;
            }
        }

        /// <summary>
        /// Mirrors the user delete flow, but the role is removed from the role manager by id and
        /// the server receives the whole role model.
        /// </summary>
        private async void ExecuteDeleteVxRoleCommand(DrareDorRoleModel removingIRole)
        {
            if (removingIRole == null)
            {
                return;
            }
            bool? cancelDelete = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
               string.Format(PhoenixStrings.DeleteUserConfirmationHeader, removingIRole.Name),
               string.Format(PhoenixStrings.DeleteUserConfirmationDescription, removingIRole.Name),
               new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
               new DialogButtonModel(PhoenixStrings.DeleteButtonText)));

            if (cancelDelete != true)
            {
                return;
            }

            try
            {
                IsUpdateRoleInProgress = true;
                // Only DELETED counts as success; every other status shows the role deletion
                // error.
                var deleteStatus = await _serenityClient.DeleteRole(removingIRole);
                if (deleteStatus == DeleteRoleResponseType.DELETED)
                {
                    var selectedRole = _roleManager.FindRole(removingIRole.Id);
                    if (selectedRole != null)
                    {
                        _roleManager.Remove(selectedRole);
                    }
                }
                else
                {
                    Log.Error("Failed to delete User Role ");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.RoleDeleteFailureMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete User Role ", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.RoleDeleteFailureMessage);
            }
            finally
            {
                IsUpdateRoleInProgress = false;
            }
        }

        /// <summary>
        /// Delete goes through DeleteUserCommand so the confirmation dialog still appears; Home and
        /// End move the view's current item; Handled is set only for these keys, leaving all others
        /// to the list's default handling.
        /// </summary>
        private void ExecuteUsersListPreviewKeyDownCommand(KeyEventArgs eventArg)
        {
            try
            {
                if (eventArg.Key == Key.Delete)
                {
                    DeleteUserCommand.Execute(UserCollection.CurrentItem as DrareDorUserModel);
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.Home)
                {
                    UserCollection.MoveCurrentToFirst();
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.End)
                {
                    UserCollection.MoveCurrentToLast();
                    eventArg.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in executing preview key operations", ex);
            }
        }

        /// <summary>
        /// Same key mapping as the users list, applied to the role view and DeleteRoleCommand.
        /// </summary>
        private void ExecuteRolesListPreviewKeyDownCommand(KeyEventArgs eventArg)
        {
            try
            {
                if (eventArg.Key == Key.Delete)
                {
                    DeleteRoleCommand.Execute(RoleCollection.CurrentItem as DrareDorRoleModel);
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.Home)
                {
                    RoleCollection.MoveCurrentToFirst();
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.End)
                {
                    RoleCollection.MoveCurrentToLast();
                    eventArg.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in executing preview key operations", ex);
            }
        }

        /// <summary>
        /// Each page callback adds the page and then reselects. With three pages and the earlier
        /// user on page 2: page 1 falls back to the first user, page 2 finds and selects the
        /// earlier user, page 3 keeps it.
        /// </summary>
        private async Task LoadAvailableVxUsers()
        {
            LoadingListCount++;
            try
            {
                // A source already cancelled is skipped, so Cancel is not repeated on it;
                // cancelling makes the old load's callbacks return before they touch the
                // selection.
                if (_userLoadingCancellationRequest != null && !_userLoadingCancellationRequest.IsCancellationRequested)
                {
                    _userLoadingCancellationRequest.Cancel(true);
                    _userLoadingCancellationRequest.Dispose();
                }

                _userLoadingCancellationRequest = new CancellationTokenSource();
                CancellationToken token = _userLoadingCancellationRequest.Token;

                if (_serenityClient != null)
                {
                    // Captured before the list is cleared so the selection can be restored by name
                    // once fresh objects arrive.
                    string previousSelectedUserName = SelectedUser?.Name ?? string.Empty;
                    _userManager.Clear();

                    await _serenityClient.GetUsersAsync((page) =>
                    {
                        _userManager.Add(page, token);
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        SetSelectedUser(previousSelectedUserName);
                    }, token);
                }
            }
            finally
            {
                LoadingListCount--;
            }
        }

        /// <summary>
        /// The server schema is stored unchanged and a copy is displayed; a null result leaves both
        /// null.
        /// </summary>
        private async Task LoadPermissionSchema()
        {
            if (_serenityClient != null)
            {
                _permissionSchemaOriginal = await _serenityClient.GetAllPermissionSchemaAsync();
                PermissionSchema = _permissionSchemaOriginal?.Copy();

                // Raised again because the setter raises nothing when old and new values are
                // equal, for example both null.
                NotifyPropertyChanged(nameof(PermissionSchema));
            }
        }

        /// <summary>
        /// Permission is probed by reading the auth configuration: success sets the flag, and any
        /// exception leaves it false.
        /// </summary>
        private async Task CheckGlobalUserSettingsPermission()
        {
            // Reset first so a failed check after an earlier successful one does not leave the
            // flag true.
            CanUpdateGlobalUserSettings = false;
            try
            {
                var configAuth = await _serenityClient.GetConfigAuthAsync();
                var passwordExpirationRequired = configAuth.PasswordExpirationEnabled;
                CanUpdateGlobalUserSettings = true;
            }
            catch (Exception ex)
            {
                Log.Debug($"User does not have permission to set global user settings: {ex}");
            }
        }

        /// <summary>
        /// Uses the same cancel-and-replace pattern as the user loader. After each page is added,
        /// either the first visible role is selected or the selected role's details are refreshed,
        /// and the schema is filled if it has no populated state yet.
        /// </summary>
        private async Task LoadAvailableRoles()
        {
            if (_roleLoadingCancellationRequest != null && !_roleLoadingCancellationRequest.IsCancellationRequested)
            {
                _roleLoadingCancellationRequest.Cancel(true);
                _roleLoadingCancellationRequest.Dispose();
            }
            _roleLoadingCancellationRequest = new CancellationTokenSource();
            CancellationToken token = _roleLoadingCancellationRequest.Token;

            _roleManager.Clear();
            await _serenityClient.GetRolesWithPrivilegeDetailsAsync(async (page) =>
            {
                _roleManager.Add(page, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                if (SelectedRole == null)
                {
                    // If RoleCollection was never read, _roleView is null and SelectedRole stays
                    // null.
                    _roleView?.MoveCurrentToFirst();
                    SelectedRole = _roleView?.CurrentItem as DrareDorRoleModel;
                }
                else
                {
                    await UpdateSelectedRoleDetailsAsync();
                }
                // Not true covers a null schema, a null flat list, or every permission still at
                // NONE, so a schema already showing state for the selected role is left as it is.
                if (PermissionSchema?.FlatPermissionList?.Any(permission => permission.ResourceState != ResourceState.NONE) != true)
                {
                    PopulatePermissionSchema(_permissionSchemaOriginal?.Copy());
                }
            }, token);
        }

        /// <summary>
        /// The role is captured before the await, so the fetched privileges go to the role that was
        /// selected at the start; the schema is then rebuilt for whatever SelectedRole is at that
        /// point.
        /// </summary>
        private async Task UpdateSelectedRoleDetailsAsync()
        {
            DrareDorRoleModel selectedRole = SelectedRole;
            if (selectedRole != null)
            {
                DrareDorRoleModel updatedRole = await _serenityClient.GetRoleByIdWithPrivilegeDetails(selectedRole.Id);
                if (updatedRole != null)
                {
                    selectedRole.UpdatePrivilegeDetails(updatedRole);
                }
            }
            // Runs even with no role selected, so the displayed schema is reset to a fresh copy.
            PopulatePermissionSchema(_permissionSchemaOriginal?.Copy());
            SelectedRoleNotifyPropertyChanged();
        }

        /// <summary>
        /// Clearing to null first means bound views see the old schema removed before the new one
        /// is set. A null argument keeps the current schema and only reapplies expansion and the
        /// selected role's permissions.
        /// </summary>
        private void PopulatePermissionSchema(DrareDorPermissionSchemaModel permissionSchema = null)
        {
            try
            {
                if (permissionSchema != null)
                {
                    PermissionSchema = null;
                    PermissionSchema = permissionSchema;
                }
                ExpandPermissionDetails = true;
                RolePermissionHelper.UpdatePermissionSchema(PermissionSchema, SelectedRole);
            }
            catch (Exception ex)
            {
                Log.Error("Error while populating permission schema", ex);
            }
        }

        /// <summary>
        /// Non-user items are hidden, and empty filter text shows every user. Otherwise the match
        /// is a case-insensitive substring of Name or DisplayName: filter text adm matches a user
        /// named Admin or one displayed as Sysadmin.
        /// </summary>
        private bool UserFilter(object item)
        {
            if (!(item is DrareDorUserModel user))
            {
                return false;
            }

            if (string.IsNullOrEmpty(FilterUserModel.FilterText))
            {
                return true;
            }

            return user.Name.IndexOf(FilterUserModel.FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                   user.DisplayName.IndexOf(FilterUserModel.FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// A role passes when the filter text is a case-insensitive substring of its name or of any
        /// member's name or display name, so typing a user's name lists every role holding that
        /// user.
        /// </summary>
        private bool RolesFilter(object item)
        {
            if (!(item is DrareDorRoleModel role))
            {
                return false;
            }

            if (string.IsNullOrEmpty(FilterRoleModel.FilterText))
            {
                return true;
            }

            return role.Name.IndexOf(FilterRoleModel.FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                   role.Users.Any(user => user.Name.IndexOf(FilterRoleModel.FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0) ||
                   role.Users.Any(user => user.DisplayName.IndexOf(FilterRoleModel.FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// Adding is blocked while a role update is running as well as without the site's add-role
        /// permission.
        /// </summary>
        private bool CanExecuteAddNewRoleCommand()
        {
            return !IsUpdateRoleInProgress && HasAddRolePermission;
        }

        /// <summary>
        /// A null role tells the shared window method to create a new role rather than edit one.
        /// </summary>
        private void ExecuteAddNewRoleCommand()
        {
            try
            {
                ExecuteShowAddOrUpdateRoleWindow(null, PhoenixStrings.AddRoleWindowHeader);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add new role ", ex);
            }
        }

        private void ExecuteEditRoleCommand()
        {
            try
            {
                ExecuteShowAddOrUpdateRoleWindow(SelectedRole, PhoenixStrings.EditRoleWindowHeader);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to edit the selected role ", ex);
            }
        }
        /// <summary>
        /// Roles with FULLRIGHTS cannot be duplicated; no selected role or no permission list also
        /// gives false.
        /// </summary>
        private bool CanExecuteDuplicateRoleCommand()
        {
            return !IsUpdateRoleInProgress && HasAddRolePermission && SelectedRole?.PermissionsList?.Contains(PermissionId.FULLRIGHTS.GetEnumMemberValue()) == false;
        }

        /// <summary>
        /// The clone gets a name from the generator that avoids every existing role name within
        /// MAX_ROLE_NAME_LENGTH, and the source role's id is passed along with the copy.
        /// </summary>
        private void ExecuteDuplicateRoleCommand()
        {
            try
            {
                DrareDorRoleModel clonedRoleDetails = SelectedRole.Clone() as DrareDorRoleModel;
                List<string> currentRoleNames = _roleManager.MasterList.Select(role => role.Name).ToList<string>();
                clonedRoleDetails.Name = _copyFileNameGenerator.GetNextName(SelectedRole.Name, MAX_ROLE_NAME_LENGTH, currentRoleNames);
                // Unique ID for clonedRoleDetail will be assigned in the server
                clonedRoleDetails.Id = null;
                ExecuteShowAddOrUpdateRoleWindow(clonedRoleDetails, PhoenixStrings.DuplicateRoleWindowTitle, SelectedRole.Id);
            }
            catch (Exception ex)
            {
                Log.Error("Error while duplicating the selected role", ex);
            }
        }

        /// <summary>
        /// The dialog receives a clone rather than the listed role. An accepted result replaces the
        /// listed role when the ids match, otherwise it is added, and then it is selected by id.
        /// Exceptions are not caught here; the calling commands log them. The finally clears the
        /// in-progress flag on every path, including the early returns.
        /// </summary>
        private void ExecuteShowAddOrUpdateRoleWindow(DrareDorRoleModel selectedRole, string headerText, string originalRoleId = null)
        {
            try
            {
                RoleResponseModel roleResponseModel = _windowMgr.ShowAddOrUpdateRoleWindow(_siteManager.SelectedSite.Name,
                    selectedRole?.Clone() as DrareDorRoleModel, headerText, originalRoleId);
                if (roleResponseModel == null)
                {
                    Log.Error($"ShowAddOrUpdateRoleWindow error -- Invalid result");
                    return;
                }
                if (roleResponseModel.RoleDetails == null)
                {
                    Log.Error($"ShowAddOrUpdateRoleWindow error -- Missing updated role information");
                    return;
                }
                if (roleResponseModel.ResponseStatus != RoleResponseStatus.CANCELED && roleResponseModel.ResponseStatus != RoleResponseStatus.FAILED)
                {
                    IsUpdateRoleInProgress = true;
                    // The static string.Equals handles nulls: for a new role selectedRole is null,
                    // so only the returned role is added.
                    if (string.Equals(roleResponseModel.RoleDetails.Id, selectedRole?.Id))
                    {
                        _roleManager.Remove(selectedRole);
                    }
                    _roleManager.Add(roleResponseModel.RoleDetails);
                    SetSelectedRole(roleResponseModel.RoleDetails.Id);
                }
            }
            finally
            {
                IsUpdateRoleInProgress = false;
            }
        }

        /// <summary>
        /// Keeps each role's Users list in step with a user's assigned roles. For old roles R1 and
        /// R2 and new roles R2 and R3: R1 drops the user, R2 is left alone, and R3 gains a copy.
        /// </summary>
        private void UpdateRoleDetails(DrareDorUserModel newUserDetails, DrareDorUserModel oldUserDetails = null)
        {
            // When both users are given but their ids differ, they are different people and no
            // membership is moved.
            if (oldUserDetails != null && newUserDetails != null && !newUserDetails.Id.Equals(oldUserDetails.Id))
            {
                return;
            }
            if (oldUserDetails != null)
            {
                foreach (DrareDorRoleModel roleDetails in oldUserDetails.AssignedRoles)
                {
                    // A null new user or null role list counts as not assigned, so with no new
                    // user the old user leaves every one of its roles.
                    if (newUserDetails?.AssignedRoles?.Any(role => (role.Id.Equals(roleDetails.Id))) != true)
                    {
                        DrareDorRoleModel role = _roleManager.FindRole(roleDetails.Id);
                        role.Users.Remove(role.Users.FirstOrDefault(user => user.Id.Equals(oldUserDetails.Id)));
                    }
                }
            }

            if (newUserDetails != null)
            {
                foreach (DrareDorRoleModel role in newUserDetails.AssignedRoles)
                {
                    DrareDorRoleModel selectedRole = _roleManager.FindRole(role.Id);
                    // Comparing with false skips roles that FindRole cannot find and roles already
                    // listing this user, so no duplicate member is added.
                    if (selectedRole?.Users?.Any(user => user.Id.Equals(newUserDetails.Id)) == false)
                    {
                        selectedRole.Users.Add(newUserDetails.Clone() as DrareDorUserModel);
                    }
                }
            }
        }

        /// <summary>
        /// The user command states depend on the selection and on loading state, so every setter
        /// touching either calls this.
        /// </summary>
        private void SelectedUserNotifyPropertyChanged()
        {
            NotifyPropertyChanged(nameof(CanUpdateUser));
            NotifyPropertyChanged(nameof(CanDeleteUser));
        }

        private void SelectedRoleNotifyPropertyChanged()
        {
            NotifyPropertyChanged(nameof(CanUpdateRole));
            NotifyPropertyChanged(nameof(CanDeleteRole));
        }

        /// <summary>
        /// Runs the two reads one after the other; each catches its own errors, so the LDAP
        /// settings still load when the password read fails.
        /// </summary>
        private async Task ExecuteLoadSerConfigSettingsCommand()
        {
            await GetPasswordSettingsFromServer();
            await GetLdapEnabledSettingFromServer();
        }

        /// <summary>
        /// On failure the warning is logged and IsGlobalPasswordExpirationEnabled keeps its
        /// previous value.
        /// </summary>
        private async Task GetPasswordSettingsFromServer()
        {
            try
            {
                var configAuth = await _serenityClient.GetConfigAuthAsync();
                IsGlobalPasswordExpirationEnabled = configAuth.PasswordExpirationEnabled;
            }
            catch (Exception ex)
            {
                Log.WarnException("Error while loading global user settings.", ex);
            }
        }

        private async Task GetLdapEnabledSettingFromServer()
        {
            try
            {
                var ldapModel = await _serenityClient.GetLdapConfigAsync();
                IsLdapEnabled = ldapModel.Enabled;
                // A missing users-and-roles setting is treated as false.
                IsSyncLdapUsersAndRoles = ldapModel.LdapUsersAndRoles.GetValueOrDefault(false);
            }
            catch (Exception ex)
            {
                Log.WarnException("Error while loading global ldap settings.", ex);
            }

        }
    }
}
