// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigVxConnection
    {
        Task<bool> Connect(string token);

        Task Disable();

        Task Disconnect();

        Task Enable();

        Task<ISerOrganization> GetConnectedOrganization();

        Dranetia.Serenity.Enums.ConnectionStatus? Status { get; }

        Dranetia.Serenity.Enums.ConnectionStatusReason? StatusReason { get; }
    }
}
