// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the member systems of the system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public Task<ISerMembers> GetMembersLinksAsync() => Task.FromResult<ISerMembers>(new StoreMembers(_store, _user));

        public Task<List<ISerMember>> GetMembersAsync() => Task.FromResult(_store.Members().Cast<ISerMember>().ToList());

        public Task<ISerMember> GetMemberByIdAsync(string memberId) => Task.FromResult<ISerMember>(_store.Members().FirstOrDefault(m => m.ID == memberId));

        public Task<ISerMember> GetMemberByHostAsync(string hostAddress, int hostPort) =>
            Task.FromResult<ISerMember>(_store.Members().FirstOrDefault(m => SerenityStore.HostOf(m.Host) == SerenityStore.HostOf(hostAddress) && m.Port == hostPort));

        public Task<int> GetMembersCountAsync() => Task.FromResult(_store.Members().Count);
    }
}
