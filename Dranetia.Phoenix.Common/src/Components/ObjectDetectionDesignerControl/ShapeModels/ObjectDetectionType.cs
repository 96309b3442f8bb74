namespace Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels
{
    /// <summary>The kind of object a detection shape reacts to.</summary>
    public enum ObjectDetectionType
    {
        None,
        Human,
        Vehicle,
        ZONE
    }
}
