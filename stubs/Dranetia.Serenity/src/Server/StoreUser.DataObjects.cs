// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the data objects a user owns.
namespace Dranetia.Serenity.Server
{
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Resources.Requests;

    public partial class StoreUser
    {
        public Task<ISerDataObjects> GetSerDataObjectsAsync() => GetSerDataObjectsAsync(null, false);

        /// <summary>This user's own data objects of the client type (all types when null); with create, an empty one is added when there is none.</summary>
        public Task<ISerDataObjects> GetSerDataObjectsAsync(string clientType, bool create)
        {
            Store.SyncState();
            var items = Store.DataObjects().Where(o => (clientType == null || o.ClientType == clientType) && o.Owner == Name).Select(o => o.HandedTo(Holder)).ToList();
            var dataObjects = new StoreDataObjects(Store, Name, ActingUser(), items);
            if (create && items.Count == 0)
            {
                dataObjects.AddDataObjectAsync(new SerNewDataObjectRequest(clientType, null));
            }

            return Task.FromResult<ISerDataObjects>(dataObjects);
        }
    }
}
