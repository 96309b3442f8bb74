/*
 * Lists PTZ presets and patterns, with an optional refresh flag. It also adds digital or indexed
 * presets, triggers presets, halts patterns and reports the preset index range. Each preset action
 * has a permission check that returns a bool task. Unlike the other components, it does not extend
 * IPtzComponent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Units;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IPresetsAndPatternsComponent
    {
        Task<bool> IsRefreshPresetsAndPatternsAvailable();

        Task<ISet<IPreset>> GetPtzPresets(bool refresh = false);

        Task<ISet<IPreset>> GetPtzPatterns(bool refresh = false);
        
        Task<bool> HaltPatterns();

        Task RefreshPresetsAndPatterns();

        Task<bool> Initialize(IPtzAdapter ptzAdapter);

        Task<bool> HasAddDigitalPresetPermission();

        Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description);

        Task<bool> HasTriggerPresetPermission();

        Task TriggerPreset(int index);

        Task<bool> HasAddPresetPermission();

        Task<bool> AddPreset(int index);

        Task<ILimit> GetPresetIndexRange();
    }
}
