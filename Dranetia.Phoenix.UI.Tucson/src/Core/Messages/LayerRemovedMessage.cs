using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    /// <summary>
    /// Used by the <see cref="LayoutManager"/> to communicate to bound <see cref="IPanel"/>s that a bound <see cref="ILayer"/>
    /// has been removed.
    /// </summary>
    public class LayerRemovedMessage : MessageBase
    {
        /// <summary>
        /// Gets the removed <see cref="ILayer"/>.
        /// </summary>
        public ILayer Layer { get; private set; }

        /// <summary>Creates a new instance of the <see cref="LayerRemovedMessage"/> type.</summary>
        public LayerRemovedMessage(ILayer layer)
        {
            // Holds the layer already removed, so receivers should only drop their references to
            // it.
            Layer = layer;
        }
    }
}
