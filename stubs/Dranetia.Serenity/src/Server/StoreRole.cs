// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a role given to a user.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// A named role and the privileges it grants (settable, for the run's seed and the tests). Once a system holds it
    /// (<see cref="SerenityStore.AddRole"/>), saving and deleting it change the store; its users are the store's users
    /// that hold it. Editing it takes the ManageRoles permission of the user logged in to the system.
    /// </summary>
    public class StoreRole : ISerRole
    {
        private IList<ISerPrivilege> _privileges = new List<ISerPrivilege>();

        public StoreRole(string name)
        {
            Name = name;
            Id = name;
        }

        internal SerenityStore Store { get; set; }

        public string Id { get; }

        public string Name { get; set; }

        public bool HasDeletePermission => Store?.ActingUserHolds(PermissionId.ManageRoles) == true;

        public bool HasEditPermission => Store?.ActingUserHolds(PermissionId.ManageRoles) == true;

        public bool Internal => false;

        public bool IsRoleRemovable => HasDeletePermission;

        /// <summary>The role's privileges; the role's own (<see cref="StorePrivilege"/>) are saved and deleted with it.</summary>
        public System.Collections.Generic.IList<ISerPrivilege> Privileges
        {
            get => _privileges;
            set
            {
                _privileges = value ?? new List<ISerPrivilege>();
                foreach (var privilege in _privileges.OfType<StorePrivilege>())
                {
                    privilege.Role = this;
                }
            }
        }

        /// <summary>The privileges by name (a PermissionId's name or schema path, e.g. "FULLRIGHTS"), as the seed gives them; unknown names grant nothing.</summary>
        public IList<string> PrivilegeNames
        {
            get => Privileges.Select(p => p.PermissionId.ToString()).ToList();
            set => Privileges = value.Select(n => Enum.GetValues(typeof(PermissionId)).Cast<PermissionId>()
                    .Where(p => p.ToString() == n || StoreUser.PathOf(p) == n).Select(p => (ISerPrivilege)new StorePrivilege(p)).FirstOrDefault())
                .Where(p => p != null).ToList();
        }

        /// <summary>The users holding the role, embedded as the server embeds them: without their roles.</summary>
        public IList<ISerUser> Users => Holders().Select(u => (ISerUser)u.Embedded()).ToList();

        public Task<ISerPrivileges> GetPrivilegeLinksAsync() => Task.FromResult<ISerPrivileges>(new StorePrivileges(this));

        public Task<ISerPrivileges> GetSerPrivilegesAsync() => Task.FromResult<ISerPrivileges>(new StorePrivileges(this));

        public Task<IList<ISerPrivilege>> GetSerPrivilegesWithResourceCountAsync() => Task.FromResult<IList<ISerPrivilege>>(Privileges.ToList());

        /// <summary>Removes the role from the system and from its users.</summary>
        public Task<bool> DeleteAsync()
        {
            foreach (var user in Holders())
            {
                user.Roles.Remove(this);
            }

            return Task.FromResult(Store != null && Store.Delete(this, Store.RoleList, "role", Id));
        }

        public Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync() =>
            Task.FromResult(new SerenityResponse(Store != null && Store.Save(this, Store.RoleList, "role", Id, null), null, null));

        private List<StoreUser> Holders() => Store?.Users().Where(u => u.Roles?.Contains(this) == true).ToList() ?? new List<StoreUser>();

        /// <summary>The privileges of a role; adding one keeps it in the role and saves the role.</summary>
        private class StorePrivileges : ISerPrivileges
        {
            private readonly StoreRole _role;

            internal StorePrivileges(StoreRole role)
            {
                _role = role;
            }

            public IList<ISerPrivilege> Privileges => _role.Privileges;

            public async Task<SerenityResponse> AddPrivilege(SerNewPrivilege newPrivilege)
            {
                var privilege = new StorePrivilege(newPrivilege.PermissionId) { Priority = newPrivilege.Priority, Role = _role };
                _role.Privileges.Add(privilege);
                var response = await _role.SaveAsync();
                response.AssociatedResource = privilege;
                return response;
            }
        }
    }
}
