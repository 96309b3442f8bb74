// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public interface ISerUsers
    {
        Task<SerenityResponse> AddUser(SerNewUser serNewUser);

        bool HasAddUserPermission { get; }
    }
}
