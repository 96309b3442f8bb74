/*
 * Drives a window that creates or edits a role by choosing permission categories and the
 * permissions inside them. On load it fetches the full permission schema and merges it into one
 * master tree. It then marks the role's existing permissions and takes a snapshot of the result.
 * Two filtered views over the tree's top-level categories split them into available and selected
 * lists, and RefreshSelection re-filters both after any selection change. The save command stays
 * disabled until the name and category choices are valid and, in edit mode, something differs from
 * the snapshot or a resource was edited. Saving sends the selected permissions to the add or
 * update service call and closes the window unless the save failed.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    /// <summary>
    /// Defines view model for add role window.
    /// </summary>
    public class AddRoleWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Turns a privilege value into the display name shown in the resource editor title and in
        /// the failed-permissions dialog.
        /// </summary>
        private readonly PermissionSchemaNameConverter _permissionSchemaNameConverter = new PermissionSchemaNameConverter();

        private readonly IRoleListManager _roleListManager;
        private readonly IAppEnvironment _appEnvironment;
        private readonly ISerenityClientService _serenityClientService;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly ISecurityManager _securityManager;
        private DrareDorRoleModel _selectedRole;
        /// <summary>
        /// Root of the permission tree; its Permissions are the top-level categories both
        /// collection views wrap.
        /// </summary>
        private DrareDorPermissionSchemaModel _permissionSchemaMasterList;
        /// <summary>
        /// Snapshot of the master tree taken at the end of loading; edit-mode save enablement
        /// compares the live tree against it.
        /// </summary>
        private DrareDorPermissionSchemaModel _permissionSchemaMasterListCopy;
        private ICollectionView _availablePermissionSchemaCollectionView;
        private ICollectionView _selectedSchemaCollectionView;
        /// <summary>
        /// True while the user is picking a category from the available list; choosing a category
        /// or adding all resets it to false.
        /// </summary>
        private bool _isSelectingPermission;
        /// <summary>
        /// Separator of permission paths, which UpdateSelectedPermissions splits into segments.
        /// </summary>
        private const char SLASH_CHARACTER = '/';
        /// <summary>
        /// Privilege value of a category that is never offered in the available list, never
        /// selected by add-all, and left out of the count behind IsShowAddAllCategories.
        /// </summary>
        private const string INTERNAL_PRIVILAGE_VALUE = "/internal";
        private string _roleName;
        private bool _isSaveInProgress;
        private bool _isEditMode;
        /// <summary>
        /// Set once the resource editor returns a result; it lets save be enabled in edit mode when
        /// the tree and name are otherwise unchanged.
        /// </summary>
        private bool _isResourcesModified;
        private bool _isPrivilegeResourceLoading;
        private readonly IList<DrareDorPermissionSchemaModel> _removePermissionsList;

        /// <summary>Initializes a new instance of the <see cref="AddRoleWindowViewModel"/> class.</summary>
        /// <param name="securityManager">Defines Security Manager</param>
        /// <param name="siteManager">Defines Site manager</param>
        /// <param name="roleListManager">Defines role list manager.</param>
        /// <param name="serenityClientService">Defines serenity client service.</param>
        /// <param name="windowMgr">Defines global window manager</param>
        /// <param name="appEnvironment">Defines application environment.</param>
        public AddRoleWindowViewModel(ISecurityManager securityManager, ISiteListManager siteManager, IRoleListManager roleListManager, ISerenityClientService serenityClientService, IGlobalWindowManager windowMgr, IAppEnvironment appEnvironment)
        {
            // The constructor only stores services and wires commands; data arrives later through
            // SelectedRole, CopiedRoleId, IsEditMode and the loaded command.
            _securityManager = securityManager;
            _siteManager = siteManager;
            _windowMgr = windowMgr;
            _roleListManager = roleListManager;
            _appEnvironment = appEnvironment;
            _serenityClientService = serenityClientService;
            Result = new RoleResponseModel();
            _permissionSchemaMasterList = new DrareDorPermissionSchemaModel();
            _removePermissionsList = new List<DrareDorPermissionSchemaModel>();
            AddAllCategoriesCommand = new RelayCommand(ExecuteAddAllCategoriesCommand);
            SelectAllPermssionCategoriesCommand = new RelayCommand<DrareDorPermissionSchemaModel>(ExecuteSelectAllPermssionCategoriesCommand);
            LoadedCommand = new RelayCommand(ExecuteLoadedCommand);
            DeletePermissionCommand = new RelayCommand<object[]>(ExecuteDeletePermissionCommand);
            // Save is the only async command and the only one with a CanExecute check; the check
            // runs CanExecuteSaveCommand on each requery.
            SaveCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            SelectPermissionSchemaCommand = new RelayCommand<object[]>(ExecuteSelectPermissionSchemaCommand);
            SelectPermissionCategorySchemaCommand = new RelayCommand<DrareDorPermissionSchemaModel>(ExecuteSelectPermissionCategorySchemaCommand);
            EditResourceCommand = new RelayCommand<object[]>(ExecuteEditResourceCommand);
            CollapseAllPermissionSchema = new RelayCommand<DrareDorPermissionSchemaModel>(ExecuteCollapseAllPermissionSchema);
        }

        /// <summary>Gets the value of command for selecting all permissions from categories.</summary>
        public ICommand SelectAllPermssionCategoriesCommand { get; private set; }

        /// <summary>Gets add all permission schema categories command.</summary>
        public ICommand AddAllCategoriesCommand { get; private set; }

        /// <summary>Gets loaded command event.</summary>
        public ICommand LoadedCommand { get; private set; }

        /// <summary>Gets delete command</summary>
        public ICommand DeletePermissionCommand { get; private set; }

        /// <summary>Gets save command delegate</summary>
        public ICommand SaveCommand { get; private set; }

        /// <summary>Gets select permission schema command.</summary>
        public ICommand SelectPermissionSchemaCommand { get; private set; }

        /// <summary>Gets select permission category schema command.</summary>
        public ICommand SelectPermissionCategorySchemaCommand { get; private set; }

        /// <summary>Gets the command for editing the resources of a permission.</summary>
        public ICommand EditResourceCommand { get; private set; }

        /// <summary>Gets the command for collapsing all permission schemas.</summary>
        public ICommand CollapseAllPermissionSchema { get; private set; }

        /// <summary>
        /// Gets or sets the result of the save operation.
        /// </summary>
        public RoleResponseModel Result { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether save is in progress
        /// </summary>
        public bool IsSaveInProgress
        {
            get => _isSaveInProgress;
            set
            {
                Set(ref _isSaveInProgress, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether roles resource is loading
        /// </summary>
        public bool IsPrivilegeResourceLoading
        {
            get => _isPrivilegeResourceLoading;
            set
            {
                Set(ref _isPrivilegeResourceLoading, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating selected role details
        /// </summary>
        public DrareDorRoleModel SelectedRole
        {
            get => _selectedRole;
            set
            {
                // RoleName is overwritten from the role only when a different role object is
                // assigned, so reassigning the same role keeps the user's edited name.
                if (Set(ref _selectedRole, value))
                {
                    RoleName = _selectedRole?.Name;
                }
            }
        }

        /// <summary>
        /// Leaves picking mode, collapses every category by passing no exception, then selects and
        /// expands the chosen one. The refresh moves it from the available view to the selected
        /// view.
        /// </summary>
        private void ExecuteSelectPermissionCategorySchemaCommand(DrareDorPermissionSchemaModel permissionSchema)
        {
            IsSelectingPermission = false;
            ExecuteCollapseAllPermissionSchema();
            permissionSchema.IsSelected = true;
            permissionSchema.IsExpanded = true;
            RefreshSelection();
        }

        /// <summary>
        /// Selected schema collection view.
        /// </summary>
        public ICollectionView SelectedSchemaCollectionView
        {
            get
            {
                if (_selectedSchemaCollectionView == null)
                {
                    // The view wraps the Permissions collection that exists on first access, so
                    // categories must be merged into that same instance (as UpdatePermissionSchema
                    // does on load) to appear here.
                    _selectedSchemaCollectionView = new ListCollectionView(_permissionSchemaMasterList?.Permissions);
                    // Shows only categories whose IsSelected is true; RefreshSelection must run
                    // after selection flags change because the filter is not re-run automatically.
                    _selectedSchemaCollectionView.Filter = permissionSchema => (permissionSchema as DrareDorPermissionSchemaModel)?.IsSelected ?? false;
                }

                return _selectedSchemaCollectionView;
            }
        }

        /// <summary>
        /// Available permissions collection view.
        /// </summary>
        public ICollectionView AvailablePermissionSchemaCollectionView
        {
            get
            {
                if (_availablePermissionSchemaCollectionView == null)
                {
                    _availablePermissionSchemaCollectionView = new ListCollectionView(_permissionSchemaMasterList?.Permissions);
                    // Shows a category only when it is unselected and is not the internal
                    // privilege, so each non-internal category appears in exactly one of the two
                    // views after a refresh.
                    _availablePermissionSchemaCollectionView.Filter = permissionSchema => ((permissionSchema as DrareDorPermissionSchemaModel)?.IsSelected == false) && (!INTERNAL_PRIVILAGE_VALUE.Equals((permissionSchema as DrareDorPermissionSchemaModel)?.PrivilegeValue));
                }

                return _availablePermissionSchemaCollectionView;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is in permission select state.
        /// </summary>
        public bool IsSelectingPermission
        {
            get => _isSelectingPermission;
            set
            {
                Set(ref _isSelectingPermission, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether is show add all permissions button or not.
        /// </summary>
        public bool IsShowAddAllCategories
        {
            // True while the number of selected categories differs from the number of non-internal
            // ones. Example: five categories, one internal, two selected gives 2 versus 4, so the
            // add-all button shows. With all four selected, both counts are 4 and it hides. With
            // no master list both sides are null and the result is false.
            get => (_permissionSchemaMasterList?.Permissions?.Count(permission => permission.IsSelected) != _permissionSchemaMasterList?.Permissions?.Count(permission => !INTERNAL_PRIVILAGE_VALUE.Equals(permission.PrivilegeValue)));
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is edit mode or not.
        /// </summary>
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                Set(ref _isEditMode, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating role name of the role.
        /// </summary>
        public string RoleName
        {
            get => _roleName;
            set
            {
                Set(ref _roleName, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating copied role id.
        /// </summary>
        public string CopiedRoleId { get; set; }

        /// <summary>
        /// Gets or sets the permission schema master list.
        /// </summary>
        public DrareDorPermissionSchemaModel PermissionSchemaMasterList
        {
            get => _permissionSchemaMasterList;
            set
            {
                Set(ref _permissionSchemaMasterList, value);
            }
        }

        /// <summary>
        /// Command to select all permission categories.
        /// </summary>
        private void ExecuteAddAllCategoriesCommand()
        {
            // Every category is collapsed first, even the internal one that is not selected, so
            // only the last category ends up expanded.
            IsSelectingPermission = false;
            foreach (DrareDorPermissionSchemaModel permission in _permissionSchemaMasterList?.Permissions)
            {
                permission.IsExpanded = false;
                if (!INTERNAL_PRIVILAGE_VALUE.Equals(permission.PrivilegeValue))
                {
                    permission.IsSelected = true;
                    permission.IsExpanded = false;
                    // AllowAllPermissions marks the whole category as granted; at save time every
                    // non-root permission beneath it is sent and reset.
                    permission.AllowAllPermissions = true;
                }
            }

            // Expands the last category in the master list regardless of whether it was selected,
            // then refreshes both views and the add-all flag.
            _permissionSchemaMasterList.Permissions.LastOrDefault().IsExpanded = true;
            RefreshSelection();
        }

        /// <summary>
        /// Command to fire on permission selection 
        /// </summary>
        /// <param name="permissionSchemas">Permission schema data.</param> 
        /// <remark>
        /// [0] -> Selected permission schema.
        /// [1] -> Parent permsssion schema.
        /// </remark>
        private void ExecuteSelectPermissionSchemaCommand(object[] permissionSchemas)
        {
            DrareDorPermissionSchemaModel permissionSchema = permissionSchemas[0] as DrareDorPermissionSchemaModel;
            DrareDorPermissionSchemaModel parentSchemaModel = permissionSchemas[1] as DrareDorPermissionSchemaModel;

            // SelectPermissionSchema returning true triggers the parent-permission warning.
            // Confirming the dialog stores a flag in the app environment and persists it, so the
            // warning never shows again.
            if (RolePermissionHelper.SelectPermissionSchema(permissionSchema, parentSchemaModel))
            {
                if (!_appEnvironment.HideAddingParentPermissionWarningDialog && _windowMgr.ShowWarningDialog(PhoenixStrings.AddingRolePermissionWarningMessage))
                {
                    _appEnvironment.HideAddingParentPermissionWarningDialog = true;
                    _appEnvironment.Save();
                }
            }

            RolePermissionHelper.SelectPermissionSchema(permissionSchema, parentSchemaModel);
            // The parent is refreshed so its nested list reflects the changed selection; the
            // top-level views are not re-filtered here.
            parentSchemaModel.Refresh();
        }

        /// <summary>
        /// Command to fire on permission category selection.
        /// </summary>
        /// <param name="permissionSchema">selected permission schema.</param>
        private void ExecuteSelectAllPermssionCategoriesCommand(DrareDorPermissionSchemaModel permissionSchema)
        {
            // Selects every permission under the category and refreshes it; the category's own
            // selected state in the top-level views is untouched.
            permissionSchema.UpdatePermissionSelection(true);
            permissionSchema.Refresh();
        }

        /// <summary>
        /// Command to fire on loaded event.
        /// </summary>
        private async void ExecuteLoadedCommand()
        {
            // Runs as async void from the view's loaded event, so exceptions from the schema fetch
            // are not caught here.
            DrareDorPermissionSchemaModel permissionSchemaList = await _serenityClientService.GetAllPermissionSchemaAsync();
            // Resource loading for the role's assigned privileges starts whether or not the schema
            // fetch returned data.
            LoadPrivilegeResources();
            if (permissionSchemaList != null)
            {
                // The order below matters: the role's permissions are marked first, then role
                // details are applied, the views and command states are refreshed, and the
                // allow-all flags are computed. The copy is taken last so the fully loaded state
                // counts as unchanged for edit-mode save checks.
                _permissionSchemaMasterList.UpdatePermissionSchema(permissionSchemaList);
                UpdateSelectedPermissions();
                RolePermissionHelper.UpdatePermissionSchema(_permissionSchemaMasterList, SelectedRole);
                RefreshSelection();
                // Forces WPF to re-evaluate CanExecute, so the save button reflects the loaded
                // data without waiting for user input.
                CommandManager.InvalidateRequerySuggested();
                CheckAllowAllPermissionDetails();
                _permissionSchemaMasterListCopy = _permissionSchemaMasterList.Copy();
            }
        }


        /// <summary>
        /// Loads Privilage Resource Data
        /// </summary>
        private void LoadPrivilegeResources()
        {
            try
            {
                if (SelectedRole != null)
                {
                    IsPrivilegeResourceLoading = true;
                    foreach (DrareDorPrivilege privilege in SelectedRole.AssignedPrivileges)
                    {
                        privilege.Resources.Clear();
                        // When the window copies an existing role, resources are read from the
                        // source role's id instead of the selected role's id.
                        string roleId = string.IsNullOrEmpty(CopiedRoleId) ? SelectedRole.Id : CopiedRoleId;
                        // The callback appends each returned page to the privilege's Resources,
                        // which were cleared just above so pages are not duplicated on reload.
                        _serenityClientService.GetPrivilegeResourcesAsync(roleId, privilege.Id, (page) => privilege.Resources.AddRange(page));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error while loading resources linked with the privilege", ex);
            }
            finally
            {
                // Runs after the loop has issued all requests; failures raised while issuing them
                // are logged rather than rethrown.
                IsPrivilegeResourceLoading = false;
            }
        }

        /// <summary>
        /// Updates selected permissions.
        /// </summary>
        private void UpdateSelectedPermissions()
        {
            if (SelectedRole?.PermissionsList == null)
            {
                return;
            }

            foreach (string permission in SelectedRole.PermissionsList)
            {
                // Converts a path into segments. Example: "/a/b/" trims to "a/b" and splits to
                // ["a","b"]. A null path becomes "" and splits to [""].
                List<string> permissions = (permission?.Trim(SLASH_CHARACTER) ?? string.Empty).Split(SLASH_CHARACTER).ToList();
                // List.Remove drops only the first empty segment, such as the single [""] from an
                // empty path or the one from a doubled slash like "a//b".
                permissions.Remove(string.Empty);
                // Each path is applied to the master tree on its own; the internal value is passed
                // along for the tree's own handling.
                _permissionSchemaMasterList.UpdatePermssion(permissions, INTERNAL_PRIVILAGE_VALUE);
            }
        }

        /// <summary>
        /// Command to fire on permission remove/red icon click.
        /// </summary>
        /// <param name="permissionSchemas">Permission schema data.</param> 
        /// <remark>
        /// [0] -> Selected permission schema.
        /// [1] -> Parent permsssion schema.
        /// </remark>
        private void ExecuteDeletePermissionCommand(object[] permissionSchemas)
        {
            bool isSchemaSelected = true;
            bool isRolePermissionSelected = false;
            DrareDorPermissionSchemaModel permissionSchema = permissionSchemas[0] as DrareDorPermissionSchemaModel;
            // A match among the top-level categories means a whole category is being removed;
            // otherwise the permission is searched for in the flattened tree as a nested entry.
            DrareDorPermissionSchemaModel primaryPermissionSchema =
                _permissionSchemaMasterList?.Permissions?.FirstOrDefault(permission => permission.PrivilegeValue == permissionSchema.PrivilegeValue);
            if (primaryPermissionSchema == null)
            {
                isSchemaSelected = false;
                primaryPermissionSchema = _permissionSchemaMasterList.FlatPermissionList.Find(permission => permission.PrivilegeValue.Equals(permissionSchema.PrivilegeValue));
                // For a nested entry, only the entry itself is checked against the manage-roles
                // privilege.
                isRolePermissionSelected = string.Equals(primaryPermissionSchema?.PrivilegeValue, PermissionId.ManageRoles.GetEnumMemberValue());
            }
            else
            {
                // For a whole category, any manage-roles permission anywhere below it blocks
                // removal in the same way.
                isRolePermissionSelected = primaryPermissionSchema?.FlatPermissionList?.Any(p => string.Equals(p.PrivilegeValue, PermissionId.ManageRoles.GetEnumMemberValue())) ?? false;
            }

            // Removing manage-roles is refused with an error when the role reports that the
            // current user cannot remove it, or when there is no role or user to check; nothing is
            // changed in that case.
            if (isRolePermissionSelected && !(SelectedRole?.CanUserRemoveRole(_securityManager.SerUser?.Name) ?? false))
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.RolePermissionWarningTitle, PhoenixStrings.OwnManageRolesPermissionDeleteMessage);
                return;
            }

            // The delete warning applies only to nested entries that still have selected child
            // permissions, and confirming it suppresses the warning permanently through the saved
            // app environment.
            bool showDeletePermissionWarning = primaryPermissionSchema.Permissions.Any(permission => permission.IsSelected);
            if (!isSchemaSelected && !_appEnvironment.HideDeletePermissionWarningDialog && showDeletePermissionWarning &&
                _windowMgr.ShowWarningDialog(PhoenixStrings.DeleteRolePermissionWarningMessage))
            {
                _appEnvironment.HideDeletePermissionWarningDialog = true;
                _appEnvironment.Save();
            }

            // Deselects the entry and everything below it, then records it in the removal list.
            primaryPermissionSchema?.UpdatePermissionSelection(false);
            _removePermissionsList.Add(primaryPermissionSchema);

            if (isSchemaSelected)
            {
                // Only category removal changes the top-level filters, so only then are both views
                // and the add-all flag refreshed.
                RefreshSelection();
            }

            if (permissionSchemas != null && permissionSchemas.Count() > 1)
            {
                (permissionSchemas[1] as DrareDorPermissionSchemaModel).Refresh();
            }
        }

        /// <summary>
        /// Command to fire on editing the resources of a permission.
        /// </summary>
        /// <param name="permissionSchemas">selected permission schema.</param>
        /// <remarks>
        /// [0] -> Selected Permission.
        /// </remarks>
        private void ExecuteEditResourceCommand(object[] permissionSchemas)
        {
            string privilegeName = string.Empty;
            DrareDorPermissionSchemaModel permissionDetail = null;
            if (permissionSchemas != null)
            {
                permissionDetail = permissionSchemas[0] as DrareDorPermissionSchemaModel;
                // The display name is computed only when arguments are given, and it is used as
                // the editor window's title text.
                privilegeName = Convert.ToString(_permissionSchemaNameConverter.Convert(permissionDetail.PrivilegeValue, typeof(string), null, CultureInfo.CurrentUICulture));
            }

            // The editor receives the raw command arguments and the whole master tree; a non-null
            // result carries the edited privilege and its resource state.
            DrareDorPermissionSchemaModel permissionSchema = _windowMgr.ShowResourceEditWindow(permissionSchemas, privilegeName, PermissionSchemaMasterList);
            if (permissionSchema != null)
            {
                // Applies the edit in this order: copy the privilege details, push the resource
                // state up to the parents, recompute this entry's resource details, then propagate
                // down to the children.
                permissionDetail.Privilege.UpdateDetailsFrom(permissionSchema.Privilege);
                permissionDetail.UpdateParentPermissions(PermissionSchemaMasterList, permissionSchema.ResourceState, true);
                permissionDetail.SetResourceDetails();
                permissionDetail.UpdateChildPermissions(PermissionSchemaMasterList);
                // Marks a resource change, which can enable save in edit mode even when the tree
                // comparison sees no difference.
                _isResourcesModified = true;
            }
        }

        /// <summary>
        /// Re-runs both view filters and raises change notice for IsShowAddAllCategories, because
        /// that property is computed and has no setter to notify.
        /// </summary>
        private void RefreshSelection()
        {
            AvailablePermissionSchemaCollectionView.Refresh();
            SelectedSchemaCollectionView.Refresh();
            NotifyPropertyChanged(nameof(IsShowAddAllCategories));
        }

        /// <summary>
        /// Determine if the condition is valid to execute command.
        /// </summary>
        /// <param name="windowProvider">Defines save window operations.</param>
        /// <returns>Returns a value indicating whether true if execute is valid, otherwise false.</returns>
        private bool CanExecuteSaveCommand(ICloseable windowProvider)
        {
            // Blocks a second save while one is running; IsSaveInProgress is cleared in the save's
            // finally block.
            if (IsSaveInProgress)
            {
                return false;
            }

            bool modelChanged = true;
            if (IsEditMode)
            {
                // In edit mode the tree counts as changed only when the structural comparison with
                // the load snapshot fails; in add mode it always counts as changed.
                modelChanged = !ValidatePermissionSchemaModel(PermissionSchemaMasterList, _permissionSchemaMasterListCopy);
            }

            // Valid input means a non-blank name and no selected category that has neither any
            // permission selected nor allow-all set. Example: a category picked but left empty
            // disables save.
            if (!string.IsNullOrWhiteSpace(RoleName ?? string.Empty) &&
                !SelectedSchemaCollectionView.OfType<DrareDorPermissionSchemaModel>().Any(permissions => permissions.IsSelected && !permissions.IsAtLeastOnePermissionSelected && !permissions.AllowAllPermissions))
            {
                if (!modelChanged)
                {
                    // An existing role whose tree and name both match what was loaded is saveable
                    // only after a resource edit. Example: renaming the role alone makes the names
                    // differ, so the method returns true.
                    if (string.Equals(RoleName, SelectedRole?.Name) && !string.IsNullOrEmpty(SelectedRole.Id))
                    {
                        return _isResourcesModified;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Execute save command method which calls rest service client for save the role details.
        /// </summary>
        /// <param name="windowProvider">Defines save window operations.</param>
        private async Task ExecuteSaveCommand(ICloseable windowProvider)
        {
            try
            {
                IsSaveInProgress = true;
                // The trimmed name is written to the role before the request, so surrounding
                // spaces never reach the service.
                SelectedRole.Name = RoleName.Trim();
                List<DrareDorPermissionSchemaModel> permissionSchemas = new List<DrareDorPermissionSchemaModel>();
                // Only categories passing the selected view's filter are gathered, and within each
                // one the main root entries are never sent.
                foreach (DrareDorPermissionSchemaModel drareDorPermissionSchema in SelectedSchemaCollectionView.OfType<DrareDorPermissionSchemaModel>())
                {
                    foreach (DrareDorPermissionSchemaModel permission in drareDorPermissionSchema.FlatPermissionList)
                    {
                        if (!permission.IsMainRoot && (drareDorPermissionSchema.AllowAllPermissions || permission.IsSelected))
                        {
                            if (drareDorPermissionSchema.AllowAllPermissions)
                            {
                                // Under an allow-all category each permission is reset before
                                // being sent, and unselected ones are included too.
                                permission.ResetPermissionSchemaDetails(true);
                            }

                            permissionSchemas.Add(permission);
                        }
                    }
                }

                // An empty role id means a new role, so it is created; otherwise the existing role
                // is updated.
                if (string.IsNullOrEmpty(SelectedRole.Id))
                {
                    Result = await _serenityClientService.AddRoleDetails(SelectedRole, permissionSchemas);
                }
                else
                {
                    Result = await _serenityClientService.UpdateRoleDetails(SelectedRole, permissionSchemas);
                }

                // Any status besides CREATED or UPDATED shows the service's message, or a default
                // create or update message when it is empty. The early return still runs the
                // finally block, which closes the window unless the status is FAILED.
                if (Result.ResponseStatus != RoleResponseStatus.CREATED && Result.ResponseStatus != RoleResponseStatus.UPDATED)
                {
                    // Takes the name back from the response's role details when they are present,
                    // so the role model matches the server.
                    SelectedRole.Name = (Result.RoleDetails != null) ? Result.RoleDetails.Name : SelectedRole.Name;
                    string message = Result.Message;
                    if (string.IsNullOrEmpty(message))
                    {
                        message = string.IsNullOrEmpty(SelectedRole.Id) ? PhoenixStrings.RoleCreationFailureMessage : PhoenixStrings.RoleUpdateFailureMessage;
                    }

                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, message);

                    return;
                }

                // A partial success, with the role saved but some permissions failing, lists the
                // failed permissions by display name and then closes the window.
                if (Result.FailedPermissions?.Any() == true)
                {
                    List<string> failedPermissions = new List<string>();
                    Result.FailedPermissions.ToList().ForEach(permission => failedPermissions.Add(_permissionSchemaNameConverter.Convert(permission.GetEnumMemberValue(), null, null, null).ToString()));
                    _windowMgr.ShowErrorDialogWithBulletedPoints(failedPermissions, PhoenixStrings.FailedDialogTitle, PhoenixStrings.PermissionAssignFailureMessage);
                }
            }
            catch (Exception ex)
            {
                // Marking the result FAILED keeps the window open in the finally block below.
                Result.ResponseStatus = RoleResponseStatus.FAILED;
                Log.Error("Error while creating the role", ex);
            }
            finally
            {
                IsSaveInProgress = false;
                if (Result.ResponseStatus != RoleResponseStatus.FAILED)
                {
                    windowProvider?.Close();
                }
            }
        }

        /// <summary>
        /// Execute Collapse All Permission Schema command.
        /// </summary>
        /// <param name="selectedPermissionSchema">Selected DrareDorPermissionSchemaModel</param>
        private void ExecuteCollapseAllPermissionSchema(DrareDorPermissionSchemaModel selectedPermissionSchema = null)
        {
            // Collapses every category except the one passed in; with no argument, every category
            // is collapsed.
            foreach (DrareDorPermissionSchemaModel permissionSchema in PermissionSchemaMasterList.Permissions)
            {
                if (selectedPermissionSchema == null || permissionSchema != selectedPermissionSchema)
                {
                    permissionSchema.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Marks each selected category as allowing all permissions when none of its permissions restricts its resources, and expands the last selected category.
        /// </summary>
        private void CheckAllowAllPermissionDetails()
        {
            // The query is lazy, so the checks, loop and final expand each re-read the current
            // selection flags.
            IEnumerable<DrareDorPermissionSchemaModel> permissionSchemaList = PermissionSchemaMasterList?.Permissions?.Where(permission => permission.IsSelected);
            if (permissionSchemaList != null && permissionSchemaList.Any())
            {
                foreach (DrareDorPermissionSchemaModel permissionSchema in permissionSchemaList)
                {
                    permissionSchema.AllowAllPermissions = true;
                    permissionSchema.IsExpanded = false;
                    foreach (DrareDorPermissionSchemaModel permission in permissionSchema?.FlatPermissionList)
                    {
                        // Any permission whose resources are limited beyond ANY or MATCH_PARENT
                        // turns allow-all off. Example: one permission set to a specific resource
                        // list makes the category non-allow-all.
                        if (permission.ResourceState != ResourceState.ANY && permission.ResourceState != ResourceState.MATCH_PARENT)
                        {
                            permissionSchema.AllowAllPermissions = false;
                        }
                    }
                }

                permissionSchemaList.LastOrDefault().IsExpanded = true;
            }
        }

        /// <summary>
        /// Returns true when both trees match structurally, and recurses through child permissions
        /// by way of ValidatePermissionDetails. Identical references match, and exactly one null
        /// does not. A null PrivilegeValue on the original side is treated as matching.
        /// </summary>
        private bool ValidatePermissionSchemaModel(DrareDorPermissionSchemaModel permissionSchemaOriginal, DrareDorPermissionSchemaModel permissionSchemaCopy)
        {
            if (permissionSchemaOriginal == permissionSchemaCopy)
            {
                return true;
            }

            if (permissionSchemaOriginal == null || permissionSchemaCopy == null)
            {
                return false;
            }

            if (ValidatePermissionRestriction(permissionSchemaOriginal.Restrictions, permissionSchemaCopy.Restrictions) &&
                ValidatePermissionDetails(permissionSchemaOriginal.Permissions, permissionSchemaCopy.Permissions))
            {
                if (permissionSchemaOriginal.IsGroup.Equals(permissionSchemaCopy.IsGroup) &&
                    permissionSchemaOriginal.IsSelected.Equals(permissionSchemaCopy.IsSelected) &&
                    permissionSchemaOriginal.AllowAllPermissions.Equals(permissionSchemaCopy.AllowAllPermissions) &&
                    string.Equals(permissionSchemaOriginal.Name, permissionSchemaCopy.Name) && ValidatePrivilege(permissionSchemaOriginal.Privilege, permissionSchemaCopy.Privilege) &&
                    (permissionSchemaOriginal.PrivilegeValue?.Equals(permissionSchemaCopy.PrivilegeValue) ?? true) &&
                    permissionSchemaOriginal.ResourceState.Equals(permissionSchemaCopy.ResourceState))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Restrictions match only when they hold the same strings in the same order; reordering
        /// counts as a change.
        /// </summary>
        private bool ValidatePermissionRestriction(IList<string> restrictionOriginal, IList<string> restrictionCopy)
        {
            // Checking reference equality.
            if (restrictionOriginal == restrictionCopy)
            {
                return true;
            }

            if (restrictionOriginal == null || restrictionCopy == null)
            {
                return false;
            }

            return restrictionOriginal.SequenceEqual(restrictionCopy);
        }

        /// <summary>
        /// Children are paired by index, so a reordered list is reported as different even when it
        /// holds the same permissions.
        /// </summary>
        private bool ValidatePermissionDetails(KeyedList<string, DrareDorPermissionSchemaModel> permissionsOriginal, KeyedList<string, DrareDorPermissionSchemaModel> permissionsCopy)
        {
            // Check for reference equality.
            if (permissionsOriginal == permissionsCopy)
            {
                return true;
            }

            if (permissionsOriginal == null || permissionsCopy == null)
            {
                return false;
            }

            if (permissionsOriginal.Count.Equals(permissionsCopy.Count))
            {
                for (int i = 0; i < permissionsOriginal.Count; i++)
                {
                    if (!ValidatePermissionSchemaModel(permissionsOriginal[i], permissionsCopy[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Privileges are compared by id, priority, restriction flags, permission id and resource
        /// count; resource contents are not compared, which is why resource edits are tracked
        /// separately through _isResourcesModified.
        /// </summary>
        private bool ValidatePrivilege(DrareDorPrivilege privilegeOriginal, DrareDorPrivilege privilegeCopy)
        {
            if (privilegeOriginal == privilegeCopy)
            {
                return true;
            }

            if (privilegeOriginal == null || privilegeCopy == null)
            {
                return false;
            }

            if (string.Equals(privilegeOriginal.Id, privilegeCopy.Id) && privilegeOriginal.Priority.Equals(privilegeCopy.Priority) &&
                privilegeOriginal.Restricted.Equals(privilegeCopy.Restricted) && privilegeOriginal.ExcludeRestricted.Equals(privilegeCopy.ExcludeRestricted) &&
                privilegeOriginal.PermissionId.Equals(privilegeCopy.PermissionId) && privilegeOriginal.ResourceCount.Equals(privilegeCopy.ResourceCount))
            {
                return true;
            }

            return false;
        }
    }
}
