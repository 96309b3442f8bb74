using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>The analytic rules of one data source, as an analytic engine session holds them.</summary>
    public class AnalyticSessionModel : IAnalyticSession
    {
        public AnalyticSessionModel()
            : this(new List<AnalyticBehaviorModel>(), new List<AnalyticPresetModel>())
        {
        }

        public AnalyticSessionModel(IEnumerable<AnalyticBehaviorModel> analyticBehaviors, IEnumerable<AnalyticPresetModel> ptzPresets)
        {
            AnalyticBehaviors = (analyticBehaviors ?? Enumerable.Empty<AnalyticBehaviorModel>()).ToList();
            PtzPresets = (ptzPresets ?? Enumerable.Empty<AnalyticPresetModel>()).ToList();
            SupportedObjectShapeTypes = new List<ObjectShapeType>();
        }

        public string Id { get; set; }

        public string DeviceId { get; set; }

        public string DeviceName { get; set; }

        public string DataSourceId { get; set; }

        public string DataEncodingId { get; set; }

        public int DesignerXResolution { get; set; }

        public int DesignerYResolution { get; set; }

        public IList<AnalyticBehaviorModel> AnalyticBehaviors { get; }

        public IList<AnalyticPresetModel> PtzPresets { get; set; }

        public IList<ObjectShapeType> SupportedObjectShapeTypes { get; set; }

        /// <summary>A copy whose lists can be changed without changing this session's; the behaviours are shared.</summary>
        public virtual IAnalyticSession Clone() => CopyTo(new AnalyticSessionModel(AnalyticBehaviors, PtzPresets));

        protected T CopyTo<T>(T copy) where T : AnalyticSessionModel
        {
            copy.Id = Id;
            copy.DeviceId = DeviceId;
            copy.DeviceName = DeviceName;
            copy.DataSourceId = DataSourceId;
            copy.DataEncodingId = DataEncodingId;
            copy.Source = Source;
            copy.DesignerXResolution = DesignerXResolution;
            copy.DesignerYResolution = DesignerYResolution;
            copy.SupportedObjectShapeTypes = SupportedObjectShapeTypes.ToList();
            copy.DataSourceDisplayNameWithNumber = DataSourceDisplayNameWithNumber;
            return copy;
        }

        public string DataSourceDisplayNameWithNumber { get; set; }

        public string Source { get; set; }
    }
}
