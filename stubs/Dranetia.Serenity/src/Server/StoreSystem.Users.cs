// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the users and roles of the system, as the
// user management of the configuration app reads and changes them.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        public Task<ISerUsers> GetSerUsersAsync() => Task.FromResult<ISerUsers>(new StoreUsers(this));

        public Task<List<ISerUser>> GetUsersWithUserAccountandRolesEmbeddedAsync(Func<PageData<ISerUser>, bool> pageCallback) =>
            Task.FromResult(Paged(_store.Users().Select(u => u.HandedTo(_user)).Cast<ISerUser>().ToList(), pageCallback, 100).ToList());

        public Task<List<ISerRole>> GetRolesAsync(IDictionary<string, string> queryParams) => Task.FromResult(_store.RoleSnapshot().Cast<ISerRole>().ToList());

        public Task<ISerRoles> GetRolesLinksAsync() => Task.FromResult<ISerRoles>(new StoreRoles(this));

        /// <summary>The roles (only the one with this id, when one is given), paged.</summary>
        public Task<List<ISerRole>> GetRolesWithPrivilegesAsync(Func<PageData<ISerRole>, bool> pageCallback = null, string roleId = null) =>
            Task.FromResult(Paged(_store.RoleSnapshot().Where(r => roleId == null || r.Id == roleId).Cast<ISerRole>().ToList(), pageCallback, 100).ToList());

        public Task<ISerRole> GetRoleById(string roleId) => Task.FromResult<ISerRole>(_store.RoleSnapshot().FirstOrDefault(r => r.Id == roleId));

        public Task<ISerRole> GetRoleByNameAsync(string roleName) =>
            Task.FromResult<ISerRole>(_store.RoleSnapshot().FirstOrDefault(r => string.Equals(r.Name, roleName, StringComparison.OrdinalIgnoreCase)));

        /// <summary>A name the system already holds is refused as a conflict, as the server does.</summary>
        private static SerenityResponse Conflict(string what) =>
            new SerenityResponse(false, what + " already exists.", new SerenityException(HttpStatusCode.Conflict, SerenityCode.Conflict));

        private class StoreUsers : ISerUsers
        {
            private readonly StoreSystem _system;

            internal StoreUsers(StoreSystem system)
            {
                _system = system;
            }

            public bool HasAddUserPermission => _system.Holds(PermissionId.ManageUsers);

            public async Task<SerenityResponse> AddUser(SerNewUser serNewUser)
            {
                var store = _system._store;
                if (store.Users().Any(u => string.Equals(u.Name, serNewUser.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Conflict(serNewUser.Name);
                }

                var user = new StoreUser(store, serNewUser.Name, serNewUser.Password)
                {
                    FirstName = serNewUser.FirstName,
                    LastName = serNewUser.LastName,
                    EmployeeId = serNewUser.EmployeeId,
                    Email = serNewUser.Email,
                    Note = serNewUser.Notes,
                    PhoneNumbers = serNewUser.PhoneNumbers?.OfType<SerPhoneNumber>().ToList(),
                    PasswordExpiration = serNewUser.ChangePassword ? DateTime.UtcNow : DateTime.MaxValue,
                };
                user.UserAccount = new StoreUserAccount(user)
                {
                    AllowRunAs = serNewUser.AllowRunAs,
                    BypassLdap = serNewUser.BypassLdap,
                    PasswordExpirationDisabled = serNewUser.PasswordExpirationDisabled,
                    Enabled = true,
                };
                if (!await user.SaveAsync())
                {
                    return new SerenityResponse(false, "Adding users is not permitted.", new SerenityException(HttpStatusCode.Forbidden, SerenityCode.Forbidden));
                }

                serNewUser.NewUserId = user.Id;
                return new SerenityResponse(true, null, null) { AssociatedResource = user };
            }
        }

        private class StoreRoles : ISerRoles
        {
            private readonly StoreSystem _system;

            internal StoreRoles(StoreSystem system)
            {
                _system = system;
            }

            public bool HasAddRolePermission => _system.Holds(PermissionId.ManageRoles);

            public Task<SerenityResponse> AddRole(SerNewRole role)
            {
                var store = _system._store;
                if (store.RoleSnapshot().Any(r => string.Equals(r.Name, role.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Task.FromResult(Conflict(role.Name));
                }

                return Task.FromResult(new SerenityResponse(true, null, null) { AssociatedResource = store.AddRole(role.Name) });
            }

            /// <summary>The permissions as a tree of their paths: each node named by the last part of its path.</summary>
            public Task<ISerPermissionSchema> GetPermissionSchemaAsync() => Task.FromResult<ISerPermissionSchema>(new Schema(null, Below(string.Empty)));

            private static IList<ISerPermissionSchema> Below(string path) =>
                Enum.GetValues(typeof(PermissionId)).Cast<PermissionId>().Select(StoreUser.PathOf)
                    .Where(p => p.StartsWith(path + "/") && p.IndexOf('/', path.Length + 1) < 0)
                    .Select(p => (ISerPermissionSchema)new Schema(p.Substring(path.Length + 1), Below(p))).ToList();
        }

        private class Schema : ISerPermissionSchema
        {
            internal Schema(string name, IList<ISerPermissionSchema> children)
            {
                Name = name;
                PermissionSchema = children ?? new List<ISerPermissionSchema>();
            }

            public bool IsGroup => PermissionSchema.Count > 0;

            public string Name { get; }

            public IList<ISerPermissionSchema> PermissionSchema { get; }

            public List<string> Restrictions { get; } = new List<string>();
        }
    }
}
