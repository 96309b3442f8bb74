// Stand-in for the video server's client SDK (Dranetia.Serenity): the preset list of a PTZ camera.
namespace Dranetia.Serenity.Resources
{
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Phoenix.DataTypes.Ptz;
    using Dranetia.Phoenix.Interfaces.Ptz;

    public class SerPtzPresets
    {
        public IList<SerPtzPreset> Items { get; set; } = new List<SerPtzPreset>();

        /// <summary>What saving a new preset on the camera does; null where the user may not add presets.</summary>
        public System.Func<SerPtzPreset, System.Threading.Tasks.Task<bool>> AddAction { get; set; }

        public bool CanAdd => AddAction != null;

        public System.Threading.Tasks.Task<bool> Add(SerPtzPreset preset) => AddAction?.Invoke(preset) ?? System.Threading.Tasks.Task.FromResult(false);

        /// <summary>Saves the camera's current position as the preset with this index.</summary>
        public System.Threading.Tasks.Task<bool> AddPreset(int index)
        {
            string id = index.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return Add(new SerPtzPreset { Id = id, Name = id });
        }

        /// <summary>The presets as the client's presets: triggering one triggers it on the camera.</summary>
        public ISet<IPreset> AsSet() => new HashSet<IPreset>((Items ?? new List<SerPtzPreset>()).Select(p =>
            new Preset(p.Name, p.Description, p.Trigger, p.CanDelete ? p.DeleteAsync : (System.Func<System.Threading.Tasks.Task<bool>>)null,
                p.CanReposition ? p.Reposition : (System.Func<System.Threading.Tasks.Task<bool>>)null) { Id = p.Id }));
    }
}
