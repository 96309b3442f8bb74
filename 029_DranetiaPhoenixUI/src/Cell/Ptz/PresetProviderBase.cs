using System.Collections.Generic;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// The base of the PTZ preset providers: turns the presets the server holds for a PTZ controller into presets.
    /// </summary>
    public abstract class PresetProviderBase
    {
        protected PresetProviderBase(ISerPtzController serPtzController)
        {
            SerPtzController = serPtzController;
        }

        protected ISerPtzController SerPtzController { get; }

        protected abstract ISet<IPreset> CreateSetOfPresets(SerPtzPresets serPresets);
    }
}
