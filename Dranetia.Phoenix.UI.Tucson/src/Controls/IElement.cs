namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// A display element made of a separate overlay layer and a separate video layer.
    /// </summary>
    public interface IElement
    {
        /// <summary>
        /// Exposes the Overlay to the UI (view) layer
        /// </summary>
        IRasterizable Overlay { get; }

        /// <summary>
        /// Exposes the Video to the UI layer
        /// </summary>
        IVideoable Video { get; }
    }
}
