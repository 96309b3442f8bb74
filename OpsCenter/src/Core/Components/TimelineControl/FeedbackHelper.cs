using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Gives visual feedback on the timeline: shows the playback command the user just gave on the scrubber, when the
    /// user's preferences turn the feedback overlay on.
    /// </summary>
    public class FeedbackHelper
    {
        private readonly IPlaybackScrubberViewModel _scrubberViewModel;
        private readonly IUserPreferencesProvider _userPreferencesProvider;

        public FeedbackHelper(IPlaybackScrubberViewModel scrubberViewModel, IUserPreferencesProvider userPreferencesProvider)
        {
            _scrubberViewModel = scrubberViewModel;
            _userPreferencesProvider = userPreferencesProvider;
        }

        public void CurrentFeedbackChanged(PlaybackCommandFeedback feedback)
        {
            _scrubberViewModel.VisibleCommandFeedback = _userPreferencesProvider?.IsFeedbackOverlayEnabled ?? true
                ? feedback
                : PlaybackCommandFeedback.None;
        }
    }
}
