using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// gRPC client that adds analytics, PTZ, login, site and local config calls to IClientService.
    /// </summary>
    public interface IGrpcClientService : IClientService
    {
        /// <summary>
        /// Gets analytic session associated with a device, creating it if needed
        /// </summary>
        Task<DNNAnalyticSessionModel> GetDNNAnalyticSessionAsync(string deviceId, int defaultSeverity = 6);

        /// <summary>
        /// Saves the analytic session associated with a device, creating it if needed
        /// </summary>
        Task<bool> SaveDNNAnalyticSessionAsync(DNNAnalyticSessionModel analyticSession);

        /// <summary>
        /// Starts the service
        /// </summary>
        void Start(string serverAddress);

        /// <summary>
        /// Removes the sites with the given ids.
        /// </summary>
        Task RemoveSites(IList<string> sites);

        /// <summary>
        /// Sends the site changes as a single SystemModel.
        /// </summary>
        Task UpdateSites(SystemModel sites);

        /// <summary>
        /// Returns whether the device has an associated driver
        /// </summary>
        Task<bool> DoesDeviceHaveDriver(string deviceId);

        /// <summary>
        /// Logs in user
        /// </summary>
        Task<string> Login(string userName, string password);

        /// <summary>
        /// Tries to change password of the loggedIn user
        /// </summary>
        /// <param name="password">New password</param>
        /// <returns>The result of the password change</returns>
        Task<PasswordChangeResultType> ChangePassword(string password);

        /// <summary>
        /// Gets all ptz presets that a device has
        /// </summary>
        /// <param name="deviceId">Device id to get presets for</param>
        Task<IList<IPreset>> GetPtzPresets(string deviceId);

        /// <summary>
        /// Move the ptz device to a goto preset position
        /// </summary>
        /// <param name="deviceId">Device id of the ptz device</param>
        /// <param name="presetId">The preset to trigger goto position</param>
        Task<bool> TriggerPtzPreset(string deviceId, string presetId);

        /// <summary>
        /// Trigger the ptz device to save the current position as a new preset
        /// </summary>
        /// <param name="deviceId">Device id of the ptz device</param>
        Task<bool> CreatePtzPreset(string deviceId);

        /// <summary>
        /// Local config goes through the server; reading is async but saving is not.
        /// </summary>
        Task<LocalConfigModel> GetLocalConfig();
        void SaveLocalConfig(LocalConfigModel configModel);

        /// <summary>
        /// Updates list of data sources with their status
        /// </summary>
        /// <param name="dataSources">List of data sources either in ready-absent or discovery mode</param>
        /// <returns>List of data sources on which updating was tried, string.empty indicates success</returns>
        Task<IList<string>> UpdateDataSourcesStatus(IList<DrareDorDataSourceModel> dataSources);

        /// <summary>
        /// Get config of the device
        /// </summary>
        /// <param name="id">Device id</param>
        /// <returns>List of device settings</returns>
        IList<DeviceSettingModel> GetConfig(string id);
    }
}
