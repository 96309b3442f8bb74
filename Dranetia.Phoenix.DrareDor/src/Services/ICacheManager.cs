/*
 * Declares a store of device-setting lists keyed by string, with removal, a Try-style lookup,
 * add-or-update, an async lookup taking a factory delegate, and a logout hook.
 */
using Dranetia.Phoenix.DrareDor.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public interface ICacheManager
    {
        void RemoveConfig(string key);
        bool TryGetConfig(string key, out IList<DeviceSettingModel> cachedObject);
        void AddOrUpdateConfig(string key, IList<DeviceSettingModel> objectToCache);
        Task<IList<DeviceSettingModel>> GetOrUpdateConfig(string key, Func<Task<IList<DeviceSettingModel>>> updateFunc);
        void OnUserLoggedOut();
    }
}
