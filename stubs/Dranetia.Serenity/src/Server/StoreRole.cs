// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a role given to a user.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    /// <summary>A named role and the names of the privileges behind it.</summary>
    public class StoreRole : ISerRole
    {
        public StoreRole(string name)
        {
            Name = name;
            Id = name;
        }

        public string Id { get; }

        public string Name { get; set; }

        public bool HasDeletePermission => false;

        public bool HasEditPermission => false;

        public bool Internal => false;

        public bool IsRoleRemovable => false;

        public System.Collections.Generic.IList<ISerPrivilege> Privileges => null;

        /// <summary>The names of the privileges the role grants (e.g. "FULLRIGHTS"), as the seed gives them.</summary>
        public IList<string> PrivilegeNames { get; set; } = new List<string>();

        public IList<ISerUser> Users { get; } = new List<ISerUser>();

        public Task<ISerPrivileges> GetPrivilegeLinksAsync() => throw StoreLicense.Unsupported();

        public Task<ISerPrivileges> GetSerPrivilegesAsync() => throw StoreLicense.Unsupported();

        public Task<IList<ISerPrivilege>> GetSerPrivilegesWithResourceCountAsync() => throw StoreLicense.Unsupported();

        public Task<bool> DeleteAsync() => throw StoreLicense.Unsupported();

        public Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync() => throw StoreLicense.Unsupported();
    }
}
