/*
 * Pairs an integer ID with an element exposing overlay and video layers.
 */
namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public interface IHaveElement
    {
        IElement Element { get; }
        int ID { get; }
    }
}
