/*
 * Models one user for the user tab: profile fields, account flags, which fields may be edited,
 * permission flags and the roles assigned to the user. The ISerUser constructor reads all of this
 * from service data and builds a role model for each assigned role, plus a sorted, comma separated
 * Role string. UpdateUserDetailsFrom copies only part of that state into an existing instance, and
 * Clone relies on it, so anything it skips keeps its default in a clone. DisplayName, ToString and
 * IsFilterByText derive display and search text from the name fields.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class DrareDorUserModel : VxUserModel, ISourceTag
    {
        /// <summary>
        /// Readonly; UpdateUserDetailsFrom clears and refills it rather than replacing it.
        /// </summary>
        private readonly IList<DrareDorRoleModel> _assignedRoles = new List<DrareDorRoleModel>();

        private bool _isRestrictedUser = false;
        private bool _isAccountEnabledWriteable = true;
        private bool _isFirstNameWriteable = true;
        private bool _isLastNameWriteable = true;
        private bool _hasChangePasswordPermission = false;
        private bool _hasEditPermission = false;
        private bool _hasEditAccountPermission = false;
        private bool _hasDeletePermission = false;
        private bool _hasChangeRolePermission = false;
        private List<ISerRole> _rolesList;
        private string _commonName;
        private string _organization;
        private string _organizationalUnit;

        /// <summary>
        /// Gives a parenthesized name for display. FirstName "Ann" with LastName "Lee" gives "(Ann
        /// Lee)", only "Lee" gives "(Lee)", and no names give an empty string.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(FirstName) || !string.IsNullOrEmpty(LastName))
                {
                    if (!string.IsNullOrEmpty(FirstName))
                    {
                        if (!string.IsNullOrEmpty(LastName))
                        {
                            return $"({FirstName} {LastName})";
                        }
                        return $"({FirstName})";
                    }
                    return $"({LastName})";
                }
                return "";
            }
        }

        /// <summary>
        /// This setter, like those of HasChangePasswordPermission, HasEditPermission,
        /// HasChangeRolePermission and RolesList, writes the field without change notification,
        /// unlike the setters that go through Set.
        /// </summary>
        public bool IsRestrictedUser 
        { 
            get
            {
                return _isRestrictedUser;
            }
            set
            {
                _isRestrictedUser = value;
            }
        }

        /// <summary>
        /// Get-only, so only the ISerUser constructor sets it; clones and parameterless instances
        /// keep false.
        /// </summary>
        public bool IsInternalOnlyUser { get; }

        public bool HasDeletePermission 
        { 
            get
            {
                return _hasDeletePermission;
            }
            set
            {
                Set(ref _hasDeletePermission, value);
            }
        }

        public bool HasChangePasswordPermission
        {
            get
            {
                return _hasChangePasswordPermission;
            }
            set
            {
                _hasChangePasswordPermission = value;
            }
        }

        public bool HasEditPermission
        {
            get
            {
                return _hasEditPermission;
            }
            set
            {
                _hasEditPermission = value;
            }
        }

        public bool IsAccountEnabledWriteable 
        { 
            get
            {
                return _isAccountEnabledWriteable;
            }
            set
            {
                Set(ref _isAccountEnabledWriteable, value);
            }
        }

        public bool IsFirstNameWriteable
        {
            get
            {
                return _isFirstNameWriteable;
            }
            set
            {
                Set(ref _isFirstNameWriteable, value);
            }
        }

        public bool IsLastNameWriteable
        {
            get
            {
                return _isLastNameWriteable;
            }
            set
            {
                Set(ref _isLastNameWriteable, value);
            }
        }

        public bool HasEditAccountPermission
        {
            get
            {
                return _hasEditAccountPermission;
            }
            set
            {
                Set(ref _hasEditAccountPermission, value);
            }
        }

        /// <summary>
        /// Holds the raw service roles as given; AssignedRoles holds the model objects built from
        /// them.
        /// </summary>
        public List<ISerRole> RolesList
        {
            get
            {
                return _rolesList;
            }
            set
            {
                _rolesList = value;
            }
        }

        public bool HasChangeRolePermission
        {
            get
            {
                return _hasChangeRolePermission;
            }
            set
            {
                _hasChangeRolePermission = value;
            }
        }

        public string CommonName
        {
            get
            {
                return _commonName;
            }
            set
            {
                Set(ref _commonName, value);
            }
        }

        /// <summary>
        /// The ISourceTag members expose Id and Name directly; the property and icon name are
        /// always empty.
        /// </summary>
        public string SourceID => Id;

        public string SourceName => Name;

        public string Organization
        {
            get
            {
                return _organization;
            }
            set
            {
                Set(ref _organization, value);
            }
        }

        public string SourceProperty => string.Empty;

        public string SourceNameWithProperty => Name;

        public string SourceImageIconName => string.Empty;

        public string OrganizationalUnit
        {
            get
            {
                return _organizationalUnit;
            }
            set
            {
                Set(ref _organizationalUnit, value);
            }
        }

        private bool _isSourceAvailable = true;

        public bool IsSourceAvailable
        {
            get { return _isSourceAvailable; }
            set { Set(ref _isSourceAvailable, value); }
        }

        /// <summary>
        /// Exposes the private list itself, so callers that add to it change this user's roles.
        /// </summary>
        public IList<DrareDorRoleModel> AssignedRoles => _assignedRoles;

        /// <summary>
        /// Leaves every property at its default; Clone uses it before copying values in.
        /// </summary>
        public DrareDorUserModel()
        {
        }

        public DrareDorUserModel(ISerUser user)
        {
            // A null user leaves the model at its defaults.
            if (user != null)
            {
                Email = user.Email;
                EmployeeId = user.EmployeeId;
                FirstName = user.FirstName;
                Id = user.Id;
                LastName = user.LastName;
                Name = user.Name;
                Notes = user.Note;
                PhoneNumber = user.PhoneNumber;
                // A missing UserAccount makes these three flags false.
                AllowRunAs = user.UserAccount?.AllowRunAs ?? false;
                BypassLdap = user.UserAccount?.BypassLdap ?? false;
                PasswordExpirationDisabled = user.UserAccount?.PasswordExpirationDisabled ?? false;
                PasswordExpiration = user.PasswordExpiration;
                IsRestrictedUser = user.IsRestrictedUser;
                // Restricted accounts count as internal-only unless they are named admin, compared
                // without case. For example, a restricted "Admin" gives false and a restricted
                // "svc" gives true.
                IsInternalOnlyUser = user.IsRestrictedUser && !user.Name.Equals("admin", StringComparison.InvariantCultureIgnoreCase);
                HasChangePasswordPermission = user.CanChangePassword();
                HasEditPermission = user.HasEditPermission();
                HasEditAccountPermission = user.UserAccount?.CanEdit ?? false;
                HasDeletePermission = user.HasDeletePermission();
                HasChangeRolePermission = user.HasChangeRolePermission();
                // Because the nullable result is compared to false, a missing UserAccount makes
                // the field non-writeable, just as a field reported read-only does.
                IsAccountEnabledWriteable = user.UserAccount?.IsWritableFieldReadOnly("Enabled") == false;
                IsFirstNameWriteable = user.IsWritableFieldReadOnly("FirstName") == false;
                IsLastNameWriteable = user.IsWritableFieldReadOnly("LastName") == false;
                // Without a UserAccount, the enabled state falls back to IsRestrictedUser.
                IsEnabled = user.UserAccount?.Enabled ?? IsRestrictedUser;
                RolesList = user.Roles;

                // Populate assigned roles
                if (RolesList?.Count > 0)
                {
                    // Each role becomes a new DrareDorRoleModel, which in turn builds its own user
                    // models from that role's users.
                    RolesList.ForEach((ISerRole role) => AssignedRoles.Add(new DrareDorRoleModel(role)));

                    // Update the old style role comma separated string
                    var roles = RolesList.Select(i => i.Name).ToList();
                    // Names are sorted before joining, so roles "Viewer" and "Admin" give "Admin,
                    // Viewer". A user with no roles keeps Role null.
                    roles.Sort();
                    Role = string.Join(", ", roles);
                }
            }
        }

        /// <summary>
        /// Null is ignored. Profile fields, the editability flags, IsEnabled and Role are copied,
        /// but IsRestrictedUser, the permission flags, RolesList, CommonName, Organization and
        /// OrganizationalUnit are not.
        /// </summary>
        public void UpdateUserDetailsFrom(DrareDorUserModel userDetails)
        {
            if (userDetails != null)
            {
                AllowRunAs = userDetails.AllowRunAs;
                BypassLdap = userDetails.BypassLdap;
                PasswordExpirationDisabled = userDetails.PasswordExpirationDisabled;
                PasswordExpiration = userDetails.PasswordExpiration;
                Email = userDetails.Email;
                EmployeeId = userDetails.EmployeeId;
                FirstName = userDetails.FirstName;
                Id = userDetails.Id;
                LastName = userDetails.LastName;
                Name = userDetails.Name;
                Notes = userDetails.Notes;
                PhoneNumber = userDetails.PhoneNumber;
                IsAccountEnabledWriteable = userDetails.IsAccountEnabledWriteable;
                IsFirstNameWriteable = userDetails.IsFirstNameWriteable;
                IsLastNameWriteable = userDetails.IsLastNameWriteable;
                IsEnabled = userDetails.IsEnabled;
                Role = userDetails.Role;

                // Populate assigned roles
                AssignedRoles.Clear();
                // After this step, AssignedRoles holds the same role model instances as
                // userDetails, not copies of them.
                if (userDetails.AssignedRoles.Any<DrareDorRoleModel>())
                {
                    userDetails.AssignedRoles.ForEach(role => AssignedRoles.Add(role));
                }
            }
        }

        /// <summary>
        /// Hides the base Clone; the result is built through UpdateUserDetailsFrom, so it carries
        /// only what that method copies.
        /// </summary>
        public new object Clone()
        {
            DrareDorUserModel user = new DrareDorUserModel();
            user.UpdateUserDetailsFrom(this);
            return user;
        }

        /// <summary>
        /// Does a case-insensitive substring match, using the current culture, against Name or
        /// DisplayName, without trimming. Because DisplayName includes its parentheses, a filter of
        /// "(" matches any user who has a first or last name.
        /// </summary>
        public bool IsFilterByText(string filterText)
        {
            // If filter text is empty, return true
            if (string.IsNullOrEmpty(filterText))
            {
                return true;
            }

            return (Name.HasValue() && Name.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                || (DisplayName.HasValue() && DisplayName.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// Falls back from the full name to a single name to Name: only LastName "Lee" gives "Lee",
        /// and no names give Name. UserModelTagSelectorWrapper uses this for its Name.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
            {
                return FirstName + " " + LastName;
            }
            if (!string.IsNullOrEmpty(FirstName))
            {
                return FirstName;
            }
            if (!string.IsNullOrEmpty(LastName))
            {
                return LastName;
            }
            return Name;
        }

        public UserModelTagSelectorWrapper WrapForTagSelector()
        {
            return new UserModelTagSelectorWrapper(this);
        }

        private string _role;
        private bool _changePassword;

        /// <summary>The user's role names, sorted and comma separated, as the user list shows them.</summary>
        public string Role
        {
            get => _role;
            set => Set(ref _role, value);
        }

        /// <summary>The user must choose a new password at the next sign-in (sent with a password change).</summary>
        public bool ChangePassword
        {
            get => _changePassword;
            set => Set(ref _changePassword, value);
        }
    }
}
