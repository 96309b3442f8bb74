using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>
    /// One rule of an analytic session drawn on the picture (a zone, a counting line, a wrong-way zone): its points,
    /// the objects it reacts to, its name, severity and preset.
    /// </summary>
    public abstract class AnalyticBehaviorModel : ObjectDetectionItemModel
    {
        /// <summary>The lowest and highest severity a rule may have.</summary>
        public const int MIN = 1;
        public const int MAX = 10;

        private string _name;
        private bool _isEnabled = true;
        private bool _isSelected;
        private int _severity = MIN;
        private bool _overrideDefaultSeverity;
        private string _associatedPresetId;

        protected AnalyticBehaviorModel(IList<Point> points, ObjectDetectionType objectDetectionType, double scaleFactor, ObjectShapeType objectShapeType)
        {
            ScaleFactor = scaleFactor == 0 ? 1 : scaleFactor;
            AbsolutePoints = (points ?? new List<Point>()).Select(p => new Point(p.X / ScaleFactor, p.Y / ScaleFactor)).ToList();
            ObjectDetectionType = objectDetectionType;
            ObjectShapeType = objectShapeType;
        }

        public string Id { get; set; }

        public string Name { get => _name; set => Set(ref _name, value); }

        public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value); }

        public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }

        public int Severity { get => _severity; set => Set(ref _severity, value); }

        public bool OverrideDefaultSeverity { get => _overrideDefaultSeverity; set => Set(ref _overrideDefaultSeverity, value); }

        public string AssociatedPresetId { get => _associatedPresetId; set => Set(ref _associatedPresetId, value); }

        public string AssociatedPresetName { get; set; }

        /// <summary>The device whose camera runs the rule; null when the rule has none.</summary>
        public Dranetia.Phoenix.Common.Model.DeviceModel AssociatedDevice { get; set; }

        /// <summary>The designer's scale: the points the designer drew are divided by it to give <see cref="AbsolutePoints"/>.</summary>
        public double ScaleFactor { get; set; }

        /// <summary>The rule's points in the picture's own coordinates.</summary>
        public IList<Point> AbsolutePoints { get; set; }

        public ObjectShapeType ObjectShapeType { get; }

        public ObjectDetectionType ObjectDetectionType { get; set; }

        /// <summary>A line needs two points, a zone three.</summary>
        public override bool IsValidShape => AbsolutePoints != null && AbsolutePoints.Count >= 3;

        /// <summary>The lowest and highest sensitivity a rule may have.</summary>
        public const int MIN_SENSITIVITY = 1;
        public const int MAX_SENSITIVITY = 10;

        /// <summary>The data source whose analytic config holds the rule; null when it is not known.</summary>
        public Dranetia.Phoenix.Common.Model.DataSourceModel AssociatedDataSource { get; set; }
    }
}
