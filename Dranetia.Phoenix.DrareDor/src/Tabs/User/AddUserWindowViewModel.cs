/*
 * Backs the window that adds a user or edits one: it holds the working user, the rows of role
 * choices and the password confirmation state, and turns them into calls on the client service.
 * The constructor wires the commands and starts reading the LDAP configuration, which sets
 * IsLdapEnabled and IsSyncLdapUsersAndRoles and then the visibility flags the view binds to.
 * PopulateEditUserRoles reads IsEditMode, OriginalUserInfo and Roles, so these must be set before
 * it runs; it builds the role rows and records the sorted original role ids that the Save checks
 * and UpdateUser compare against. Save runs AddUser, or UpdateUser followed by ChangeUserPassword,
 * shows a dialog for the outcome and closes the window on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Shared.Messages;


namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    /// <summary>
    /// Commands that need view elements receive them in an object[]: an ICloseable for the window
    /// and masked-text providers at fixed positions, which CheckPassword and CheckUsersAndRoles
    /// index directly.
    /// </summary>
    public class AddUserWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Working user bound to the form. Setting OriginalUserInfo replaces it with the result of
        /// OriginalUserInfo.Clone(), and CheckUsersAndRoles compares the two with Equals to detect
        /// field edits.
        /// </summary>
        internal DrareDorUserModel _currentUserInfo = new DrareDorUserModel();

        private readonly IGlobalWindowManager _windowMgr;

        private readonly ISerenityClientService _serClient;

        private bool _isUpdateInProgress;

        private bool _showChangePassword;

        private bool _isEditMode;

        private bool _isSyncLdapUsersAndRoles;

        private bool _isLdapEnabled;

        private DrareDorUserModel _originalUserInfo;

        private List<DrareDorRoleModel> _roles;

        private const string USER_ACCOUNT_ASSIGNROLES = "/usr/accounts/assignroles";

        private const string USER_ROLES = "/usr/roles";

        private const string INTERNAL_ADMIN = "/internal/admin";

        private bool _hasAssignRolePermission;

        /// <summary>
        /// A single list that GetDefaultUserRoleModel hands to every role row it builds, so all
        /// rows built from it hold the same reference. PopulateEditUserRoles sets it to a new empty
        /// list before building rows.
        /// </summary>
        private List<DrareDorRoleModel> _selectedRolesInCombobox;

        /// <summary>
        /// Starts as EMPTY and is changed only by ExecutePasswordEnterCommand. IsPasswordValid
        /// accepts a password only when this is VALID.
        /// </summary>
        private PasswordConfirmationState _passwordState = PasswordConfirmationState.EMPTY;

        private string _addAnotherRoleDisabledTootip;

        /// <summary>
        /// Sorted, non-blank role ids of the rows as they stood at the end of
        /// PopulateEditUserRoles. It stays null until then; CheckUsersAndRoles then treats roles as
        /// unchanged through its "?? true", while UpdateUser calls ToList on it and ends in its
        /// catch.
        /// </summary>
        private IList<string> _originalSelectedUserRoleIds;

        private bool _isGlobalPasswordExpirationEnabled;

        /// <summary>
        /// Compared against role ids in CheckUsersAndRoles and against role names in AddUser,
        /// UpdateUser and the add-another-role checks.
        /// </summary>
        private const string DEFAULT_ROLE = "None";

        private readonly ILoginInitializer _loginInitializer;

        private readonly ISiteListManager _siteManager;

        /// <summary>
        /// Sent by AddUser as the password in place of the typed text when LDAP is enabled and not
        /// bypassed.
        /// </summary>
        private const string LDAP_PASSWORD = "ldapPassword";

        /// <summary>
        /// Its setter also writes the value into CurrentUserInfo.BypassLdap, which
        /// CanExecuteSaveCommand and CheckPassword read.
        /// </summary>
        private bool _isBypassLdap;

        public ICommand UpdateBypassLdapCommand { get; private set; }

        private bool _showUserFields;
        private bool _showPasswordExempt;
        private bool _showChangePasswordEnabled;
        private bool _showWarningTextForLdapSync;

        /// <summary>
        /// Takes the window manager for dialogs, the client service for all server calls, the login
        /// initializer for refreshing the signed-in user's information after a role change, and the
        /// site manager for the signed-in user's name.
        /// </summary>
        public AddUserWindowViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, ILoginInitializer loginInitializer, ISiteListManager siteManager)
        {
            this._windowMgr = windowMgr;
            this._serClient = serClient;
            _loginInitializer = loginInitializer;
            _siteManager = siteManager;
            this._roles = new List<DrareDorRoleModel>();
            this.SaveCommand = new AsyncDelegateCommand<object[]>(this.ExecuteSaveCommand, this.CanExecuteSaveCommand);
            this.CancelCommand = new RelayCommand<ICloseable>( this.ExecuteCancelCommand, this.CanExecuteCancelCommand);
            this.AddAnotherRoleCommand = new RelayCommand( this.ExecuteAddAnotherRoleCommand, this.CanExecuteAddAnotherRoleCommand);
            this.RemoveRoleCommand = new RelayCommand<object>(this.ExecuteRemoveRoleCommand, this.CanExecuteRemoveRoleCommand);
            this.ShowPasswordChangeCommand = new RelayCommand( this.ExecuteShowPasswordChangeCommand, this.CanExecuteShowPasswordChangeCommand);
            this.LoadRolesCommand = new AsyncDelegateCommand(this.ExecuteLoadRolesCommand);
            this.PasswordEnterCommand = new RelayCommand<IHaveMaskedText>( this.ExecutePasswordEnterCommand, this.CanExecutePasswordEnterCommand);
            // The ItemPropertyChanged handler is attached only to the collection created here, so
            // a collection assigned later through the setter or in ExecuteAddAnotherRoleCommand
            // does not raise RolesSelectionChanged.
            SelectUserRoles = new PropertyChangedObservableCollection<UserRolesModel>();
            SelectUserRoles.ItemPropertyChanged += SelectUserRoles_ItemPropertyChanged;
            this.AddAnotherRoleDisabledTootip = PhoenixStrings.AddAnotherRoleDisbaledTooltip;
            LoadGlobalPasswordSettingsCommand =
               new AsyncDelegateCommand(ExecuteLoadGlobalPasswordSettingsCommandAsync);
            UpdateBypassLdapCommand = new RelayCommand(ExecuteUpdateBypassLdapCommand);

            // Both this line and UpdateLdap start reading the LDAP configuration without waiting.
            // The constructor returns before either finishes, so the LDAP flags and the visibility
            // flags keep their false defaults until UpdateLdap resumes.
            DetermineIsSyncLdapUsersAndRoles().RunAsync();
            UpdateLdap();

        }

        public ICommand PasswordEnterCommand { get; private set; }

        public IAsyncCommand LoadRolesCommand { get; private set; }

        public IAsyncCommand<object[]> SaveCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand AddAnotherRoleCommand { get; private set; }

        public ICommand RemoveRoleCommand { get; private set; }

        public ICommand ShowPasswordChangeCommand { get; private set; }
        public IAsyncCommand LoadGlobalPasswordSettingsCommand { get; set; }

        public string AddAnotherRoleDisabledTootip
        {
            get
            {
                return _addAnotherRoleDisabledTootip;
            }
            set
            {
                Set(ref _addAnotherRoleDisabledTootip, value);
            }
        }
        public List<DrareDorRoleModel> SelectedRolesInCombobox
        {
            get
            {
                return _selectedRolesInCombobox;
            }
            set
            {
                Set(ref _selectedRolesInCombobox, value);
            }
        }

        public PropertyChangedObservableCollection<UserRolesModel> SelectUserRoles
        {
            get;
            set;
        }

        public List<DrareDorRoleModel> Roles
        {
            get
            {
                return _roles;
            }
            set
            {
                Set(ref _roles, value);
            }
        }

        public DrareDorUserModel OriginalUserInfo
        {
            get
            {
                return this._originalUserInfo;
            }
            set
            {
                // Clone runs only when Set reports a change, so assigning the same instance again
                // keeps the current edits; the value must not be null because Clone is called on
                // it.
                if (Set(ref this._originalUserInfo, value))
                {
                    CurrentUserInfo = this.OriginalUserInfo.Clone() as DrareDorUserModel;
                }
            }
        }

        public DrareDorUserModel CurrentUserInfo
        {
            get
            {
                return this._currentUserInfo;
            }
            set
            {
                // A new working user raises a change for IsEditMode so that bindings on it are
                // evaluated again.
                if (Set(ref this._currentUserInfo, value))
                {
                    NotifyPropertyChanged(nameof(IsEditMode));
                }
            }
        }


        public bool HasAssignRolesPermission
        {
            get
            {
                return _hasAssignRolePermission;
            }
            set
            {
                Set(ref _hasAssignRolePermission, value);
            }
        }

        public AddUserResponseType Result
        {
            get;
            private set;
        }

        public UpdateUserResponse UpdateResponse
        {
            get;
            private set;
        }

        public bool IsSyncLdapUsersAndRoles
        {
            get
            {
                return _isSyncLdapUsersAndRoles;
            }
            private set
            {
                Set(ref _isSyncLdapUsersAndRoles, value);
                // Raised even when Set found no change, since it follows unconditionally.
                NotifyPropertyChanged(nameof(IsEditMode));
            }
        }

        public bool IsLdapEnabled
        {
            get
            {
                return _isLdapEnabled;
            }
            private set
            {
                Set(ref _isLdapEnabled, value);
            }
        }

        public bool IsBypassLdap
        {
            get
            {
                return _isBypassLdap;
            }
            set
            {
                Set(ref _isBypassLdap, value);
                CurrentUserInfo.BypassLdap = _isBypassLdap;
            }
        }

        public bool ShowPasswordExempt
        {
            get
            {
                return _showPasswordExempt;
            }
            set
            {
                Set(ref _showPasswordExempt, value);
            }
        }


        /// <summary>
        /// Shows the password-exempt option when sync is on and a user is being added; otherwise
        /// hides it while LDAP is enabled without bypass. Example: editing with LDAP enabled, sync
        /// on and bypass off fails the first test because of edit mode, meets the second, and gives
        /// false.
        /// </summary>
        private void UpdateShowPasswordExempt()
        {
            if (IsSyncLdapUsersAndRoles && !IsEditMode)
            {
                ShowPasswordExempt = true;
            }
            else if (IsLdapEnabled && !IsBypassLdap)
                ShowPasswordExempt = false;
            else
                ShowPasswordExempt = true;
        }

        public bool ShowWarningTextForLdapSync
        {
            get
            {
                return _showWarningTextForLdapSync;
            }
            set
            {
                Set(ref _showWarningTextForLdapSync, value);
            }
        }

        /// <summary>
        /// In edit mode the warning shows only when LDAP is enabled, sync is on and bypass is off.
        /// When adding, every path leaves showWarning false, so the warning never shows.
        /// </summary>
        private void UpdateShowWarningTextForLdapSync()
        {
           var showWarning = false;
            if(IsEditMode)
            {
                if(IsLdapEnabled && IsSyncLdapUsersAndRoles && !IsBypassLdap && IsSyncLdapUsersAndRoles)
                {
                    showWarning = true;
                }
                else
                {
                    showWarning = false;
                }
            }
            else
            {
                if(IsLdapEnabled && IsSyncLdapUsersAndRoles)
                {
                    showWarning = false;
                }
            }
            ShowWarningTextForLdapSync = showWarning;
        }

        public bool ShowUserFields
        {
            get
            {
                return _showUserFields;
            }
            set
            {
                Set(ref _showUserFields, value);
            }
        }

        /// <summary>
        /// User fields are hidden only when editing with LDAP enabled, sync on and bypass off;
        /// every other combination shows them.
        /// </summary>
        private void UpdateShowUserFields()
        {
            if (IsEditMode)
            {
                if (IsLdapEnabled)
                {
                    if (!IsSyncLdapUsersAndRoles)
                        ShowUserFields = true;
                    else
                    {
                        if (IsBypassLdap)
                            ShowUserFields = true;
                        else
                            ShowUserFields = false;
                    }
                }
                else
                {
                    ShowUserFields = true;
                }
            }
            else
            {
                ShowUserFields = true;
            }
        }

        public bool IsUpdateInProgress
        {
            get
            {
                return _isUpdateInProgress;
            }
            private set
            {
                Set(ref _isUpdateInProgress, value);
            }
        }

        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                Set(ref _isEditMode, value);
            }
        }

        /// <summary>
        /// No caller awaits this async void method. DetermineIsSyncLdapUsersAndRoles returns true
        /// whenever it completes, so Update runs after each successful read, and the
        /// bypass-dependent flags are recomputed afterwards.
        /// </summary>
        private async void UpdateLdap()
        {
            if (await DetermineIsSyncLdapUsersAndRoles())
                Update();

            ExecuteUpdateBypassLdapCommand();
        }

        /// <summary>
        /// Forcing IsBypassLdap comes first because the three Update methods after it read
        /// IsBypassLdap; the setter also copies the value into CurrentUserInfo.BypassLdap, so a new
        /// user created while sync is on is saved with bypass set.
        /// </summary>
        void Update()
        {
            if (IsSyncLdapUsersAndRoles && !IsEditMode)
            {
                IsBypassLdap = true;
            }

            UpdateShowUserFields();
            UpdateShowWarningTextForLdapSync();
            UpdateChangePasswordEnable();
        }

        public ObservableCollection<VxUserModel> VxUserDetailsCollection { get; set; }

        public bool ShowChangePassword
        {
            get
            {
                return _showChangePassword;
            }
            set
            {
                Set(ref _showChangePassword, value);
            }
        }

        public bool ShowChangePasswordEnabled
        {
            get
            {
                return _showChangePasswordEnabled;
            }
            set
            {
                Set(ref _showChangePasswordEnabled, value);
            }
        }

        /// <summary>
        /// The change-password option is disabled only when editing a user while LDAP is enabled
        /// and not bypassed.
        /// </summary>
        private void UpdateChangePasswordEnable()
        {
            if (IsEditMode)
            {
                if (IsLdapEnabled && !IsBypassLdap)
                    ShowChangePasswordEnabled = false;
                else
                    ShowChangePasswordEnabled = true;
            }
            else
            {
                ShowChangePasswordEnabled = true;
            }
        }


        public PasswordConfirmationState PasswordState
        {
            get
            {
                return _passwordState;
            }
            set
            {
                Set(ref _passwordState, value);
            }
        }

        public bool IsGlobalPasswordExpirationEnabled
        {
            get
            {
                return _isGlobalPasswordExpirationEnabled;
            }
            set
            {
                Set(ref _isGlobalPasswordExpirationEnabled, value);
            }
        }

        /// <summary>
        /// VxUserDetailsCollection must have been assigned before Cleanup runs, because Clear is
        /// called on it.
        /// </summary>
        public override void Cleanup()
        {
            this.VxUserDetailsCollection.Clear();
            this.IsCleanedUp = true;
            base.Cleanup();
        }

        /// <summary>
        /// Passes true to GetRolesAsync. A null or empty result leaves the previous Roles in place.
        /// The cast needs the returned list to be a List&lt;DrareDorRoleModel&gt; at run time, or
        /// it throws InvalidCastException.
        /// </summary>
        private async Task ExecuteLoadRolesCommand()
        {
            var roleList = await this._serClient.GetRolesAsync(true);

            if (roleList != null && roleList.Count > 0)
            {
                this.Roles = (List<DrareDorRoleModel>)roleList;
            }
        }
        /// <summary>
        /// Only a change of a row's SelectedRole matters; it refreshes every row's view so each
        /// row's choices reflect the new selection.
        /// </summary>
        private void SelectUserRoles_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "SelectedRole"))
            {
                RolesSelectionChanged();
            }
        }

        #region Manages State of Save button
        /// <summary>
        /// The result is CheckUsersAndRoles, combined with CheckPassword(parameter, false) in some
        /// cases. When adding, the password is checked unless LDAP is enabled with neither sync nor
        /// bypass. When editing, it is checked only when LDAP is enabled and
        /// CurrentUserInfo.BypassLdap is set, whether sync is on or not. Example: editing with LDAP
        /// enabled and bypass ticked needs both checks to pass.
        /// </summary>
        private bool CanExecuteSaveCommand(object[] parameter)
        {
            if (!IsEditMode)
            {
                if (IsLdapEnabled)
                {
                    if (IsSyncLdapUsersAndRoles)
                        return CheckUsersAndRoles(parameter) && CheckPassword(parameter, false);
                    else
                    {
                        if (CurrentUserInfo.BypassLdap)
                            return CheckUsersAndRoles(parameter) && CheckPassword(parameter, false);
                        else
                            return CheckUsersAndRoles(parameter);
                    }
                }
                else
                {
                    return CheckUsersAndRoles(parameter) && CheckPassword(parameter, false);
                }
            }
            else
            {
                if (!IsLdapEnabled)
                {
                    return CheckUsersAndRoles(parameter);
                }
                else
                {
                    if (IsSyncLdapUsersAndRoles)
                    {
                        if (CurrentUserInfo.BypassLdap)
                            return CheckUsersAndRoles(parameter) && CheckPassword(parameter, false);
                        else
                            return CheckUsersAndRoles(parameter);
                    }
                    else
                    {
                        if (CurrentUserInfo.BypassLdap)
                            return CheckUsersAndRoles(parameter) && CheckPassword(parameter, false);
                        else
                            return CheckUsersAndRoles(parameter);
                    }
                }
            }
        }

        /// <summary>
        /// changePasswordSelected is true only when CheckUsersAndRoles calls this after finding no
        /// role or field change; it blocks the shortcut that accepts an unchanged bypass.
        /// </summary>
        private bool CheckPassword(object[] parameter, bool changePasswordSelected)
        {
            if (parameter == null)
            {
                return false;
            }

            // The parameter array is positional. Index 1 is the add password box and index 2 is the
            // edit password box. Both elements are cast and dereferenced without a null check.
            string passwordMaskedText = (parameter[1] as IHaveMaskedText).MaskedText;
            string confirmPasswordMaskedText = (parameter[2] as IHaveMaskedText).MaskedText;

            // When adding, only the add box at index 1 is validated, through IsValidUserInfo, and
            // the edit box text read above does not matter.
            if (!IsEditMode)
            {
                return IsValidUserInfo(parameter[1] as IHaveMaskedText);
            }

            // When editing and exactly one box has text, that box is validated alone.
            if (!string.IsNullOrWhiteSpace(passwordMaskedText) && string.IsNullOrWhiteSpace(confirmPasswordMaskedText))
            {
                return IsValidUserInfo(parameter[1] as IHaveMaskedText);
            }

            if (string.IsNullOrWhiteSpace(passwordMaskedText) && !string.IsNullOrWhiteSpace(confirmPasswordMaskedText))
            {
                return IsValidUserInfo(parameter[2] as IHaveMaskedText);
            }

            // Reached with both boxes empty, or with sync on whatever the boxes hold, since &&
            // binds before ||. Turning bypass on now gives false; bypass that was on and stays on
            // gives true unless a password change was chosen. Example: editing, both boxes empty,
            // bypass true before and after, changePasswordSelected false gives true.
            if (string.IsNullOrWhiteSpace(passwordMaskedText) && string.IsNullOrWhiteSpace(confirmPasswordMaskedText) || IsSyncLdapUsersAndRoles)
            {
                if (!OriginalUserInfo.BypassLdap && CurrentUserInfo.BypassLdap)
                    return false;
                if (OriginalUserInfo.BypassLdap && CurrentUserInfo.BypassLdap && !changePasswordSelected)
                    return true;
            }
            // Every other case, such as both boxes filled with sync off, gives false.
            return false;
        }

        /// <summary>
        /// Decides whether names and roles allow Save, and in edit mode whether anything has
        /// changed at all.
        /// </summary>
        private bool CheckUsersAndRoles(object[] parameter)
        {
            // True when at least one row has a selected role whose id is neither null nor "None".
            // Example: rows with ids "None" and null give false; rows with "None" and "r1" give
            // true.
            bool isRoleNameNotNone = SelectUserRoles.Any(userRole => userRole.SelectedRole?.Id != DEFAULT_ROLE && userRole.SelectedRole?.Id != null);

            if (!IsEditMode)
            {
                return IsValidUserName() && isRoleNameNotNone;
            }
            else
            {
                // Field edits are found through DrareDorUserModel.Equals between the original and
                // the working copy.
                bool isRoleUpdated = OriginalUserInfo is not null && !OriginalUserInfo.Equals(CurrentUserInfo);
                bool isUserValid = CurrentUserInfo is not null && !string.IsNullOrWhiteSpace(CurrentUserInfo.Name)
                      && CurrentUserInfo.Name.Length <= 64;
                // Ids are projected, blanks dropped and sorted the same way as in
                // PopulateEditUserRoles, so the comparison ignores row order. Example: rows with
                // ids "b", null and "a" give ["a", "b"], which equals a snapshot of ["a", "b"].
                IList<string> selectedRoleIds = (SelectUserRoles ?? new PropertyChangedObservableCollection<UserRolesModel>())
                        .Select(role => role?.SelectedRole?.Id ?? string.Empty)
                        .Where(roleId => !string.IsNullOrWhiteSpace(roleId))
                        .OrderBy(id => id)
                        .ToList();
                bool isRoleChanged = !(_originalSelectedUserRoleIds?.SequenceEqual(selectedRoleIds) ?? true);
                // Accepting a role change needs the change-role permission on the original user
                // and at least one row whose id is not "None".
                bool isNotNone = OriginalUserInfo.HasChangeRolePermission && SelectUserRoles.Any(userRole => userRole.SelectedRole?.Id != DEFAULT_ROLE);

                // Role changes are checked first. Field-only changes fall through to the name
                // check. When nothing has changed, only a password typed in the edit box can enable
                // Save.
                if (isRoleChanged)
                    return isNotNone;
                else if (isRoleUpdated)
                    return isUserValid;
                // A non-null text in the edit box at index 2 is enough to try CheckPassword; an
                // empty string is not null and still reaches it.
                if (parameter != null && (parameter[2] as IHaveMaskedText).MaskedText != null)
                    return CheckPassword(parameter, true);
                
            }
            return false;
        }

        /// <summary>
        /// Starts from the user name check. In edit mode it also requires a valid password when
        /// LDAP bypass has just been turned on, or when the change-password section is shown. When
        /// adding, it requires every row to have a role id and a valid password. Any exception is
        /// logged and counts as invalid input.
        /// </summary>
        private bool IsValidUserInfo(IHaveMaskedText passwordProvider)
        {
            try
            {
                var isValid = IsValidUserName();
                if (IsEditMode && IsLdapEnabled && IsBypassLdap && !OriginalUserInfo.BypassLdap)
                {
                    isValid = isValid && IsPasswordValid(passwordProvider);
                }
                if (IsEditMode && ShowChangePassword)
                {
                    isValid = isValid && IsPasswordValid(passwordProvider);
                }
                else if (!IsEditMode)
                {
                    isValid = isValid && !SelectUserRoles.Any(i => string.IsNullOrEmpty(i.SelectedRole?.Id)) && IsPasswordValid(passwordProvider);
                }

                return isValid;
            }
            catch (Exception ex)
            {
                Log.Error("User input validation failed", ex);
                return false;
            }
        }

        /// <summary>
        /// Accepts names of 1 to 64 characters that are not all whitespace. Trimming happens only
        /// in ExecuteSaveCommand, so surrounding spaces count toward the 64 here.
        /// </summary>
        private bool IsValidUserName()
        {
            return CurrentUserInfo is not null && CurrentUserInfo.Name is not null
                    && !string.IsNullOrWhiteSpace(CurrentUserInfo.Name)
                    && CurrentUserInfo.Name.Length <= 64;
        }

        /// <summary>
        /// PasswordState reflects the last ExecutePasswordEnterCommand run, not necessarily the
        /// provider passed in here.
        /// </summary>
        private bool IsPasswordValid(IHaveMaskedText passwordProvider)
        {
            return passwordProvider is not null && !string.IsNullOrWhiteSpace(passwordProvider.MaskedText)
                    && PasswordState == PasswordConfirmationState.VALID;
        }
        #endregion
        /// <summary>
        /// Takes the first ICloseable from the array as the window to close on success, and a
        /// masked-text provider chosen with IsEditMode passed to GetFirstOrDefault.
        /// </summary>
        private async Task ExecuteSaveCommand(object[] parameter)
        {
            SerenityResponse serResponse = null;
            var response = new AddUserResponse();
            UpdateResponse = new UpdateUserResponse();
            ICloseable windowProvider = parameter.GetFirstOrDefault<ICloseable>();
            IHaveMaskedText passwordProvider = parameter.GetFirstOrDefault<IHaveMaskedText>(IsEditMode);

            // While this is true, Cancel, adding or removing role rows, showing the password
            // change and password entry are all disabled; the finally block resets it even when an
            // exception escapes.
            IsUpdateInProgress = true;
            try
            {
                // The trimmed name is what both the restricted-name check and the server calls
                // see; for example "  user1 " becomes "user1".
                CurrentUserInfo.Name = CurrentUserInfo.Name?.Trim();

                if (IsEditMode)
                {
                    try
                    {
                        UpdateResponse = await this.UpdateUser();

                        if (UpdateResponse.Code == UpdateUserResponseType.UPDATED
                            || (UpdateResponse.Code == UpdateUserResponseType.CURRENT_USER_ROLE_UPDATED))
                        {
                            // The password change runs only after an update reported success, and
                            // its response replaces UpdateResponse, so a password failure is what
                            // the dialog shows.
                            if (ShowChangePassword)
                            {
                                UpdateResponse = await this.ChangeUserPassword(passwordProvider);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Updating VX user failed", ex);
                        UpdateResponse.Code = UpdateUserResponseType.FAILED;
                        UpdateResponse.Message = serResponse?.Message ?? string.Format(PhoenixStrings.VxUserUpdateFailedMessage, OriginalUserInfo.Name);
                    }

                    // The window stays open when ShowStatusDialogForUpdate reports failure.
                    if (ShowStatusDialogForUpdate(UpdateResponse))
                    {
                        windowProvider?.Close();
                    }
                }
                else
                {
                    // The check uses only the names gathered from the loaded roles, so no server
                    // call is made for a restricted name.
                    if (IsRestrictedUser(CurrentUserInfo.Name))
                    {
                        response.Code = AddUserResponseType.FAILED;
                        response.Message = PhoenixStrings.AddUserRestrictedUserError;
                    }
                    else
                    {
                        response = await this.AddUser(passwordProvider);
                    }

                    if (ShowStatusDialogForAdd(response))
                    {
                        windowProvider?.Close();
                    }
                }
            }
            finally
            {
                // Result always takes the code of the add response; edit outcomes are exposed
                // through UpdateResponse instead.
                Result = response.Code;
                IsUpdateInProgress = false;
            }
        }

        /// <summary>
        /// Adds the user, then assigns the selected roles. A failed assignment is reported
        /// separately, while the user stays added. The provider's MaskedText is read before
        /// anything else, so a null provider ends in the catch and is reported as a failed add.
        /// </summary>
        private async Task<AddUserResponse> AddUser(IHaveMaskedText passwordProvider)
        {
            AddUserResponse response = new AddUserResponse();
            try
            {
                var password = passwordProvider.MaskedText;
                // With LDAP enabled and no bypass, the typed password is replaced by the fixed
                // LDAP_PASSWORD value.
                if (IsLdapEnabled && !IsBypassLdap)
                    password = LDAP_PASSWORD;

                // A null response from AddUser counts as failure, the same as IsSuccess false.
                if ((await _serClient.AddUser(CurrentUserInfo, password))?.IsSuccess == true)
                {
                    response.Code = AddUserResponseType.ADDED;

                    // Assignment starts when any row's selected role name is not "None"; a row
                    // with no selection also satisfies this, because the comparison then gives
                    // null, not true.
                    if (SelectUserRoles.Any(i => i.SelectedRole?.Name.Equals(DEFAULT_ROLE) != true))
                    {
                        bool isSuccessfullyRoleAssigned = true;
                        foreach (UserRolesModel role in SelectUserRoles)
                        {
                            if (role.SelectedRole.Id != null)
                            {
                                role.IsAdded = await _serClient.AssignRole(CurrentUserInfo.Name.Trim(), role.SelectedRole.Id);
                                // The &= keeps going through all rows after a failure, so each
                                // row's IsAdded records its own result.
                                isSuccessfullyRoleAssigned &= role.IsAdded;
                            }
                        }

                        if (!isSuccessfullyRoleAssigned)
                        {
                            response.Code = AddUserResponseType.ROLE_ASSIGNEMENT_FAILED;
                            response.Message = string.Format(PhoenixStrings.AddUserRoleAssignFailedMessage, CurrentUserInfo.Name.Trim());
                        }
                    }
                }
                else
                {
                    Log.Error("Adding VX user failed");
                    response.Code = AddUserResponseType.FAILED;
                    response.Message = string.Format(PhoenixStrings.VxUserFailedAddErrorMessage, CurrentUserInfo.Name.Trim());
                }
            }
            catch (Exception ex)
            {
                Log.Error("Adding VX user failed", ex);
                response.Code = AddUserResponseType.FAILED;
                response.Message = string.Format(PhoenixStrings.VxUserFailedAddErrorMessage, CurrentUserInfo.Name.Trim());
            }

            return response;
        }

        /// <summary>
        /// Saves the user fields, then, with the change-role permission, removes original roles and
        /// assigns new ones. It finally marks role failures, or refreshes login information when
        /// the edited user's roles pass IsInternalAdmin. Any exception gives FAILED.
        /// </summary>
        private async Task<UpdateUserResponse> UpdateUser()
        {
            bool isRoleAdded = true;
            bool isRoleRemoved = true;
            bool isRoleUpdated = false;
            UpdateUserResponse response = new UpdateUserResponse();
            UserRolesModel role;
            try
            {
                // The enabled flag is handed to the save only when it changed, when the caller has
                // permission, and never for "admin", compared without regard to case.
                if (OriginalUserInfo.Enabled != CurrentUserInfo.Enabled
                    && CurrentUserInfo.Name.ToLower() != "admin"
                    && OriginalUserInfo.HasChangeEnabledPermission)
                {
                    // IsEnabled is set from Enabled only under the condition above; otherwise it
                    // keeps its current value.
                    if (CurrentUserInfo.Enabled)
                    {
                        CurrentUserInfo.IsEnabled = true;
                    }
                    else
                    {
                        CurrentUserInfo.IsEnabled = false;
                    }
                }

                if ((await _serClient.EditUser(CurrentUserInfo))?.Code == SerenityCode.Success)
                {
                    UpdateResponse.Code = UpdateUserResponseType.UPDATED;

                    if (OriginalUserInfo.HasChangeRolePermission)
                    {
                        // ToList on a null snapshot throws and is caught as a failed update, so
                        // PopulateEditUserRoles must have run first.
                        IList<string> originalSelected = _originalSelectedUserRoleIds.ToList();

                        var selectedRoles = SelectUserRoles
                        .Select(role => role?.SelectedRole?.Id ?? string.Empty)
                        .Where(roleId => !string.IsNullOrWhiteSpace(roleId))
                        .OrderBy(id => id)
                        .ToList();

                        // Call remove role API only if then role removed, modified and userrole set differs from original roleset
                        if ((!selectedRoles.Contains(DEFAULT_ROLE) && !selectedRoles.SequenceEqual(originalSelected))
                            && OriginalUserInfo.RolesList != null)
                        {
                            // Each original role is matched by name to a row. It is skipped when
                            // no row matches, or when the edited user is the site's signed-in user
                            // and the matched row's selection has no id; otherwise RemoveRole is
                            // called for it.
                            foreach (var serRole in OriginalUserInfo.RolesList)
                            {
                                role = SelectUserRoles.FirstOrDefault(i => string.Equals(i.SelectedRole?.Name, serRole.Name));

                                if (role is null || OriginalUserInfo.Name == _siteManager.SelectedSite.Username && role.SelectedRole?.Id == null)
                                {
                                    continue;
                                }
                                // After the first failed removal the conditional keeps the result
                                // false and no further removals are attempted.
                                isRoleRemoved = isRoleRemoved ? await _serClient.RemoveRole(OriginalUserInfo.Name, serRole.Id) : isRoleRemoved;
                            }
                        }

                        // Assignment is attempted only when every attempted removal succeeded.
                        if (isRoleRemoved)
                        {
                            foreach (UserRolesModel userRole in SelectUserRoles)
                            {
                                // Call add role api only if role is modified and original or selected is not none
                                if (userRole.SelectedRole?.Id != null && !isRoleUpdated)
                                {
                                    // Becomes true at the first row with an id whose role name is
                                    // absent from the original list, or when there is no original
                                    // list, and stays true for the rest of the loop.
                                    isRoleUpdated = OriginalUserInfo.RolesList == null || !OriginalUserInfo.RolesList.Any(i => userRole.SelectedRole.Name.Equals(i.Name));
                                }

                                // Rows showing "None" or the choose-role placeholder are never
                                // assigned and do not affect isRoleAdded.
                                if (userRole.SelectedRole?.Id != null && userRole.SelectedRole.Name != DEFAULT_ROLE
                                    && !string.Equals(userRole.SelectedRole.Name, PhoenixStrings.ChooseRoleLabel))
                                {
                                    // add role if role does not exist in serenity or orginal role is modified
                                    if (OriginalUserInfo.RolesList is null || !OriginalUserInfo.RolesList.Any(i => i.Name.Equals(userRole.SelectedRole.Name)))
                                    {
                                        userRole.IsAdded = await _serClient.AssignRole(OriginalUserInfo.Name, userRole.SelectedRole.Id);
                                    }
                                    // A row whose role was already in the original list keeps its
                                    // current IsAdded, which GetDefaultUserRoleModel sets to true.
                                    isRoleAdded = isRoleAdded && userRole.IsAdded;
                                }
                            }
                        }

                        // Besides a failed assignment, editing the site's signed-in user without
                        // selecting any role name outside the original list is also reported as a
                        // role assignment failure.
                        if (!isRoleAdded || (OriginalUserInfo.Name == _siteManager.SelectedSite.Username && !isRoleUpdated))
                        {
                            response.Code = UpdateUserResponseType.ROLE_ASSIGNEMENT_FAILED;
                            response.Message = PhoenixStrings.AddUserRoleAssignFailedMessage;
                        }

                        if (isRoleRemoved && isRoleAdded)
                        {
                            // A null role list is passed on as null; when IsInternalAdmin accepts
                            // the list, login information for that name is refreshed and
                            // CURRENT_USER_ROLE_UPDATED is returned.
                            if(_loginInitializer.IsInternalAdmin(CurrentUserInfo.RolesList?.ToList()))
                            {
                                await _loginInitializer.RefreshUserInformation(CurrentUserInfo.Name);
                                response.Code = UpdateUserResponseType.CURRENT_USER_ROLE_UPDATED;
                            }
                        }
                    }
                }
                else
                {
                    Log.Error("Updating VX user failed");
                    response.Code = UpdateUserResponseType.FAILED;
                    response.Message = PhoenixStrings.VxUpdateFailedErrorMessage;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Updating VX user failed", ex);
                response.Code = UpdateUserResponseType.FAILED;
                response.Message = PhoenixStrings.VxUserUpdateFailedMessage;
            }

            return response;
        }

        /// <summary>
        /// Changes the password only when the section is shown and the original user has
        /// change-password permission; otherwise it returns a new response with no code set. A
        /// server code of 0 means success, and known failure codes map to specific messages.
        /// </summary>
        private async Task<UpdateUserResponse> ChangeUserPassword(IHaveMaskedText passwordProvider)
        {
            UpdateUserResponse response = new UpdateUserResponse();
            try
            {
                if (ShowChangePassword && OriginalUserInfo.HasChangePasswordPermission)
                {
                    var serResponse = await _serClient.ChangeUserPassword(OriginalUserInfo.Name, passwordProvider.MaskedText, CurrentUserInfo.ChangePassword);
                    //Checks for Serenity Code.
                    if (serResponse != null && serResponse.Code == 0)
                    {
                        response.Code = UpdateUserResponseType.UPDATED;
                    }
                    else
                    {
                        response.Code = UpdateUserResponseType.PASSWORD_UPDATE_FAILED;
                        // A null server response takes the default branch and gets the generic
                        // failure message with the user's name.
                        switch (serResponse?.Code)
                        {
                            case SerenityCode.PASSWORD_REQUIRES_MORE_DIGITS:
                                response.Message = PhoenixStrings.PasswordReqMoreDigitsMessage;
                                break;
                            case SerenityCode.PASSWORD_REQUIRES_MORE_LOWERCASE:
                                response.Message = PhoenixStrings.PasswordReqMoreLower;
                                break;
                            case SerenityCode.PASSWORD_REQUIRES_MORE_SPECIAL:
                                response.Message = PhoenixStrings.PasswordReqMoreSpecial;
                                break;
                            case SerenityCode.PASSWORD_REQUIRES_MORE_UPPERCASE:
                                response.Message = PhoenixStrings.PasswordReqMoreUpper;
                                break;
                            case SerenityCode.PASSWORD_TOO_SIMILAR:
                                response.Message = PhoenixStrings.PasswordTooShort;
                                break;
                            case SerenityCode.PASSWORD_TOO_SIMIlAR_INFO: // password cannot be same as user info
                                response.Message = PhoenixStrings.PasswordTooSimilar;
                                break;
                            default:
                                response.Message = string.Format(PhoenixStrings.VxUserPasswordChangeFailed, OriginalUserInfo.Name);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception marks the password update failed without setting a message.
                response.Code = UpdateUserResponseType.PASSWORD_UPDATE_FAILED;
                Log.Error("Changing user password is failed.", ex);
            }
            return response;
        }

        #region Manages State of Cancel button
        private bool CanExecuteCancelCommand(object arg)
        {
            try
            {
                // Cancel is disabled while a save is running.
                return !IsUpdateInProgress;
            }
            catch (Exception ex)
            {
                Log.Error("error", ex);
                return false;
            }
        }

        private void ExecuteCancelCommand(ICloseable windowProvider)
        {
            // Result is set before closing, so code reading Result after the window closes sees
            // CANCEL.
            Result = AddUserResponseType.CANCEL;
            windowProvider?.Close();
        }
        #endregion

        #region Manage Addition of Role
        /// <summary>
        /// Allowed only when no save is running, the row count is below Roles.Count - 1, and the
        /// last row holds a real role. The minus one accounts for the choose-role placeholder
        /// PopulateEditUserRoles puts in Roles; for example, 4 entries including the placeholder
        /// allow at most 3 rows.
        /// </summary>
        private bool CanExecuteAddAnotherRoleCommand()
        {
            if (!IsUpdateInProgress)
            {
                if (SelectUserRoles.Count == Roles.Count - 1)
                {
                    return false;
                }

                var lastUserRolemodel = SelectUserRoles?.LastOrDefault()?.SelectedRole;
                // The "?? true" parts make an empty collection or a last row with no selection
                // count as disabled, as do "None" and the placeholder.
                if ((lastUserRolemodel?.Name.Equals(DEFAULT_ROLE) ?? true) || (lastUserRolemodel?.Name.Equals(PhoenixStrings.ChooseRoleLabel) ?? true))
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        private void ExecuteAddAnotherRoleCommand()
        {
            if (this.SelectUserRoles == null)
                SelectUserRoles = new PropertyChangedObservableCollection<UserRolesModel>();
            // A new row starts on Roles.FirstOrDefault(), which is the choose-role placeholder
            // once PopulateEditUserRoles has run.
            UserRolesModel defaultRole = GetDefaultUserRoleModel();
            this.SelectUserRoles.Add(defaultRole);

            // Reaching the row limit switches the tooltip to the all-roles-selected text, which
            // explains why the command is now disabled.
            if (SelectUserRoles?.Count == Roles.Count - 1)
            {
                this.AddAnotherRoleDisabledTootip = PhoenixStrings.AlreadySelectedAllRolesErrorTooltip;
                NotifyPropertyChanged(nameof(AddAnotherRoleDisabledTootip));
            }
            NotifyPropertyChanged(nameof(SelectUserRoles));
            // Sent through the MVVM Light default messenger with the new row, so a listening view
            // can scroll to it.
            Messenger.Default.Send(new ScrollIntoViewMessage(defaultRole));
        }
        #endregion

        #region Manage Removal of Role
        private bool CanExecuteRemoveRoleCommand(object arg)
        {
            return !IsUpdateInProgress;
        }

        /// <summary>
        /// Takes the row to remove, drops its selected role from each row's combobox list and
        /// refreshes each row's view so that role is offered again, removes the row, and restores
        /// the normal tooltip when the count is no longer at the limit.
        /// </summary>
        private void ExecuteRemoveRoleCommand(object parameter)
        {
            UserRolesModel userRole = parameter as UserRolesModel;
            var selectedRole = userRole?.SelectedRole;
            if (SelectUserRoles != null)
            {
                string firstRole = SelectUserRoles.Select(userRole => userRole.Id).FirstOrDefault();

                bool isFirstRole = SelectUserRoles.Count > 1 ? string.Equals(firstRole, userRole.Id) : false;

                foreach (var role in SelectUserRoles)
                {
                    // Rows built by GetDefaultUserRoleModel share one list, so the role leaves it
                    // on the first pass and later Remove calls find nothing.
                    role.SelectedRolesInCombobox.Remove(selectedRole);
                    role.RolesView.Refresh();
                }

                this.SelectUserRoles.Remove(userRole);

                if (SelectUserRoles.Count != Roles.Count - 1)
                {
                    AddAnotherRoleDisabledTootip = PhoenixStrings.AddAnotherRoleToolTip;
                }


            }
            NotifyPropertyChanged(nameof(SelectUserRoles));

        }
        #endregion

        #region Manage Showing Password change
        private bool CanExecuteShowPasswordChangeCommand()
        {
            // The password change section can only be toggled while editing and when no save is
            // running.
            return !IsUpdateInProgress && IsEditMode;
        }

        private void ExecuteShowPasswordChangeCommand()
        {
            ShowChangePassword = !ShowChangePassword;
        }
        #endregion

        private bool CanExecutePasswordEnterCommand(IHaveMaskedText arg)
        {
            return !IsUpdateInProgress;
        }

        /// <summary>
        /// Validates the password and its confirmation pair and stores the outcome in
        /// PasswordState, which IsPasswordValid reads.
        /// </summary>
        private void ExecutePasswordEnterCommand(IHaveMaskedText parameter)
        {
            // Starts as VALID, so a provider without a confirmation provider leaves the state
            // VALID.
            PasswordState = PasswordConfirmationState.VALID;

            if (parameter != null)
            {
                IHaveMaskedText passwordProvider = parameter;
                IHaveMaskedText confirmationProvider = passwordProvider.ConfirmPasswordProvider;

                if (confirmationProvider is not null)
                {
                    // Once either text has a value, a mismatch is checked before length. Example:
                    // "abcdefgh" against "abcdefg" gives MISMATCHED, two equal 7-character texts
                    // give TOO_SHORT, and two equal 8-character texts stay VALID.
                    if (passwordProvider.MaskedText.HasValue() || confirmationProvider.MaskedText.HasValue())
                    {
                        if (!string.Equals(passwordProvider.MaskedText, confirmationProvider.MaskedText))
                        {
                            PasswordState = PasswordConfirmationState.MISMATCHED;
                        }
                        else if (passwordProvider.MaskedText.Length < 8 || confirmationProvider.MaskedText.Length < 8)
                        {
                            PasswordState = PasswordConfirmationState.TOO_SHORT;
                        }
                    }
                    else
                    {
                        PasswordState = PasswordConfirmationState.EMPTY;
                    }
                }
            }
            else
            {
                PasswordState = PasswordConfirmationState.EMPTY;
            }
        }

        /// <summary>
        /// ADDED closes the window without a dialog. ROLE_ASSIGNEMENT_FAILED shows an error but
        /// still counts as success, because the user exists. Every other code shows the failure
        /// dialog and keeps the window open.
        /// </summary>
        private bool ShowStatusDialogForAdd(AddUserResponse response)
        {
            bool success = false;

            switch (response.Code)
            {
                case AddUserResponseType.ADDED:
                    success = true;
                    break;
                case AddUserResponseType.ROLE_ASSIGNEMENT_FAILED:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.AddUserRoleAssignFailedTitle, response.Message);
                    success = true;
                    break;
                case AddUserResponseType.FAILED:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, response.Message);
                    break;
                default:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, response.Message);
                    break;
            }

            return success;
        }

        /// <summary>
        /// Role assignment failure shows an OK dialog and still closes the window because the user
        /// fields were saved. A password failure shows the same kind of dialog but keeps the window
        /// open so the password can be entered again. Other codes show the generic failure dialog.
        /// </summary>
        private bool ShowStatusDialogForUpdate(UpdateUserResponse response)
        {
            bool success = false;
            switch (response.Code)
            {
                case UpdateUserResponseType.UPDATED: // Fall through
                case UpdateUserResponseType.CURRENT_USER_ROLE_UPDATED:
                    success = true;
                    break;
                case UpdateUserResponseType.ROLE_ASSIGNEMENT_FAILED:
                    _windowMgr.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(
                        PhoenixStrings.UserUpdateFailedDialogTitle,
                        response.Message,
                        new DialogButtonModel[] {
                                new DialogButtonDefault(PhoenixStrings.OkButton)
                        }));
                    success = true;
                    break;
                case UpdateUserResponseType.PASSWORD_UPDATE_FAILED:
                    _windowMgr.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(
                        PhoenixStrings.UserUpdateFailedDialogTitle,
                        response.Message,
                        new DialogButtonModel[] {
                                new DialogButtonDefault(PhoenixStrings.OkButton)
                        }));
                    success = false;
                    break;
                default:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, response.Message);
                    break;
            }
            return success;
        }


        /// <summary>
        /// The server's restricted accounts among the members of the loaded roles; a new user may not take one of
        /// their names.
        /// </summary>
        private IEnumerable<string> RestrictedUsers => (_roles ?? new List<DrareDorRoleModel>())
            .SelectMany(role => role.Users ?? Enumerable.Empty<DrareDorUserModel>())
            .Where(user => user.IsRestrictedUser)
            .Select(user => user.Name);

        /// <summary>
        /// Uses ordinary case-sensitive string equality, and with no roles loaded no name counts as
        /// restricted.
        /// </summary>
        private bool IsRestrictedUser(string userName)
        {
            return RestrictedUsers.Contains(userName);
        }

        /// <summary>
        /// Builds the role rows. It inserts the choose-role placeholder at index 0 of Roles, so new
        /// rows start on it and the row limit subtracts one. It resets the shared combobox list,
        /// creates one row per original role when editing, ensures at least one row, and records
        /// the original id snapshot.
        /// </summary>
        public void PopulateEditUserRoles()
        {
            Roles?.Insert(0, new DrareDorRoleModel(false) { Name = PhoenixStrings.ChooseRoleLabel });
            SelectedRolesInCombobox = new List<DrareDorRoleModel>();

            if (IsEditMode)
            {
                // generate user role data for the edit user.
                if (this.OriginalUserInfo?.RolesList != null
                        && this.OriginalUserInfo.RolesList.Any())
                {
                    foreach (var role in this.OriginalUserInfo.RolesList)
                    {
                        UserRolesModel userRole = GetDefaultUserRoleModel();
                        // Roles are matched by name; when no loaded role has that name, the row's
                        // SelectedRole is null.
                        userRole.SelectedRole = Roles.FirstOrDefault(i => string.Equals(i.Name, role.Name));
                        // Rows for the site's signed-in user, matched ignoring case, get IsOther
                        // set to false.
                        if (CurrentUserInfo.Name.Equals(_siteManager.SelectedSite.Username, StringComparison.InvariantCultureIgnoreCase))
                        {
                            userRole.IsOther = false;
                        }

                        SelectUserRoles.Add(userRole);
                    }
                }
            }

            // There is always at least one row. In edit mode it selects the role named "None" if
            // one exists and null otherwise; when adding, it keeps the placeholder.
            if (SelectUserRoles.Count == 0)
            {
                UserRolesModel userRole = GetDefaultUserRoleModel();

                if (IsEditMode)
                {
                    userRole.SelectedRole = userRole.Roles.Where(role => role.Name?.Equals(DEFAULT_ROLE) ?? false).FirstOrDefault();
                }

                this.SelectUserRoles.Add(userRole);
            }

            RefreshRolesList();

            // Uses the same projection as CheckUsersAndRoles and UpdateUser so the lists compare
            // equal when nothing changed. Example: original roles with ids "r2" and "r1" give
            // ["r1", "r2"].
            _originalSelectedUserRoleIds = (SelectUserRoles ?? new PropertyChangedObservableCollection<UserRolesModel>())
                .Select(role => role?.SelectedRole?.Id ?? string.Empty)
                .Where(roleId => !string.IsNullOrWhiteSpace(roleId))
                .OrderBy(id => id)
                .ToList();
        }

        /// <summary>
        /// With no configuration both flags become false. Otherwise LDAP follows Enabled and sync
        /// follows LdapUsersAndRoles, taken as false when unset. It returns true whenever it
        /// completes, and exceptions from the service reach the caller.
        /// </summary>
        public async Task<bool> DetermineIsSyncLdapUsersAndRoles()
        {
            LdapModel ldapValue = await _serClient.GetLdapConfigAsync();
            if (ldapValue == null)
            {
                IsLdapEnabled = false;
                IsSyncLdapUsersAndRoles = false;
            }
            else
            {
                IsLdapEnabled = ldapValue.Enabled;
                IsSyncLdapUsersAndRoles = ldapValue.LdapUsersAndRoles.GetValueOrDefault(false);
            }
            return true;
        }

        /// <summary>
        /// Each row gets a new Guid string as Id, which ExecuteRemoveRoleCommand compares. It also
        /// gets its own list built from the current Roles, so later inserts into Roles do not reach
        /// existing rows. IsAdded starts true, so rows that are never sent to AssignRole count as
        /// added.
        /// </summary>
        private UserRolesModel GetDefaultUserRoleModel()
        {
            return new UserRolesModel()
            {
                Id = Guid.NewGuid().ToString(),
                IsAdded = true,
                Roles = new List<DrareDorRoleModel>(Roles),
                SelectedRolesInCombobox = SelectedRolesInCombobox,
                SelectedRole = Roles.FirstOrDefault()
            };
        }

        public void RolesSelectionChanged()
        {
            //singleton SelectedRolesInCombobox changes, without fully refreshing its user model's RoleList, other user model hasn't noticed it.
            //therefore, manual refresh is needed.
            RefreshRolesList();
        }

        /// <summary>
        /// Calls Refresh on each row's RolesView so each row's role choices are evaluated again.
        /// </summary>
        public void RefreshRolesList()
        {
            foreach (var roleModel in SelectUserRoles)
            {
                roleModel.RolesView.Refresh();
            }
        }

        /// <summary>
        /// Recomputes the password-exempt and change-password flags, which depend on IsBypassLdap;
        /// UpdateLdap also calls it once the LDAP configuration is read.
        /// </summary>
        private void ExecuteUpdateBypassLdapCommand()
        {
            UpdateShowPasswordExempt();
            UpdateChangePasswordEnable();
        }

        private async Task ExecuteLoadGlobalPasswordSettingsCommandAsync()
        {
            try
            {

                var result = await _serClient.GetConfigAuthAsync();
                // Any exception, including one from a null result, is only logged as a warning,
                // and the previous IsGlobalPasswordExpirationEnabled value is kept.
                IsGlobalPasswordExpirationEnabled = result.PasswordExpirationEnabled;
            }
            catch (Exception ex)
            {
                Log.WarnException($"Error while loading global user settings.", ex);
            }
        }
    }
}
