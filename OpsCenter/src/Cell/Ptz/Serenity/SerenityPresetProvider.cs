/*
 * Supplies presets by handing the Serenity PTZ controller to the shared base and turning fetched
 * SerPtzPresets into a set of IPreset through AsSet.
 */
namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    using System.Collections.Generic;

    using Dranetia.Phoenix.Interfaces.Ptz;

    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class SerenityPresetProvider : PresetProviderBase
    {
        public SerenityPresetProvider(ISerPtzController serPtzController)
            : base(serPtzController)
        {
        }

        protected override ISet<IPreset> CreateSetOfPresets(SerPtzPresets serPresets)
        {
            return serPresets.AsSet();
        }
    }
}
