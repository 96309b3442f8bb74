using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>A zone: objects of the kind inside the polygon raise the rule.</summary>
    public class ZoneAnalyticBehaviorModel : AnalyticBehaviorModel
    {
        public ZoneAnalyticBehaviorModel(IList<Point> points, ObjectDetectionType objectDetectionType, double scaleFactor)
            : base(points, objectDetectionType, scaleFactor, ObjectShapeType.Polygon)
        {
        }
    }
}
