/*
 * Wraps a request so the given command feedback is fired to the UI before the wrapped run starts.
 * The event is raised synchronously and the wrapped task is returned without awaiting, so feedback
 * is shown even if the run later fails.
 */
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests.Decorators
{
    public class ShowUIFeedback : PlaybackRequestDecorator
    {
        private readonly PlaybackCommandFeedback _feedback;

        public ShowUIFeedback(IPlaybackRequest decoratedRequest, PlaybackCommandFeedback feedback, IPlaybackRequestAbilities playbackAbilities) : base(decoratedRequest, playbackAbilities)
        {
            _feedback = feedback;
        }

        public override Task Run(CancellationToken token)
        {
            PlaybackAbilities.FirePlaybackCommandFeedbackChangedEvent(_feedback);
            return DecoratedRequest.Run(token);
        }
    }
}
