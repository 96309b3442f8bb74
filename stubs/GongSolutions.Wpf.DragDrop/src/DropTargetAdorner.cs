// Stand-in for gong-wpf-dragdrop's drop-target adorners: drawn over the target list while a drag is over it,
// a line where the items would go (Insert) or a frame round the item under the mouse (Highlight).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public abstract class DropTargetAdorner : Adorner
    {
        protected DropTargetAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        public IDropInfo DropInfo { get; set; }
    }

    public static class DropTargetAdorners
    {
        public static Type Highlight => typeof(DropTargetHighlightAdorner);

        public static Type Insert => typeof(DropTargetInsertionAdorner);
    }

    public class DropTargetHighlightAdorner : DropTargetAdorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var item = DropInfo?.VisualTargetItem;
            if (item == null)
                return;
            var bounds = new Rect(item.TranslatePoint(new Point(), AdornedElement), item.RenderSize);
            drawingContext.DrawRectangle(null, new Pen(SystemColors.HighlightBrush, 2), bounds);
        }
    }

    public class DropTargetInsertionAdorner : DropTargetAdorner
    {
        public DropTargetInsertionAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        /// <summary>A line at the near edge of the item the insert index names, or past the last item.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!(DropInfo?.VisualTarget is ItemsControl itemsControl) || itemsControl.Items.Count == 0)
                return;
            var after = DropInfo.InsertIndex >= itemsControl.Items.Count;
            var index = Math.Min(DropInfo.InsertIndex, itemsControl.Items.Count - 1);
            if (!(itemsControl.ItemContainerGenerator.ContainerFromIndex(index) is UIElement item))
                return;
            var origin = item.TranslatePoint(new Point(), AdornedElement);
            var size = item.RenderSize;
            var vertical = DropInfo.VisualTargetOrientation == Orientation.Vertical;
            var start = vertical ? new Point(origin.X, origin.Y + (after ? size.Height : 0))
                : new Point(origin.X + (after ? size.Width : 0), origin.Y);
            var end = vertical ? new Point(start.X + size.Width, start.Y) : new Point(start.X, start.Y + size.Height);
            drawingContext.DrawLine(new Pen(SystemColors.HighlightBrush, 2), start, end);
        }
    }
}
