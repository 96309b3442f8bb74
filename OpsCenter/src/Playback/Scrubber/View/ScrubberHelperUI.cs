using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// Base scrubber helper ui class for all files that yield access to
    /// the configuration and view models of the scrubber.
    /// </summary>
    public abstract class ScrubberHelperUI : ScrubberHelper
    {
        protected ScrubberHelperUI(PlaybackScrubberV2 playbackScrubber)
        : base(playbackScrubber)
        {
        }

        /// <summary>
        /// Reference to the scrubber.
        /// </summary>
        protected new PlaybackScrubberV2 PlaybackScrubber
        {
            // Narrows the base reference with "as", so this is null if the scrubber passed to the
            // constructor is not a PlaybackScrubberV2.
            get { return base.PlaybackScrubber as PlaybackScrubberV2; }
        }

        /// <summary>
        /// Reference to the view model.
        /// </summary>
        protected new PlaybackScrubberV2ViewModel ViewModel
        {
            // Null when the base view model is not a PlaybackScrubberV2ViewModel; callers in
            // derived helpers dereference it without checking.
            get { return base.ViewModel as PlaybackScrubberV2ViewModel; }
        }
    }
}
