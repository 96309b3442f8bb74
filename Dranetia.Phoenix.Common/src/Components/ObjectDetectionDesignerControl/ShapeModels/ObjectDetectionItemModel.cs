using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels
{
    /// <summary>A shape that the object detection designer draws and edits.</summary>
    public abstract class ObjectDetectionItemModel : SeObservableObject
    {
        /// <summary>Whether the shape has the points its kind needs.</summary>
        public abstract bool IsValidShape { get; }
    }
}
