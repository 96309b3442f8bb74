/*
 * Forwards preset and pattern requests from the cell to the PTZ adapter that the provider returns
 * from its cache. It keeps the preset and pattern sets as a local cache: they are fetched on first
 * use or when refresh is requested. Initialize discards both caches so the next read fetches from
 * the camera again. Request timeouts and HTTP failures on reads and halts are logged at debug
 * level and become an empty set or false. Other exceptions reach the caller. Permission checks,
 * preset triggering and preset adding are passed straight to the adapter.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Units;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class PresetsAndPatternsComponent : IPresetsAndPatternsComponent
    {
        private readonly IPtzAdapterProvider _ptzAdapterProvider;
        /// <summary>
        /// Null means not fetched yet; Initialize resets it to null.
        /// </summary>
        private ISet<IPreset> _presets;
        private ISet<IPreset> _patterns;

        public PresetsAndPatternsComponent(IPtzAdapterProvider ptzAdapterProvider)
        {
            _ptzAdapterProvider = ptzAdapterProvider;
        }

        /// <summary>
        /// With no adapter available, refresh is reported as unavailable instead of throwing.
        /// </summary>
        public async Task<bool> IsRefreshPresetsAndPatternsAvailable()
        {
            var adapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (adapter == null)
            {
                return false;
            }
            return adapter.IsRefreshPresetsAndPatternsAvailable;
        }

        public async Task<ISet<IPreset>> GetPtzPresets(bool refresh = false)
        {
            var adapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (adapter == null)
            {
                return new HashSet<IPreset>();
            }

            ISet<IPreset> presets = null;
            try
            {
                // Example: the first call fetches and stores the set; a later call with refresh
                // false returns the stored set without contacting the camera.
                if (_presets == null || refresh)
                {
                    _presets = await adapter.GetPtzPresetsAsync();
                }
                presets = _presets;
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException(ex);
            }
            catch (HttpRequestException ex)
            {
                Log.DebugException(ex);
            }
            // A null set from the adapter is also replaced by an empty one here, so callers of
            // this method get a set back.
            return presets ?? new HashSet<IPreset>();
        }

        public async Task<ISet<IPreset>> GetPtzPatterns(bool refresh = false)
        {
            var adapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (adapter == null)
            {
                return new HashSet<IPreset>();
            }

            try
            {
                // Same caching rule as presets, but each failure branch returns its own empty set
                // and the cached value is returned as it is.
                if (_patterns == null || refresh)
                {
                    _patterns = await adapter.GetPtzPatternsAsync();
                }
                return _patterns;
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException(ex);
                return new HashSet<IPreset>();
            }
            catch (HttpRequestException ex)
            {
                Log.DebugException(ex);
                return new HashSet<IPreset>();
            }
        }

        /// <summary>
        /// False covers three cases: no adapter, a failed request, or the adapter's own false
        /// result.
        /// </summary>
        public async Task<bool> HaltPatterns()
        {
            var adapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (adapter == null)
            {
                return false;
            }

            try
            {
                return await adapter.HaltPatterns();
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException(ex);
            }
            catch (HttpRequestException ex)
            {
                Log.DebugException(ex);
            }
            return false;
        }

        /// <summary>
        /// Only the camera side is asked to refresh. The local caches are not cleared, so callers
        /// pass refresh true to read the new lists.
        /// </summary>
        public async Task RefreshPresetsAndPatterns()
        {
            var adapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (adapter != null)
            {
                await adapter.RefreshPresetsAndPatterns();
            }
        }

        /// <summary>
        /// The adapter argument is not used. The method only drops both caches and reports true.
        /// </summary>
        public Task<bool> Initialize(IPtzAdapter ptzAdapter)
        {
            _presets = null;
            _patterns = null;
            return Task.FromResult(true);
        }

        public async Task<bool> HasAddDigitalPresetPermission()
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            return await ptzAdapter.HasAddDigitalPresetPermission();
        }

        public async Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description = null)
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            return await ptzAdapter.AddDigitalPreset(name, x, y, z, description);
        }

        public async Task<bool> HasTriggerPresetPermission()
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (ptzAdapter == null)
            {
                return false;
            }
            return await ptzAdapter.HasTriggerPresetPermission();
        }

        /// <summary>
        /// With no adapter the trigger is dropped silently, with no notification.
        /// </summary>
        public async Task TriggerPreset(int index)
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            if (ptzAdapter != null)
            {
                await ptzAdapter.TriggerPreset(index);
            }
        }

        public async Task<bool> HasAddPresetPermission()
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            return await ptzAdapter.HasAddPresetPermission();
        }

        public async Task<bool> AddPreset(int index)
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            return await ptzAdapter.AddPreset(index);
        }

        /// <summary>
        /// The range comes from a property on the cached adapter and needs no request.
        /// </summary>
        public async Task<ILimit> GetPresetIndexRange()
        {
            var ptzAdapter = await _ptzAdapterProvider.GetPtzAdapterFromCache();
            return ptzAdapter.PresetIndexRange;
        }
    }
}
