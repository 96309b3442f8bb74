using System.Windows;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    /// <summary>
    /// Shown while a monitor is dragged over the wall being edited: a frame round the whole wall, since a monitor
    /// may be dropped anywhere on it.
    /// </summary>
    public class DropTargetEditModeAdorner : DropTargetAdorner
    {
        public DropTargetEditModeAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var bounds = new Rect(AdornedElement.RenderSize);
            drawingContext.DrawRectangle(null, new Pen(SystemColors.HighlightBrush, 2), bounds);
        }
    }
}
