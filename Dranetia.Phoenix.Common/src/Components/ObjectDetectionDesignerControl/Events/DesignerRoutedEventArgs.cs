using System.Collections;
using System.Windows;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.Events
{
    /// <summary>
    /// Raised by the designer when a dragged point is dropped: either an existing point moved or a new one
    /// inserted on an edge, at the given absolute and relative positions.
    /// </summary>
    public class DragPointCompletedRoutedEventArgs : RoutedEventArgs
    {
        public DragPointCompletedRoutedEventArgs(RoutedEvent routedEvent, ObjectDetectionRelativePoint movePoint,
            InsertPointLineModel insertPoint, Point newAbsolutePosition, Point newRelativePosition)
            : base(routedEvent)
        {
            MovePoint = movePoint;
            InsertPoint = insertPoint;
            NewAbsolutePosition = newAbsolutePosition;
            NewRelativePosition = newRelativePosition;
        }

        public ObjectDetectionRelativePoint MovePoint { get; }

        public InsertPointLineModel InsertPoint { get; }

        public Point NewAbsolutePosition { get; }

        public Point NewRelativePosition { get; }
    }

    /// <summary>
    /// Raised by the designer with the items a selection change or a move concerns.
    /// </summary>
    public class ItemsListRoutedEventArgs : RoutedEventArgs
    {
        public ItemsListRoutedEventArgs(RoutedEvent routedEvent, IList items)
            : base(routedEvent)
        {
            Items = items;
        }

        public IList Items { get; }
    }
}
