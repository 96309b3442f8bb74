/*
 * Wraps a request so that every current playback member shows a sticky loading state while it
 * runs. ToList starts all the indicators at once. Disposing the CompositeDisposable ends them when
 * the wrapped run completes, fails or is cancelled.
 */
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests.Decorators
{
    public class ShowLoadingIndicator : PlaybackRequestDecorator
    {
        public ShowLoadingIndicator(IPlaybackRequest decoratedRequest, IPlaybackRequestAbilities playbackAbilities) : base(decoratedRequest, playbackAbilities)
        {
        }

        public override async Task Run(CancellationToken token)
        {
            using (new CompositeDisposable(PlaybackAbilities.GetCurrentMembers().Select(p => p.StartStickyLoading()).ToList()))
            {
                await DecoratedRequest.Run(token);
            }
        }
    }
}
