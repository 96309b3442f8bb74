/*
 * Loads device configuration settings through a client service backed by a config cache, and
 * remembers which setting groups the user had expanded. LoadConfig can evict cached entries first,
 * then builds a ConfigLoadRequest for the devices not being deleted, records it as the last
 * request and runs it on the thread pool. The expansion state is stored as lookup keys in
 * ExpandedGroupNames: UpdateExpandedGroups saves it from a settings tree and SetIsExpanded
 * restores it onto groups. The key format depends on the last request's GroupSettingsByName.
 * GetConfig fetches a single device's settings, with an option to use or refresh the cache.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    public class ConfigLoader : IDisposable
    {
        private readonly IClientService _clientService;
        private readonly ICacheManager _cacheManager;
        private readonly IDriverListManager _driverManager;
        private readonly IClientServiceRouter _clientServiceRouter;
        /// <summary>
        /// The most recent request, read by the expansion methods. While it is null, lookup keys
        /// are built with GroupSettingsByName set to false.
        /// </summary>
        private ConfigLoadRequest _lastRequest;
        
        /// <summary>
        /// Keys of the expanded groups. They persist across loads for the loader's lifetime and are
        /// added or removed as groups expand or collapse.
        /// </summary>
        public HashSet<string> ExpandedGroupNames { get; } = new HashSet<string>();

        public ConfigLoader(IClientService clientService, IDispatcher dispatcher, IAppEnvironment appEnvironment,
            ICacheManager cacheManager, IDriverListManager driverManager, IClientServiceRouter clientServiceRouter)
        {
            _clientService = clientService;
            Dispatcher = dispatcher;
            AppEnvironment = appEnvironment;
            _cacheManager = cacheManager;
            _driverManager = driverManager;
            _clientServiceRouter = clientServiceRouter;
        }

        public IAppEnvironment AppEnvironment { get; }
        public IDispatcher Dispatcher { get; }

        public int MaxThreads => AppEnvironment.DeviceSettingsMaxThreads;

        public Task<ConfigLoadRequest> LoadConfig(IList<ICanConfig> devices, CancellationToken cancelToken, bool allowCache, 
            bool isLocalNetwork, bool refreshRecorderAssignment, bool disableVxRelatedFields=false, bool isAuthenticatedOnlyInVxSystem=false, bool isAtLeastOneCameraSelected=false)
        {
            // Only the first device's name is logged; an empty list logs a null name.
            Log.Debug("[LoadConfig] Started: " + devices.FirstOrDefault()?.DisplayName);

            // Eviction happens before the request is built, so that the request has to fetch fresh
            // config.
            if (!allowCache)
            {
                foreach (var d in devices)
                {
                    _cacheManager.RemoveConfig(d.ID);
                    // For a data source model, the parent device's config is evicted too. For
                    // other devices, each listed data source is evicted by its DataSourceID.
                    if (d is DrareDorDataSourceModel)
                    {
                        _cacheManager.RemoveConfig(d.ParentDeviceID);
                    }
                    else if (d?.DataSources?.Count > 0)
                    {
                        foreach (var ds in d.DataSources)
                        {
                            _cacheManager.RemoveConfig(ds.DataSourceID);
                        }
                    }
                }
            }

            // sds is null when the client service is not a SerenityClientService.
            var sds = _clientService as SerenityClientService;
            var request = new ConfigLoadRequest(this,
                devices.Where(dev => !dev.Deleting).ToList(), cancelToken, allowCache, _driverManager, sds, refreshRecorderAssignment, _clientServiceRouter);
            // This is set before the task starts, so expansion calls during the load already use
            // the new request's key format.
            _lastRequest = request;
            return Task.Run(() => request.LoadConfig(isLocalNetwork, disableVxRelatedFields, isAuthenticatedOnlyInVxSystem, isAtLeastOneCameraSelected));
        }

        public void ClearConfigCache(string key)
        {
            _cacheManager.RemoveConfig(key);
        }

        /// <summary>
        /// Does nothing unless the config is cached. Otherwise it changes the cached settings in
        /// place and writes them back under the same id.
        /// </summary>
        public void MakeConfigAsReadOnly(string id)
        {
            if (_cacheManager.TryGetConfig(id, out var settings))
            {
                MakeReadOnlyRecursively(settings);
                _cacheManager.AddOrUpdateConfig(id, settings);
            }
        }

        /// <summary>
        /// Walks both value-dependent children and group children, leaving IsReadOnly as the only
        /// access flag set on each schema.
        /// </summary>
        private void MakeReadOnlyRecursively(IList<DeviceSettingModel> settings)
        {
            if (settings == null)
            {
                return;
            }
            foreach (var setting in settings)
            {
                if (setting.Schema != null)
                {
                    setting.Schema.IsReadOnly = true;
                    setting.Schema.IsWriteOnly = false;
                    setting.Schema.IsReadWrite = false;
                }
                if (setting.ValueDependentChildSettings?.Count > 0)
                {
                    MakeReadOnlyRecursively(setting.ValueDependentChildSettings);
                }
                if (setting is DeviceSettingGroupModel group)
                {
                    if (((DeviceSettingGroupModel)setting).ChildSettings?.Count > 0)
                    {
                        MakeReadOnlyRecursively(((DeviceSettingGroupModel)setting).ChildSettings);
                    }
                }
            }
        }

        public void SetIsExpanded(DeviceSettingGroupModel group, HashSet<DeviceSettingGroupModel> expandedGroupList)
        {
            // The key also takes in the parent group, so groups with the same name under different
            // parents are tracked separately.
            var key = SettingQuickLookup.GetQuickLookupKey(group, group.ParentGroup, _lastRequest?.GroupSettingsByName ?? false);
            group.IsExpanded = ExpandedGroupNames.Contains(key);
            if (expandedGroupList != null && group.IsExpanded)
            {
                expandedGroupList.Add(group);
            }
        }

        public void UpdateExpandedGroups(IList<RootSettingGroupModel> rootSettings)
        {
            if (rootSettings != null)
            {
                // Skips saving when these are the same list instance the last request loaded and
                // that request does not ask to save expansion. This keeps the stored state from
                // being overwritten.
                if (_lastRequest != null && _lastRequest.LoadedConfig == rootSettings && !_lastRequest.SaveExpandedGroups)
                {
                    return;
                }
                foreach (var rootSetting in rootSettings)
                {
                    UpdateExpandedGroup(rootSetting);
                }
            }
        }

        /// <summary>
        /// Collapsed groups are removed from the set, so the set follows the current tree. Only
        /// children that are groups are visited.
        /// </summary>
        private void UpdateExpandedGroup(DeviceSettingGroupModel settingGroup)
        {
            var key = SettingQuickLookup.GetQuickLookupKey(settingGroup, settingGroup.ParentGroup, _lastRequest?.GroupSettingsByName ?? false);
            if (settingGroup.IsExpanded)
            {
                ExpandedGroupNames.Add(key);
            }
            else
            {
                ExpandedGroupNames.Remove(key);
            }
            if (settingGroup.ChildSettings != null)
            {
                foreach (var child in settingGroup.ChildSettings.OfType<DeviceSettingGroupModel>())
                {
                    UpdateExpandedGroup(child);
                }
            }
        }

        /// <summary>
        /// There are three paths. With reload, it fetches, stores the result in the cache and
        /// returns a copy. With the cache allowed, it reads the cached config or fills the cache,
        /// then returns a copy so that edits do not change the cached list. Otherwise it fetches
        /// directly and leaves the cache alone. It never returns null.
        /// </summary>
        public async Task<IList<DeviceSettingModel>> GetConfig(ICanConfig configurable, bool allowCache, bool reload = false)
        {
            IList<DeviceSettingModel> config = null;
            try
            {
                if (allowCache)
                {
                    if (reload)
                    {
                        config = await _clientService.GetConfigAsync(configurable);
                        _cacheManager.AddOrUpdateConfig(configurable.ID, config);
                        // A null fetch result is cached as null, but an empty list is returned.
                        return config?.Copy() ?? new List<DeviceSettingModel>();
                    }
                    var cachedVal = await _cacheManager.GetOrUpdateConfig(configurable.ID,
                        () => _clientService.GetConfigAsync(configurable));
                    config = cachedVal.Copy();
                }
                else
                {
                    config = await _clientService.GetConfigAsync(configurable);
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed, so a failed fetch looks the same to callers as an
                // empty configuration.
                Log.DebugException("Error occurred while getting GetConfig() for the id " + configurable.ID, e);
            }
            return config ?? new List<DeviceSettingModel>();
        }

        /// <summary>
        /// There is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
