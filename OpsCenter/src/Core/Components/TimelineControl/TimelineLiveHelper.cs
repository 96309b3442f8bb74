namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Follows live time on the timeline. The live knob position itself is placed by
    /// TimelineScrollViewer.PlaceKnob whenever IsLive changes.
    /// </summary>
    public class TimelineLiveHelper
    {
        private readonly TimelineScrollViewer _timelineScrollViewer;

        public TimelineLiveHelper(TimelineScrollViewer timelineScrollViewer)
        {
            _timelineScrollViewer = timelineScrollViewer;
        }

        internal void Initialize()
        {
        }
    }
}
