using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.DrareDor.Tabs;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// The members of <see cref="IClientService"/> that the VX-site client serves with the local toolbox service
    /// (<see cref="CustomSerenityClientService"/> supplies them), and the file and change calls it makes on the site.
    /// </summary>
    public abstract partial class SerenityClientService
    {
        public abstract Task<IList<AddDeviceResponseType>> AddGenericDevices(IList<GenericDevice> devices);

        public abstract Task<IList<KeyValuePair<string, ServiceResponse>>> AddDevices(IList<DrareDorDeviceModel> devices);

        public abstract Task MonitorSite(DrareDorSiteModel siteModel);

        public abstract Task<IList<string>> UpdateDataSources(IList<DeviceSettingValueModel> deviceSettingValues);

        public abstract bool ApplyDeviceCredentialsToSite(string deviceId);

        public abstract DrareDorDeviceCredentialsModel GetDeviceCredentials(string deviceId);

        public abstract Task<IList<DriverSettingsModel>> GetDeviceDrivers();

        /// <summary>
        /// The site's change stream, as <see cref="SetDeviceChangesPageCallback"/> reads it.
        /// </summary>
        public virtual Task<IList<DrareDorChangeModel>> GetAllChanges(Action<IList<DrareDorChangeModel>> pageCallback = null, CancellationTokenSource cancellationToken = null)
        {
            return SetDeviceChangesPageCallback(pageCallback, cancellationToken);
        }

        public virtual async Task<bool> RemoveFile(string fileId)
        {
            ISerFile serFile = await GetSerSystem(SerSystemCancellationTokenSource).GetFileAsync(fileId);
            return serFile != null && await serFile.DeleteAsync();
        }

        public virtual async Task<MemoryStream> GetFile(string fileId)
        {
            ISerFile serFile = await GetSerSystem(SerSystemCancellationTokenSource).GetFileAsync(fileId);
            if (serFile == null)
            {
                return null;
            }
            var memoryStream = new MemoryStream();
            await serFile.DownloadAsync(memoryStream);
            memoryStream.Position = 0;
            return memoryStream;
        }
    }
}
