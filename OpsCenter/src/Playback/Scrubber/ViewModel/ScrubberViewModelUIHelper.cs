namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// The base of the scrubber's helpers (bookmarks, clips), which work for one scrubber view model.
    /// </summary>
    public abstract class ScrubberViewModelUIHelper
    {
        protected ScrubberViewModelUIHelper(PlaybackScrubberV2ViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        protected PlaybackScrubberV2ViewModel ViewModel { get; }

        /// <summary>Stops what the helper runs and lets go of what it holds.</summary>
        public virtual void Cleanup()
        {
        }
    }
}
