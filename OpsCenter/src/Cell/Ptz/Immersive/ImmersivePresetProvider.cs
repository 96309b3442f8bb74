/*
 * Builds the set of immersive presets from the presets the PTZ controller returns, and gives each
 * one the immersive operations it uses to move the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersivePresetProvider : PresetProviderBase
    {
        private readonly IImmersivePtzOperations _operations;

        public ImmersivePresetProvider(ISerPtzController serPtzController, IImmersivePtzOperations operations)
            : base(serPtzController)
        {
            _operations = operations;
        }

        protected override ISet<Interfaces.Ptz.IPreset> CreateSetOfPresets(SerPtzPresets serPresets)
        {
            // Returns an empty set when there is no preset list or the list has no items.
            if (serPresets?.Items == null)
                return new HashSet<Interfaces.Ptz.IPreset>();

            // A preset gets the delete and reposition delegates only when it allows those actions;
            // otherwise it gets null in their place.
            var immersivePresets = serPresets.Items
                .Select(p => new ImmersivePreset(p.Name, p.Description, p.CanDelete ? p.DeleteAsync : (Func<Task<bool>>)null, p.X, p.Y, p.Z, _operations, p.CanReposition ? (Func<Task<bool>>)p.Reposition : null));

            return new HashSet<Interfaces.Ptz.IPreset>(immersivePresets);
        }
    }
}
