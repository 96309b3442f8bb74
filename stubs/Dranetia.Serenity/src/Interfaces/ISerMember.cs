// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerMember
    {
        int Bandwidth { get; set; }

        Task<bool> DeleteAsync();

        string Host { get; set; }

        string ID { get; }

        string Name { get; }

        string Password { get; set; }

        int Port { get; set; }

        Task<bool> RefreshMemberSystem();

        Dranetia.Phoenix.Interfaces.Streaming.ProtocolType RtspCapability { get; set; }

        Task<bool> SaveAsync();

        MemberState State { get; }

        string UserName { get; set; }
    }
}
