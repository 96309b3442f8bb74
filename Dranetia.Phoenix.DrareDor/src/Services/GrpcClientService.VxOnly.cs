using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// The members of <see cref="IClientService"/> that the local toolbox service answers from its device list, and
    /// those that only a VX site serves (tags, data storages, alarm inputs, discovery by IP range): the router sends
    /// these to the site client, and the local service refuses them.
    /// </summary>
    public partial class GrpcClientService
    {
        /// <summary>The local devices with the given ids, read again from the toolbox server.</summary>
        public async Task<IList<DrareDorDeviceModel>> RefreshDevices(IList<string> idList, CancellationToken cancellationToken)
        {
            var ids = new HashSet<string>(idList ?? new List<string>());
            var devices = await GetAllDevices(null, null, cancellationToken, null);
            return devices.Where(device => ids.Contains(device.ID)).ToList();
        }

        public Task DiscoverDevices(DiscoverByIpRangeModel discoverByIpRangeModel) => Task.FromException(NotServedLocally());

        public Task<IList<KeyValuePair<string, ServiceResponse>>> AddDevices(IList<DrareDorDeviceModel> devices) =>
            Task.FromException<IList<KeyValuePair<string, ServiceResponse>>>(NotServedLocally());

        public Task<List<DrareDorAlarmInputModel>> GetAllAlarmInputs(bool restrictAggregatedDevices = false) =>
            Task.FromException<List<DrareDorAlarmInputModel>>(NotServedLocally());

        public Task<List<DrareDorDataStorageModel>> GetAllDataStorages(bool includeEdge = false, bool restrictAggregatedDevices = false) =>
            Task.FromException<List<DrareDorDataStorageModel>>(NotServedLocally());

        public Task<bool> RenameDeviceDataStorageAsync(string deviceId, string newName) => Task.FromException<bool>(NotServedLocally());

        public Task<IList<string>> GetResourceIDsByTagAsync(IList<ITagModel> tagFilter) => Task.FromException<IList<string>>(NotServedLocally());

        public Task<bool> UpdateDeviceIP(DrareDorDeviceModel localModel) => Task.FromException<bool>(NotServedLocally());

        public Task<IList<DrareDorTagModel>> GetResourceTags(string resourceId) => Task.FromException<IList<DrareDorTagModel>>(NotServedLocally());

        public Task<DiscoverModel> GetDiscoverModel() => Task.FromException<DiscoverModel>(NotServedLocally());

        private static NotSupportedException NotServedLocally() =>
            new NotSupportedException("The local toolbox service does not serve this; a VX site does.");
    }
}
