using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The presets of a camera's PTZ controller: lists them (each kind of controller makes its own preset objects),
    /// triggers one by its index and adds new ones where the server lets the user.
    /// </summary>
    public abstract class PresetProviderBase : IPresetProvider
    {
        protected PresetProviderBase(ISerPtzController serPtzController)
        {
            SerPtzController = serPtzController;
        }

        public ISerPtzController SerPtzController { get; set; }

        protected abstract ISet<IPreset> CreateSetOfPresets(SerPtzPresets serPresets);

        public async Task<ISet<IPreset>> GetPtzPresetsAsync()
        {
            var serPresets = SerPtzController == null ? null : await SerPtzController.GetPtzPresetsAsync().ConfigureAwait(false);
            return CreateSetOfPresets(serPresets);
        }

        public async Task<bool> HasAddPresetPermission()
        {
            var serPresets = SerPtzController == null ? null : await SerPtzController.GetPtzPresetsAsync().ConfigureAwait(false);
            return serPresets != null && serPresets.CanAdd;
        }

        public Task<bool> HasAddDigitalPresetPermission() => HasAddPresetPermission();

        public async Task<bool> AddPreset(int index)
        {
            var serPresets = SerPtzController == null ? null : await SerPtzController.GetPtzPresetsAsync().ConfigureAwait(false);
            return serPresets != null && await serPresets.AddPreset(index).ConfigureAwait(false);
        }

        public Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description = null)
        {
            return AddAsync(new SerPtzPreset { Name = name, Description = description, X = x, Y = y, Z = z });
        }

        public Task<bool> HasTriggerPresetPermission() => Task.FromResult(SerPtzController != null);

        public async Task TriggerPreset(int index)
        {
            var serPresets = SerPtzController == null ? null : await SerPtzController.GetPtzPresetsAsync().ConfigureAwait(false);
            var preset = serPresets?.Items?.FirstOrDefault(p => p.Id == index.ToString(CultureInfo.InvariantCulture));
            if (preset != null)
            {
                await preset.Trigger().ConfigureAwait(false);
            }
        }

        private async Task<bool> AddAsync(SerPtzPreset preset)
        {
            var serPresets = SerPtzController == null ? null : await SerPtzController.GetPtzPresetsAsync().ConfigureAwait(false);
            return serPresets != null && await serPresets.Add(preset).ConfigureAwait(false);
        }
    }
}
