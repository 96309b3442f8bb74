using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Keeps each device's settings, as last read from its server, for <see cref="IAppEnvironment.DeviceSettingsCacheTime"/>;
    /// an entry older than that is read again. Logging out forgets every entry.
    /// </summary>
    public class CacheManager : ICacheManager
    {
        private readonly ConcurrentDictionary<string, Entry> _configs = new ConcurrentDictionary<string, Entry>();
        private readonly IAppEnvironment _appEnvironment;

        public CacheManager(IAppEnvironment appEnvironment)
        {
            _appEnvironment = appEnvironment;
        }

        public void RemoveConfig(string key)
        {
            _configs.TryRemove(key, out _);
        }

        public bool TryGetConfig(string key, out IList<DeviceSettingModel> cachedObject)
        {
            if (_configs.TryGetValue(key, out var entry) && !IsExpired(entry))
            {
                cachedObject = entry.Value;
                return true;
            }
            cachedObject = null;
            return false;
        }

        public void AddOrUpdateConfig(string key, IList<DeviceSettingModel> objectToCache)
        {
            _configs[key] = new Entry(objectToCache, DateTime.UtcNow);
        }

        public async Task<IList<DeviceSettingModel>> GetOrUpdateConfig(string key, Func<Task<IList<DeviceSettingModel>>> updateFunc)
        {
            if (TryGetConfig(key, out var cached))
            {
                return cached;
            }
            var value = await updateFunc();
            AddOrUpdateConfig(key, value);
            return value;
        }

        public void OnUserLoggedOut()
        {
            _configs.Clear();
        }

        private bool IsExpired(Entry entry) => DateTime.UtcNow - entry.Stored > _appEnvironment.DeviceSettingsCacheTime;

        private sealed class Entry
        {
            public Entry(IList<DeviceSettingModel> value, DateTime stored)
            {
                Value = value;
                Stored = stored;
            }

            public IList<DeviceSettingModel> Value { get; }

            public DateTime Stored { get; }
        }
    }
}
