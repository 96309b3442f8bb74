// Stand-in for the video server's client SDK (Dranetia.Serenity): the pattern list of a PTZ camera; a pattern runs
// like a preset, and halting stops the one that runs.
namespace Dranetia.Serenity.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Interfaces.Ptz;

    public class SerPtzPatterns
    {
        public SerPtzPresets Patterns { get; set; } = new SerPtzPresets();

        public Func<Task<bool>> HaltAction { get; set; }

        public ISet<IPreset> AsSet() => Patterns.AsSet();

        public Task<bool> HaltPatterns() => HaltAction?.Invoke() ?? Task.FromResult(false);
    }
}
