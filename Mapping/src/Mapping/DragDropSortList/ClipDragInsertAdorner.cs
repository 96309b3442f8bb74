/*
 * Draws the insertion line and its two end markers that show where a dragged list item will land.
 * It works as a GongSolutions DropTargetAdorner. The adorner is attached to the content of the
 * list's ScrollViewer, not to the element it is given, so all drawing uses that content's
 * coordinates. The pen is built once, frozen, and shared by every instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using Dranetia.Phoenix.Common.Extensions;

namespace Mapping.DragDropSortList
{
    public class ClipDragInsertAdorner : DropTargetAdorner
    {
        private const int END_RECT_HEIGHT = 8;
        private const int END_RECT_WIDTH = 4;
        private const int END_RECT_OFFSET = 5;
        private const int LINE_HEIGHT = 4;
        private static readonly Pen m_Pen;

        /// <summary>
        /// The base adorns whatever GetAdornedElement resolves. OnRender translates item positions
        /// into that element's coordinates.
        /// </summary>
        public ClipDragInsertAdorner(UIElement adornedElement) : base(GetAdornedElement(adornedElement))
        {
            SnapsToDevicePixels = true;
        }

        /// <summary>
        /// A ScrollViewer yields its own Content; any other element yields the Content of the
        /// ScrollViewer that FindVisualParent returns. The result is null when that Content is not
        /// a UIElement.
        /// </summary>
        public static UIElement GetAdornedElement(UIElement child)
        {
            if (child is ScrollViewer)
                return (child as ScrollViewer).Content as UIElement;

            return child.FindVisualParent<ScrollViewer>().Content as UIElement;
        }
        protected override void OnRender(DrawingContext drawingContext)
        { 
            ItemsControl itemsControl = DropInfo.VisualTarget as ItemsControl;
            if (itemsControl != null)
            {
                ItemsControl itemsControlTmp;
                // When the pointer is over an item, the ItemsControl that owns that container is
                // used. It can differ from VisualTarget, for example in a nested list.
                if (DropInfo.VisualTargetItem != null)
                {
                    itemsControlTmp = ItemsControl.ItemsControlFromItemContainer(DropInfo.VisualTargetItem);
                }
                else
                {
                    itemsControlTmp = itemsControl;
                }
                Point? p1 = null;
                Point? p2 = null;

                double rotation = 0;

                if (itemsControlTmp.Items.Count > 0)
                {
                    int insertIdx = System.Math.Min(DropInfo.InsertIndex, itemsControlTmp.Items.Count - 1);
                    UIElement element = (UIElement)itemsControlTmp.ItemContainerGenerator.ContainerFromIndex(insertIdx);
                    if (element != null)
                    {
                        Rect rect = new Rect(element.TranslatePoint(new Point(), AdornedElement), element.RenderSize);
                        // The rect is widened by 5 on each side (10 in total), so the markers sit
                        // just beyond the item's edges.
                        rect.X -= END_RECT_OFFSET;
                        rect.Width += 2 * END_RECT_OFFSET;
                        
                        if (DropInfo.VisualTargetOrientation == Orientation.Vertical)
                        {
                            if (DropInfo.InsertIndex == itemsControlTmp.Items.Count)
                            {
                                rect.Y = rect.Y + element.RenderSize.Height;
                            }
                            p1 = new Point(rect.X, rect.Y);
                            p2 = new Point(rect.Right, rect.Y);
                        }
                        else
                        {
                            // Only vertical lists are handled; a horizontal target throws during
                            // rendering.
                            throw new System.NotSupportedException();
                        }
                    }
                }
                else
                {
                    // An empty list gets a full-width line at y = 4, so it is not clipped at the
                    // top.
                    p1 = new Point(0, LINE_HEIGHT); // top left corner
                    p2 = new Point(ActualWidth, p1.Value.Y); // top right corner
                }
                
                // The points stay null when the container at the index has not been generated, for
                // example when it is virtualized, and then nothing is drawn.
                if (p1.HasValue && p2.HasValue)
                {
                    drawingContext.DrawLine(m_Pen, p1.Value, p2.Value);

                    DrawRectangle(drawingContext, p1.Value, rotation);
                    // Rotation is 0 here, so the first marker extends right from p1 and the
                    // second, turned 180 degrees, extends left from p2. Both stay inside the
                    // line's ends.
                    DrawRectangle(drawingContext, p2.Value, 180 + rotation);
                }
            }
        }

        // Renders the small end marker at one end of the insert line.
        private void DrawRectangle(DrawingContext drawingContext, Point origin, double rotation)
        {
            // Translating first and then rotating turns the marker about the line end. The two
            // Pops undo both transforms in reverse order.
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
            drawingContext.PushTransform(new RotateTransform(rotation));

            // The rect runs from -4 to +4 in y, so the marker is centred vertically on the line.
            drawingContext.DrawRectangle(m_Pen.Brush, null, new Rect(0.0, -END_RECT_WIDTH, END_RECT_WIDTH, END_RECT_HEIGHT));

            drawingContext.Pop();
            drawingContext.Pop();
        }
        static ClipDragInsertAdorner()
        {
            BrushConverter converter = new BrushConverter();
            // The pen thickness is LINE_HEIGHT, and the rectangles are filled with the same brush.
            // Freezing makes the shared pen unmodifiable, so every adorner can reuse it.
            m_Pen = new Pen((Brush)converter.ConvertFromString("#007DC5"), LINE_HEIGHT);
            m_Pen.Freeze();
        }
    }

}
