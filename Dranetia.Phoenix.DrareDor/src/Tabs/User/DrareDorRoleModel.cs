/*
 * Holds one role for the user tab: its identity, member users, privileges and the permission
 * strings read from those privileges, plus flags for what may be done with it. The ISerRole
 * constructor builds all of this from service data, while the parameterless constructor makes an
 * empty role or a list separator. UpdateRoleDetailsFrom copies another instance into this one in
 * place, and Clone uses it to fill a fresh copy, so any field that method skips is also missing
 * from clones.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class DrareDorRoleModel : RoleModel, ISourceTag, ICloneable
    {

        /// <summary>
        /// Readonly, so the collection instance never changes; UpdateRoleDetailsFrom clears and
        /// refills it instead of replacing it.
        /// </summary>
        private readonly SynchronizedObservableCollection<DrareDorUserModel> _users = new SynchronizedObservableCollection<DrareDorUserModel>();

        private bool _isExpanded;

        public List<ISerPrivilege> Privileges { get; set; } = new List<ISerPrivilege>();

        public List<DrareDorPrivilege> AssignedPrivileges { get; } = new List<DrareDorPrivilege>();

        /// <summary>
        /// Holds one entry per privilege, in the same order as AssignedPrivileges: the EnumMember
        /// value of the privilege's PermissionId, or an empty string when none is found.
        /// </summary>
        public List<string> PermissionsList { get; set; } =  new List<string>();

        /// <summary>
        /// Computed from Users, so no setter announces it; UpdateRoleDetailsFrom raises its change
        /// notification explicitly.
        /// </summary>
        public int UserCount
        {
            get => Users?.Count ?? 0;
        }

        /// <summary>
        /// Writes the field without change notification, unlike IsSourceAvailable.
        /// </summary>
        public bool IsExpanded 
        {
            get => _isExpanded;
            set => _isExpanded = value;
        }

        public bool IsRoleRemovable { get; private set; } = true;

        public SynchronizedObservableCollection<DrareDorUserModel> Users => _users;

        public bool IsSeparator { get; private set; }

        public bool HasEditPermission { get; private set; }

        public bool HasDeletePermission { get; private set; }

        /// <summary>
        /// The ISourceTag members expose Id and Name directly; the property and icon name are
        /// always empty.
        /// </summary>
        public string SourceID => Id;
        public string SourceName => Name;
        public string SourceProperty => string.Empty;
        public string SourceNameWithProperty => Name;
        public string SourceImageIconName => string.Empty;

        private bool _isRoleAvailable = true;
        public bool IsSourceAvailable
        {
            get { return _isRoleAvailable; }
            set { Set(ref _isRoleAvailable, value); }
        }


        public DrareDorRoleModel(ISerRole role)
        {
            // A null role leaves every property at its default.
            if (role != null)
            {
                Name = role.Name;
                Internal = role.Internal;
                Id = role.Id;

                if (role.Users != null)
                {
                    foreach (ISerUser user in role.Users)
                    {
                        Users.Add(new DrareDorUserModel(user));
                    }

                    // Users are sorted by Name, ascending, once all of them have been added.
                    Users.Sort(x => x.Name, ListSortDirection.Ascending);
                }

                Privileges = role?.Privileges?.ToList() ?? new List<ISerPrivilege>();
                IsRoleRemovable = role.IsRoleRemovable;
                HasDeletePermission = role.HasDeletePermission;
                HasEditPermission = role.HasEditPermission;
                PermissionsList = new List<string>();
                AssignedPrivileges.Clear();
                foreach (ISerPrivilege privilege in Privileges)
                {
                    AssignedPrivileges.Add(new DrareDorPrivilege(privilege));
                    // Looks up the enum member named by PermissionId and reads its EnumMember
                    // attribute; a member declared with [EnumMember(Value = "a/b")] yields "a/b".
                    // When the member or attribute is missing, an empty string is added so that
                    // indexes stay aligned with AssignedPrivileges.
                    Type permissionType = typeof(PermissionId);
                    MemberInfo[] memberInfos = permissionType.GetMember(privilege.PermissionId.ToString());
                    object[] attributes = memberInfos?.FirstOrDefault()?.GetCustomAttributes(typeof(EnumMemberAttribute), false);
                    string permission = ((EnumMemberAttribute)attributes?.FirstOrDefault())?.Value ?? string.Empty;
                    PermissionsList.Add(permission);
                }
            }
        }

        /// <summary>
        /// Used for an empty model that UpdateRoleDetailsFrom then fills (see Clone) and, when
        /// passed true, for a separator entry whose ToString is "-".
        /// </summary>
        public DrareDorRoleModel(bool isSeparator = false)
        {
            IsSeparator = isSeparator;
        }

        public override string ToString()
        {
            return this.IsSeparator ? "-" : base.ToString();
        }

        /// <summary>
        /// Copies entries into the existing lists rather than replacing them, so Privileges must be
        /// non-null; the privilege objects themselves are shared with roleDetails, not copied.
        /// </summary>
        public void UpdatePrivilegeDetails(DrareDorRoleModel roleDetails)
        {
            PermissionsList.Clear();
            PermissionsList.AddRange(roleDetails.PermissionsList);
            Privileges.Clear();
            Privileges.AddRange(roleDetails.Privileges);
            AssignedPrivileges.Clear();
            AssignedPrivileges.AddRange(roleDetails.AssignedPrivileges);
        }

        /// <summary>
        /// Null is ignored. Users receives the same user model instances as roleDetails, re-sorted
        /// by Name, and the privilege lists are copied through UpdatePrivilegeDetails.
        /// </summary>
        public void UpdateRoleDetailsFrom(DrareDorRoleModel roleDetails)
        {
            if (roleDetails != null)
            {
                this.IsExpanded = roleDetails.IsExpanded;
                Name = roleDetails.Name;
                Internal = roleDetails.Internal;
                Id = roleDetails.Id;
                IsRoleRemovable = roleDetails.IsRoleRemovable;
                HasDeletePermission = roleDetails.HasDeletePermission;
                HasEditPermission = roleDetails.HasEditPermission;
                Users.Clear();
                foreach (DrareDorUserModel user in roleDetails.Users)
                {
                    Users.Add(user);
                }

                NotifyPropertyChanged(nameof(UserCount));
                Users.Sort( x => x.Name, ListSortDirection.Ascending);
                UpdatePrivilegeDetails(roleDetails);
            }
        }

        /// <summary>
        /// Compares Names exactly and case-sensitively; a null or empty name gives false.
        /// </summary>
        public bool IsUsersRole(string userName)
        {
            if (!string.IsNullOrEmpty(userName))
            {
                return Users?.Any((DrareDorUserModel user) => string.Equals(userName, user.Name)) == true;
            }
            return false;
        }

        /// <summary>
        /// Returns false only when the user is a member and the role is not removable. For example,
        /// "bob" in Users with IsRoleRemovable false gives false, while a non-member always gets
        /// true.
        /// </summary>
        public bool CanUserRemoveRole(string userName)
        {
            return !IsUsersRole(userName) || IsRoleRemovable;
        }

        /// <summary>
        /// Does a case-insensitive substring match, using the current culture, of the trimmed
        /// filter against Name; a role with an empty Name never matches.
        /// </summary>
        public bool IsFilterByText(string filterText)
        {
            return Name.HasValue() && Name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Hides the base Clone. The copy has its own lists but shares its user and privilege
        /// objects with this role.
        /// </summary>
        public new object Clone()
        {
            DrareDorRoleModel role = new DrareDorRoleModel();
            role.UpdateRoleDetailsFrom(this);
            return role;
        }
    }
}
