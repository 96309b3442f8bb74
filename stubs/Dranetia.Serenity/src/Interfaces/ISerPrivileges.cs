// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>The privileges of a role, and the link that adds one.</summary>
    public interface ISerPrivileges
    {
        IList<ISerPrivilege> Privileges { get; }

        Task<SerenityResponse> AddPrivilege(SerNewPrivilege newPrivilege);
    }
}
