/*
 * Sends devices to a Serenity system through one SerenityAccessWrapper and reads devices and data
 * storages back. Authenticate passes the stored base URL and token to the wrapper, and the other
 * methods go through its SecurityManager.SerSystem. AddDevices checks the add permission, fetches
 * the first data storage id once and then adds the devices one at a time, recording each outcome
 * on the device model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.Shared.PublicWrappers;


namespace Dranetia.Phoenix.DrareDor.Tabs.AddDevices
{
    class SerenityManager
    {
        /// <summary>
        /// Created in the constructor and shared by every method below.
        /// </summary>
        private readonly SerenityAccessWrapper _serenityAccessWrapper;
        private string _baseUrl;
        private String _authToken;
        private bool _isAuthenticated;

        /// <summary>initializes a new instance of the SerenityManager class </summary>
        /// <param name="baseUrl">Current Uri of the Tenant</param>
        /// <param name="authToken">AuthToken for authentication</param>
        public SerenityManager(string baseUrl, string authToken)
        {
            _serenityAccessWrapper = new SerenityAccessWrapper();
            _baseUrl = baseUrl;
            _authToken = authToken;
        }

        public async Task<bool> Authenticate()
        {
            try
            {
                // Exceptions are logged at debug level and not rethrown; on failure the flag keeps
                // its previous value, which is false for a new instance.
                _isAuthenticated = await _serenityAccessWrapper.Authenticate(_baseUrl, _authToken);
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to authenticate.", ex);
            }

            return _isAuthenticated;
        }

        /// <summary>Attempts to send a list of added devices.</summary>
        /// <returns>List of devices</returns>
        public async Task<List<DrareDorDeviceModel>> AddDevices(List<DrareDorDeviceModel> devices)
        {
            // An empty or null list returns null rather than an empty list, the same result as a
            // missing permission below, so a null result covers both cases.
            if ((devices == null) || (!devices.Any()))
            {
                return null;
            }

            bool hasAddDevicePermission = await _serenityAccessWrapper.SecurityManager.SerSystem.HasAddDevicePermission();

            if (!hasAddDevicePermission)
            {
                Log.Warn(PhoenixStrings.ServerUnavailableError);
                return null;
            }

            // Fetched once for the whole batch; if no storage exists this is an empty string, and
            // each device is still sent with it.
            string storageId = await GetStorageId();

            // Devices are added one after another, each awaited before the next. The same list
            // instance is returned, with IsAddedToServer updated in place.
            foreach (DrareDorDeviceModel device in devices)
            {
                device.IsAddedToServer = await AddDevice(device, storageId);
            }

            return devices;
        }

        /// <summary>Attempts to send added device to serenity.</summary>
        /// <returns>Weather the device created successfully</returns>
        private async Task<bool> AddDevice(DrareDorDeviceModel device, string dataStorageId)
        {
            // Permission is checked again for every device, so if the permission is lost partway
            // through a batch, the remaining devices are marked as not added.
            bool hasAddDevicePermission = await _serenityAccessWrapper.SecurityManager.SerSystem.HasAddDevicePermission();

            if (!hasAddDevicePermission)
            {
                Log.Warn(PhoenixStrings.ServerUnavailableError);
                return false;
            }

            bool isDeviceAdded = false;

            // DeviceType is always Plugin, and AutoCommission follows the model's Commissioned
            // flag.
            var newStream = new SerNewDevice
            {
                Name = device.Name,
                Id = device.DeviceID,
                DeviceType = DeviceType.Plugin,
                Model = device.Model,
                Serial = device.SN,
                Ip = device.IPAddress,
                DataStorageId = dataStorageId,
                AutoCommission = device.Commissioned,
            };

            try
            {
                Log.InfoFormat1("Trying to add the device {0}.", newStream);
                var response = await _serenityAccessWrapper.SecurityManager.SerSystem.AddDevice(newStream);
                // A null response counts as a failure, as does a response whose IsSuccess is
                // false.
                isDeviceAdded = response?.IsSuccess ?? false;
            }
            catch (SerenityException ex)
            {
                // Both catch clauses log the full exception text and fall through, so any failure
                // ends with the warning below and a false result.
                Log.Error(ex.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }

            if (!isDeviceAdded)
            {
                Log.WarnFormat1("Failed to add the device {0}.", newStream);
            }

            return isDeviceAdded;
        }

        /// <summary>Attempts to retrieve all data storages.</summary>
        /// <returns>First data storage Id</returns>
        public async Task<string> GetStorageId()
        {
            string storageId = string.Empty;
            var storages = await _serenityAccessWrapper.SecurityManager.SerSystem.GetDataStoragesAsync();
            if ((storages != null) && (storages.Any()))
            {
                Log.Info("Received the data storage id.");
                // Only the first storage returned is used.
                storageId = storages.First().ID;
            }

            return storageId;
        }

        /// <summary>Attempts to retrieve all devices.</summary>
        /// <returns>List of devices</returns>
        public async Task<List<ISerDevice>> GetDevices()
        {
            // The list is returned as received, possibly null or empty; the check below only
            // decides whether to log.
            var devices = await _serenityAccessWrapper.SecurityManager.SerSystem.GetDevicesAsync();
            if (devices?.Any() == true)
            {
                Log.Info("Received devices");
            }

            return devices;
        }
    }
}
