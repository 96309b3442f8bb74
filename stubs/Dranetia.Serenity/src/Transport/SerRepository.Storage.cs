// Stand-in for the video server's client SDK (Dranetia.Serenity): the data storages of the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        /// <summary>The storages of every connected system (the one with that id, when one is given).</summary>
        public async Task<IList<ISerDataStorage>> GetDataStoragesAsync(object arg0 = default, bool includeEdge = default, bool restrictAggregatedDevices = default)
        {
            var storages = new List<ISerDataStorage>();
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                storages.AddRange(await system.GetDataStoragesAsync(arg0?.ToString(), includeEdge, restrictAggregatedDevices));
            }

            return storages;
        }

        public Task<IList<ISerDataStorage>> GetAllDataStoragesAsync(bool arg0, bool arg1) => GetDataStoragesAsync(null, arg0, arg1);
    }
}
