using System.ComponentModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// The base of the scrubber view's helpers: the scrubber they work on, its view model and its resources.
    /// </summary>
    public abstract class ScrubberHelper
    {
        protected ScrubberHelper(PlaybackScrubberBase playbackScrubber)
        {
            PlaybackScrubber = playbackScrubber;
        }

        protected PlaybackScrubberBase PlaybackScrubber { get; }

        protected INotifyPropertyChanged ViewModel => PlaybackScrubber.ViewModel;

        /// <summary>Looks a resource up from the scrubber, as the scrubber itself would.</summary>
        protected object FindResource(object resourceKey) => PlaybackScrubber.FindResource(resourceKey);
    }
}
