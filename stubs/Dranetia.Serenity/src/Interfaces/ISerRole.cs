// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerRole
    {
        Task<ISerPrivileges> GetPrivilegeLinksAsync();

        Task<ISerPrivileges> GetSerPrivilegesAsync();

        Task<IList<ISerPrivilege>> GetSerPrivilegesWithResourceCountAsync();

        bool HasDeletePermission { get; }

        bool HasEditPermission { get; }

        string Id { get; }

        bool Internal { get; }

        bool IsRoleRemovable { get; }

        string Name { get; set; }

        Task<bool> DeleteAsync();

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        System.Collections.Generic.IList<ISerPrivilege> Privileges { get; }

        IList<ISerUser> Users { get; }
    }
}
