// Stand-in for the video server behind the client SDK (Dranetia.Serenity): what a user's roles permit.
namespace Dranetia.Serenity.Server
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreUser
    {
        /// <summary>True when one of the user's roles holds a privilege of this permission, of one above it, or of full rights.</summary>
        internal bool Holds(PermissionId permission) =>
            Roles?.Any(r => r.Privileges?.Any(p => p.PermissionId == PermissionId.FULLRIGHTS || (PathOf(permission) + "/").StartsWith(PathOf(p.PermissionId) + "/")) == true) == true;

        /// <summary>The permission's path in the server's permission schema.</summary>
        internal static string PathOf(PermissionId permission) =>
            typeof(PermissionId).GetField(permission.ToString()).GetCustomAttributes(typeof(EnumMemberAttribute), false).Cast<EnumMemberAttribute>().Single().Value;

        public Task<bool> HasAddPrivateTagPermission() => Task.FromResult(Holds(PermissionId.ManageTags));

        public Task<bool> HasAddPublicTagPermission() => Task.FromResult(Holds(PermissionId.ManageTags));

        /// <summary>Whether the user this handle answers for may change this user's roles.</summary>
        public bool HasChangeRolePermission() => ActingUserHolds(PermissionId.AssignRoles);

        public bool HasEditPermission() => ActingUserHolds(PermissionId.ManageUsers);

        public bool HasDeletePermission() => ActingUserHolds(PermissionId.ManageUsers);

        /// <summary>A user's fields are read-only to whoever may not manage users.</summary>
        public bool IsWritableFieldReadOnly(string arg0) => !HasEditPermission();

        /// <summary>A copy of the user without its roles, as a role embeds its users.</summary>
        internal StoreUser Embedded()
        {
            var copy = (StoreUser)MemberwiseClone();
            copy.Roles = null;
            return copy;
        }

        public Task<ISerUserAuth> GetUserAuthAsync() => Task.FromResult<ISerUserAuth>(new Resources.SerUserAuth(this));
    }
}
