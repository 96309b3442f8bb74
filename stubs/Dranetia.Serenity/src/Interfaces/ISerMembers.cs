// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerMembers : IEnumerable<ISerMember>
    {
        Task<string> CreateNewMember(ISerNewMember serNewMember);

        ISerNewMember GetSerNewMember();

        bool HasAddMemberPermission { get; }

        Task<bool> ValidateMemberAdministratorCredentials(string userName, string password, string host, int port);
    }
}
