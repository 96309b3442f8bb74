/*
 * Base for wrappers that add behaviour around another playback request. Subclasses supply Run, and
 * the ones here call DecoratedRequest.Run inside it. Task and OnCancelled pass through to the
 * wrapped request unless overridden, so wrappers can be stacked.
 */
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests.Decorators
{
    public abstract class PlaybackRequestDecorator : IPlaybackRequest
    {
        protected IPlaybackRequest DecoratedRequest { get; private set; }
        protected IPlaybackRequestAbilities PlaybackAbilities { get; private set; }

        public PlaybackRequestDecorator(IPlaybackRequest decoratedRequest, IPlaybackRequestAbilities playbackAbilities)
        {
            DecoratedRequest = decoratedRequest;
            PlaybackAbilities = playbackAbilities;
        }

        public abstract Task Run(CancellationToken token);

        public virtual Task Task => DecoratedRequest.Task;

        public virtual void OnCancelled()
        {
            DecoratedRequest.OnCancelled();
        }
    }
}
