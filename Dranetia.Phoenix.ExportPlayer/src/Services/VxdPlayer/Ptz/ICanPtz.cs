using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz
{
    /// <summary>
    /// The pan, tilt and zoom of a player cell: the cell view hands it the mouse with the size of the video area,
    /// the cell's commands call the moves.
    /// </summary>
    public interface ICanPtz
    {
        void OnMouseLeftButtonDown(Size size, MouseButtonEventArgs e);
        void OnMouseLeftButtonUp(Size size, MouseButtonEventArgs e);
        void OnMouseMove(Size size, MouseEventArgs e);
        void OnMouseWheel(Size size, MouseWheelEventArgs e);
        void OnMouseDoubleClick(Size size, MouseButtonEventArgs e);

        void PanLeft();
        void PanRight();
        void TiltUp();
        void TiltDown();
        void ZoomIn(bool continuous = true);
        void ZoomOut(bool continuous = true);
        void Stop();
    }
}
