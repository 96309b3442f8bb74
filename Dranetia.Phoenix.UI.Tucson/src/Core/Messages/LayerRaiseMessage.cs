using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    /// <summary>
    /// Signals an ILayer should be raised to the top of <see cref="LayoutManager.LayerDefinitions"/>.
    /// </summary>
    public class LayerRaiseMessage : MessageBase
    {
        /// <summary>
        /// Gets the layer to raise.
        /// </summary>
        public ILayer Layer { get; private set; }

        /// <summary>Creates a new instance of the <see cref="LayerRaiseMessage"/> type.</summary>
        public LayerRaiseMessage(ILayer layer)
        {
            // The layer is fixed at construction; receivers raise exactly this instance.
            Layer = layer;
        }
    }
}
