using System.Windows;

namespace Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels
{
    /// <summary>
    /// A shape on the object-detection designer whose points can be moved, inserted and deleted.
    /// </summary>
    public interface IObjectDetectionShape
    {
        void UpdatePoint(ObjectDetectionRelativePoint point, Point newAbsolutePosition, Point newRelativePosition);

        void InsertPoint(InsertPointLineModel insertPoint, Point newAbsolutePosition, Point newRelativePosition);

        void DeletePoint(ObjectDetectionRelativePoint point);
    }

    /// <summary>
    /// One point of a designer shape, relative to the video (0..1 on each axis), with the shape that owns it.
    /// </summary>
    public class ObjectDetectionRelativePoint
    {
        public ObjectDetectionRelativePoint(IObjectDetectionShape owner, int index, Point relativePosition)
        {
            Owner = owner;
            Index = index;
            RelativePosition = relativePosition;
        }

        public IObjectDetectionShape Owner { get; }

        public int Index { get; }

        public Point RelativePosition { get; set; }
    }

    /// <summary>
    /// The handle on a shape's edge where a new point goes in: after the point at <see cref="Index"/>.
    /// </summary>
    public class InsertPointLineModel
    {
        public InsertPointLineModel(IObjectDetectionShape owner, int index)
        {
            Owner = owner;
            Index = index;
        }

        public IObjectDetectionShape Owner { get; }

        public int Index { get; }
    }
}
