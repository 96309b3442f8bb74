// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerNotification
    {
        string Id { get; }

        List<string> RoleIds { get; set; }

        List<string> UserIds { get; set; }

        System.Threading.Tasks.Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();
    }
}
