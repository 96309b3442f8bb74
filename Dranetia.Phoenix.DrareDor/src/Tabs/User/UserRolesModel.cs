/*
 * Holds one role choice for a user, together with a sorted and filtered view of the available
 * roles. Choosing a role moves it into SelectedRolesInCombobox and takes the previous choice out.
 * The view hides every role in that list except this model's own selection, so roles already
 * picked there are not offered again. The choose-role placeholder and "None" are never recorded in
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Comparers;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class UserRolesModel : CommonViewModelBase
    {
        private DrareDorRoleModel _selectedRole;
        private bool _isAdded;
        private bool _isOther = true;
        private string _id;
        private List<DrareDorRoleModel> _selectedRolesInCombobox;
        private List<DrareDorRoleModel> _roles;
        private CollectionView _rolesView;
        private const string DEFAULT_ROLE = "None";

        public List<DrareDorRoleModel> SelectedRolesInCombobox
        {
            get { return _selectedRolesInCombobox; }
            set { Set(ref _selectedRolesInCombobox, value); }
        }

        public List<DrareDorRoleModel> Roles
        {
            get { return _roles; }
            set { Set(ref _roles, value); }
        }

        public string Id
        {
            get { return _id; }
            set { Set(ref _id, value); }
        }

        public CollectionView RolesView
        {
            get
            {
                // The view is built lazily, once, around the Roles list present at first access,
                // so assigning Roles later does not rebuild it. Sorting is by Name ignoring case,
                // with the choose-role label pinned first.
                if (_rolesView == null)
                {
                    _rolesView = new ListCollectionView(Roles)
                    {
                        CustomSort = new CaseInsensitiveListViewComparer { SortBy = "Name",
                            StringToAlwaysSortAsFirst = PhoenixStrings.ChooseRoleLabel},
                        Filter = CustomerFilter
                    };
                }
                return _rolesView;
            }
        }

        public DrareDorRoleModel SelectedRole
        {
            get { return _selectedRole; }
            set
            {
                try
                {
                    // Example: changing from "Admin" to "Viewer" removes Admin and adds Viewer,
                    // while changing to "None" only removes Admin, since placeholders are never
                    // added.
                    if (_selectedRole != null && !_selectedRole.Name.Equals(PhoenixStrings.ChooseRoleLabel) && !_selectedRole.Name.Equals(DEFAULT_ROLE))
                    {
                        SelectedRolesInCombobox.Remove(_selectedRole);
                    }

                    if (value != null && !value.Name.Equals(PhoenixStrings.ChooseRoleLabel) && !value.Name.Equals(DEFAULT_ROLE))
                    {
                        SelectedRolesInCombobox.Add(value);
                    }

                    Set(ref _selectedRole, value);
                    // Refresh reapplies CustomerFilter, so the removed old role becomes visible
                    // again and the new one stays visible as the current selection.
                    RolesView.Refresh();
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so a failed change raises no error
                    // to the binding.
                    Log.Error("Error while changing the selected role.", ex);
                }
            }
        }

        public bool IsAdded
        {
            get { return _isAdded; }
            set { Set(ref _isAdded, value); }
        }

        private bool CustomerFilter(object item)
        {
            var role = item as DrareDorRoleModel;
            // verify the selected role is added to the list (default selected role)
            if (role == SelectedRole)
            {
                return true; // do not remove selected role
            }
            // Any other role already recorded in the list is hidden; items that are not a
            // DrareDorRoleModel become null through the as cast and are checked as null.
            return !SelectedRolesInCombobox.Contains(role);
        }

        public bool IsOther
        {
            get { return _isOther; }
            set { Set(ref _isOther, value); }
        }
    }
}
