using System.Windows;

namespace Dranetia.Phoenix.Interfaces.Ptz
{
    /// <summary>
    /// The area of the picture, in the picture's own coordinates, that a zoom-to-box fills the tile with.
    /// </summary>
    public class ZoomToBoxData
    {
        public ZoomToBoxData(Rect box)
        {
            Box = box;
        }

        public Rect Box { get; }
    }
}
