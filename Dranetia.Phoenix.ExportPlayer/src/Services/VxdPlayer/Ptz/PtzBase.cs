using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz
{
    /// <summary>
    /// The base of a cell's PTZ: it keeps the cell whose controller the moves go to; a gesture or move that a
    /// kind of PTZ doesn't override does nothing.
    /// </summary>
    internal abstract class PtzBase : ICanPtz
    {
        protected PtzBase(IHaveTucsonController haveTucsonController)
        {
            TucsonControllerProvider = haveTucsonController;
        }

        /// <summary>The cell, read for its current controller at each move.</summary>
        protected IHaveTucsonController TucsonControllerProvider { get; }

        public virtual void OnMouseLeftButtonDown(Size size, MouseButtonEventArgs e) { }
        public virtual void OnMouseLeftButtonUp(Size size, MouseButtonEventArgs e) { }
        public virtual void OnMouseMove(Size size, MouseEventArgs e) { }
        public virtual void OnMouseWheel(Size size, MouseWheelEventArgs e) { }
        public virtual void OnMouseDoubleClick(Size size, MouseButtonEventArgs e) { }

        public virtual void PanLeft() { }
        public virtual void PanRight() { }
        public virtual void TiltUp() { }
        public virtual void TiltDown() { }
        public virtual void ZoomIn(bool continuous = true) { }
        public virtual void ZoomOut(bool continuous = true) { }
        public virtual void Stop() { }
    }
}
