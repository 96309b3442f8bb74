using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>
    /// A counting line: objects that cross it are counted in and out, and an event is raised when the count reaches
    /// <see cref="MinimumCount"/>, within a time window when one is set.
    /// </summary>
    public class CounterAnalyticBehaviorModel : AnalyticBehaviorModel
    {
        public CounterAnalyticBehaviorModel(IList<Point> points, ObjectDetectionType objectDetectionType, double scaleFactor)
            : base(points, objectDetectionType, scaleFactor, ObjectShapeType.Counter)
        {
        }

        public CounterAnalyticType CounterType { get; set; } = CounterAnalyticType.EntriesExitsCount;

        public string DirectionInLabel { get; set; }

        public string DirectionOutLabel { get; set; }

        public bool IsEventTriggering { get; set; }

        public int MinimumCount { get; set; }

        public int MinimumCountWithinWindow { get; set; }

        public int MinimumDuration { get; set; }

        /// <summary>A counting line is valid with its two end points.</summary>
        public override bool IsValidShape => AbsolutePoints != null && AbsolutePoints.Count == 2;

        public CounterGenerateEventType GenerateEventType { get; set; }

        public Dranetia.Phoenix.Common.Constants.TimeUnit MinimumDurationTimeUnit { get; set; }
    }
}
