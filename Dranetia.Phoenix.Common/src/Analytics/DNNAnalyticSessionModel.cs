using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>The analytic rules of a camera's own (deep neural network) analytics.</summary>
    public class DNNAnalyticSessionModel : AnalyticSessionModel
    {
        public DNNAnalyticSessionModel(IEnumerable<AnalyticBehaviorModel> analyticBehaviors, IEnumerable<AnalyticPresetModel> ptzPresets)
            : base(analyticBehaviors, ptzPresets)
        {
        }

        public override IAnalyticSession Clone()
        {
            var copy = CopyTo(new DNNAnalyticSessionModel(AnalyticBehaviors, PtzPresets));
            copy.SupportsCountingEvents = SupportsCountingEvents;
            return copy;
        }

        /// <summary>Whether the camera can raise events from its counting lines.</summary>
        public bool SupportsCountingEvents { get; set; }
    }
}
