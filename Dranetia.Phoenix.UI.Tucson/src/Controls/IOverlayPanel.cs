/*
 * An element with a settable data context and hidden flag, which can be disposed.
 */
namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public interface IOverlayPanel : IElement
    {
        object DataContext { get; set; }
        bool IsHidden { get; set; }
        void Dispose();
    }
}
