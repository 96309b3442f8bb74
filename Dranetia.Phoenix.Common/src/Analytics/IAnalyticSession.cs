using System.Collections.Generic;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>
    /// The analytic rules of one data source: the behaviours drawn on its picture, the resolution they were drawn at,
    /// and the presets they may be tied to.
    /// </summary>
    public interface IAnalyticSession
    {
        string Id { get; set; }

        string DeviceId { get; set; }

        string DeviceName { get; set; }

        string DataSourceId { get; set; }

        int DesignerXResolution { get; set; }

        int DesignerYResolution { get; set; }

        IList<AnalyticBehaviorModel> AnalyticBehaviors { get; }

        IList<AnalyticPresetModel> PtzPresets { get; }

        IList<ObjectShapeType> SupportedObjectShapeTypes { get; }

        IAnalyticSession Clone();

        /// <summary>The session's camera as the lists name it, with its number.</summary>
        string DataSourceDisplayNameWithNumber { get; set; }

        /// <summary>The id of the data encoding (stream) the session analyses.</summary>
        string DataEncodingId { get; set; }

        /// <summary>Where the session takes its video from.</summary>
        string Source { get; set; }
    }
}
