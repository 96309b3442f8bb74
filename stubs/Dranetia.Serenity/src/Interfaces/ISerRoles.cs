// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerRoles
    {
        Task<Dranetia.Serenity.Utils.SerenityResponse> AddRole(SerNewRole role);

        Task<ISerPermissionSchema> GetPermissionSchemaAsync();

        bool HasAddRolePermission { get; }
    }
}
