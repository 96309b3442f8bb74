// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a data source's member system, the
// storages it records to and who is watching it, as the store holds them.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataSource
    {
        /// <summary>Its member, else the store's member whose system holds the source (none while the store holds no members).</summary>
        public Task<ISerMember> GetMember() =>
            Task.FromResult(Member ?? Store.Members().FirstOrDefault(m => SerenityStore.ForHost(m.Host).DataSources().Any(d => d.ID == ID)));

        public Task<IList<ISerDataStorage>> GetDataStoragesAsync(bool forceRefresh) =>
            Task.FromResult<IList<ISerDataStorage>>(EmbeddedDataStorages?.ToList() ?? new List<ISerDataStorage>());

        /// <summary>The users watching the source (its Viewers), on this system.</summary>
        public Task<ISerMultiview> GetMultiviewAsync() =>
            Task.FromResult<ISerMultiview>(new Multiview { UserInfo = Viewers.Select(v => (ISerUserInfo)new Viewer(Store, v)).ToList() });

        private class Multiview : ISerMultiview
        {
            public IList<ISerUserInfo> UserInfo { get; set; }
        }

        private class Viewer : ISerUserInfo
        {
            public Viewer(SerenityStore store, string name)
            {
                Name = name;
                SystemId = store.Id;
            }

            public string Name { get; }

            public string FirstName { get; }

            public string LastName { get; }

            public string SystemId { get; }
        }
    }
}
