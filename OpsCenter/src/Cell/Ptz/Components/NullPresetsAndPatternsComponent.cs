/*
 * Stands in for a cell without preset or pattern support. Every permission and availability check
 * answers false, and preset and pattern queries return new empty sets. Adding presets and halting
 * patterns report false, and triggering or refreshing completes without effect. Initialize alone
 * returns true.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Units;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Units;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class NullPresetsAndPatternsComponent : IPresetsAndPatternsComponent
    {
        #region IPresetsAndPatternsComponent

        /// <summary>
        /// Explicit interface implementations such as this one are reachable only through an
        /// IPresetsAndPatternsComponent reference, not through the class type.
        /// </summary>
        Task<bool> IPresetsAndPatternsComponent.HasAddPresetPermission()
        {
            return Task.FromResult(false);
        }

		public Task<bool> IsRefreshPresetsAndPatternsAvailable()
		{
            return Task.FromResult(false);
		}

		public Task<ISet<IPreset>> GetPtzPresets(bool refresh = false)
		{
			// A new set per call, so callers can modify the result without affecting later calls.
			return Task.FromResult((ISet<IPreset>)new HashSet<IPreset>());
		}

		public Task<ISet<IPreset>> GetPtzPatterns(bool refresh = false)
		{
			return Task.FromResult((ISet<IPreset>)new HashSet<IPreset>());
		}

        Task<bool> IPresetsAndPatternsComponent.AddPreset(int index)
        {
            return Task.FromResult(false);
        }

        public Task<bool> HaltPatterns()
		{
            return Task.FromResult(false);
		}

		public Task RefreshPresetsAndPatterns()
		{
			// A completed Task<bool> returned as plain Task; callers cannot see its false result.
			return Task.FromResult(false);
		}

		Task<ILimit> IPresetsAndPatternsComponent.GetPresetIndexRange()
		{
			// A range from 0 to 0, with null as Limit's third argument.
			return Task.FromResult((ILimit)new Limit(0, 0, null));
		}

		public Task<bool> Initialize(IPtzAdapter ptzAdapter)
		{
			return Task.FromResult(true);
		}

        public Task<bool> HasAddDigitalPresetPermission()
        {
            return Task.FromResult(false);
        }

        public Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description)
        {
            return Task.FromResult(false);
        }

        public Task<bool> HasTriggerPresetPermission()
        {
            return Task.FromResult(false);
        }

        public Task TriggerPreset(int index)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
