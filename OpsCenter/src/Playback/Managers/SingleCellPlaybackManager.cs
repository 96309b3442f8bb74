/*
 * Plays back one cell: the constructor adds the cell to the base's playback group and attaches a
 * gap monitor over this manager and that cell.
 */
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class SingleCellPlaybackManager : PlaybackManagerBase
    {
        private readonly GapMonitor _gapMonitor;

        public SingleCellPlaybackManager(ICanDoPlayback canDoPlayback, IPlaybackScrubberViewModel scrubberViewModel, ISchedulerFactory schedulerFactory)
            :base(scrubberViewModel, schedulerFactory)
        {
            PlaybackGroup.Add(canDoPlayback);
            _gapMonitor = new GapMonitor(this, canDoPlayback, schedulerFactory);
        }

        public override void Dispose()
        {
            // The gap monitor is disposed first, while the base manager it watches is still
            // undisposed.
            _gapMonitor.Dispose();
            base.Dispose();
        }
    }
}
