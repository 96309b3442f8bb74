using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>A wrong-way zone: objects moving inside it against <see cref="WrongWayAngle"/> raise the rule.</summary>
    public class WrongWayAnalyticBehaviorModel : AnalyticBehaviorModel
    {
        private double _wrongWayAngle;

        public WrongWayAnalyticBehaviorModel(IList<Point> points, ObjectDetectionType objectDetectionType, double scaleFactor)
            : base(points, objectDetectionType, scaleFactor, ObjectShapeType.WrongWay)
        {
        }

        /// <summary>The allowed direction of travel, in degrees.</summary>
        public double WrongWayAngle { get => _wrongWayAngle; set => Set(ref _wrongWayAngle, value); }
    }
}
