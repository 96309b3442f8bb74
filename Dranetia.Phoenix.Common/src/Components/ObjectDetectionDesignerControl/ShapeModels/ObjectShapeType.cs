namespace Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels
{
    /// <summary>The shapes the object detection designer draws.</summary>
    public enum ObjectShapeType
    {
        Rectangle,
        Polygon,
        Line,
        Counter,
        WrongWay,
        Zone,
        People,
        Vehicle
    }
}
