using System;
using System.ComponentModel;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // Recorded playback in a cell: a "no recording" stream error puts the video into a gap, and the monitor
    // brings it back once a clip stands at the playback position.
    public class GapMonitorTests
    {
        [Fact]
        public void No_recording_enters_a_gap_and_a_clip_at_the_position_ends_it()
        {
            var scheduler = new HistoricalScheduler();
            var schedulers = Substitute.For<ISchedulerFactory>();
            schedulers.GetNewThreadScheduler(Arg.Any<string>()).Returns(scheduler);
            var position = new DateTime(2026, 1, 1, 10, 0, 0, DateTimeKind.Utc);
            var manager = Substitute.For<IPlaybackManager>();
            manager.IsInControl.Returns(true);
            manager.CurrentVcrMode.Returns(VcrMode.Recorded);
            manager.Position.Returns(position);
            var cell = Substitute.For<ICanDoPlayback>();
            var video = Substitute.For<ITucsonController>();
            var clips = Substitute.For<IDataSourceViewModel>();
            var error = Substitute.For<IStreamErrorMessage>();
            cell.TucsonController.Returns(video);
            cell.DataSourceViewModel.Returns(clips);
            cell.StreamErrorMessage.Returns(error);

            using (new GapMonitor(manager, cell, schedulers))
            {
                error.StreamError.Returns(StreamError.NoRecording);
                cell.PropertyChanged += Raise.Event<PropertyChangedEventHandler>(cell, new PropertyChangedEventArgs("BufferingPercent"));
                video.DidNotReceive().EnterGap();
                cell.PropertyChanged += Raise.Event<PropertyChangedEventHandler>(cell, new PropertyChangedEventArgs("StreamErrorMessage"));
                video.Received(1).EnterGap();

                scheduler.AdvanceBy(GapMonitor.ClipCheckInterval);
                clips.Received().ClipExistsAtTime(position);
                video.DidNotReceive().ExitGap();

                clips.ClipExistsAtTime(position).Returns(true);
                scheduler.AdvanceBy(GapMonitor.ClipCheckInterval);
                scheduler.AdvanceBy(TimeSpan.FromSeconds(5));
                video.Received(1).ExitGap();
            }
        }
    }
}
