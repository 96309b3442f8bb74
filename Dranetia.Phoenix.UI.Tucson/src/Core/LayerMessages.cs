using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>A layer window came to the front: its decoder layers are raised.</summary>
    public class LayerRaiseMessage
    {
        public LayerRaiseMessage(ILayer layer)
        {
            Layer = layer;
        }

        public ILayer Layer { get; }
    }

    /// <summary>A layer window closed: its decoder layers are removed.</summary>
    public class LayerRemovedMessage
    {
        public LayerRemovedMessage(ILayer layer)
        {
            Layer = layer;
        }

        public ILayer Layer { get; }
    }
}
