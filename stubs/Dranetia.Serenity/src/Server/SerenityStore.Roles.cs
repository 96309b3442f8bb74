// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the roles one system holds, and the user
// whose permissions the store's own resource objects answer for.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Transport;

    public partial class SerenityStore
    {
        internal List<StoreRole> RoleList => (List<StoreRole>)Roles;

        /// <summary>The roles the system holds, each tied to the system (a seeded role is added to <see cref="Roles"/> bare).</summary>
        internal List<StoreRole> RoleSnapshot()
        {
            var roles = Snapshot(RoleList);
            roles.ForEach(r => r.Store = this);
            return roles;
        }

        /// <summary>Adds a role granting the given permissions (saved, so subscribers hear of it).</summary>
        public StoreRole AddRole(string name, params PermissionId[] permissions)
        {
            var role = new StoreRole(name) { Store = this, Privileges = permissions.Select(p => (ISerPrivilege)new StorePrivilege(p)).ToList() };

            role.SaveAsync();
            return role;
        }

        /// <summary>
        /// The user of the session this process registered for this system, for whom the store's own resource objects answer
        /// permissions; another session is handed copies that answer for its own user (ModifiableResource.Holder).
        /// </summary>
        internal StoreUser ActingUser() => (new SerenityConnectionStore().GetClient(Id)?.CachedSystem as StoreSystem)?.User;

        internal bool ActingUserHolds(PermissionId permission) => ActingUser()?.Holds(permission) == true;

        /// <summary>A session of this user (or none) is handed the store's own objects: it is the registered session's.</summary>
        internal bool HandsOwnTo(StoreUser user) => user == null || user.Id == ActingUser()?.Id;
    }
}
