namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// One zoom scope of the scrubber: the visible span in minutes and how often the clips of a live view are asked for again.
    /// </summary>
    public class ScrubberScopeModel
    {
        public ScrubberScopeModel(double value, int requestClipsIntervalInSeconds)
        {
            Value = value;
            RequestClipsIntervalInSeconds = requestClipsIntervalInSeconds;
        }

        /// <summary>The visible span, in minutes.</summary>
        public double Value { get; }

        public int RequestClipsIntervalInSeconds { get; }
    }
}
