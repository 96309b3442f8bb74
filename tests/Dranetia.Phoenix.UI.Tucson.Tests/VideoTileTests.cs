using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Transport;
using ElnoVexDecoder;
using elnoVex.Common;
using Functional.Option;
using NodaTime;
using Xunit;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

// One test class at a time: under Mono a class loading WPF-typed members while another one set up their resolution
// now and then deadlocked the run.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dranetia.Phoenix.UI.Tucson.Tests
{
    /// <summary>
    /// One video tile as the client's controller drives it (the video handler, playback controller and controller that
    /// TucsonControllerFactory builds), over the local decoder as DecoderFactory adds it and an enhanced decoder, both
    /// the decoder stand-in on loopback addresses. The tile's element is WPF, so the tile's placement message is handed
    /// to the video handler as VideoUpdateManager builds it.
    /// </summary>
    public sealed class VideoTileTests : IDisposable
    {
        private const int VideoId = 7;
        private static readonly Monitor Primary = new Monitor(1, 0, new Point(0, 0), 1920, 1080);
        private static readonly Monitor Second = new Monitor(2, 1, new Point(1920, 0), 1920, 1080);

        private readonly DecoderUnit _local;
        private readonly DecoderUnit _enhanced;
        private readonly TucsonConfig _config = new TucsonConfig(null);
        private readonly TimestampProvider _timestamps = new TimestampProvider();
        private readonly Receiver _receiver = new Receiver();
        private readonly elnoVex.Tucson _api;
        private DecoderFactory _factory;
        private VideoHandler _handler;

        static VideoTileTests()
        {
            TestSupport.PresentationCoreSignatures.Resolve();
            TestSupport.PresentationFrameworkSignatures.Resolve();
        }

        public VideoTileTests()
        {
            string root = Path.Combine(Path.GetTempPath(), "Tucson.Tests." + Guid.NewGuid().ToString("N"));
            _local = new DecoderUnit(new IPEndPoint(IPAddress.Loopback, 0), new IPEndPoint(IPAddress.Loopback, 0), root + ".local") { Local = true };
            _enhanced = new DecoderUnit(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0), new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0), root);
            _local.Start();
            _enhanced.Start();
            var logger = new LoggerUtil(new LoggingConfig());
            _api = new elnoVex.Tucson(null, logger);
        }

        public void Dispose()
        {
            _factory?.Dispose();
            _api.Destruct();
            foreach (var unit in new[] { _local, _enhanced })
            {
                unit.Dispose();
                Directory.Delete(unit.Root, true);
            }
        }

        /// <summary>The local decoder as DecoderFactory adds it on the primary screen; the enhanced one set up and locked.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<TucsonController> NewTile(bool withEnhanced, string uri = "rtsp://127.0.0.1/camera")
        {
            Properties.Settings.Default["SysPort"] = _local.CommandEndPoint.Port;
            var subscribers = new VideoEventSubscriberFactory(_timestamps, new SchedulerFactory());
            _factory = new DecoderFactory(_config, new MonitorManager(new Screens()), subscribers, new CallersThread());
            await _factory.AddLocalDecoder().TimeoutAfter(TimeSpan.FromSeconds(20));
            if (withEnhanced)
            {
                var tombstone = _api.AddTombstone(_enhanced.CommandEndPoint, new LoggerUtil(new LoggingConfig()));
                var config = new MonitorConfig(Second) { ConnectionOption = ConnectionOption.Decoder, DecoderId = "127.0.0.2" };
                var decoder = new Decoder(config, Second, tombstone, SystemClock.Instance, "127.0.0.2", new DecoderLogger("127.0.0.2"), new Spinner());
                subscribers.Create(decoder);
                decoder.StartTaskLoop();
                await decoder.Connect().TimeoutAfter(TimeSpan.FromSeconds(20));
                await decoder.Lock();
                _config.Add(decoder);
            }

            // As TucsonControllerFactory builds a tile's controller (its element, a WPF control, is never created here).
            var handler = _handler = new VideoHandler(_config, null, SystemClock.Instance, VideoConfiguration.Default, _receiver,
                new VideoEndPoint(uri));
            return new TucsonController(new NoElement(), handler, new OverlayHandler(_config), null,
                new VideoPlaybackController(handler, SystemClock.Instance), 1, new Memory(), Enumerable.Empty<Rect>());
        }

        /// <summary>The tile's placement on a screen, as VideoUpdateManager sends it: the local one by its window handle.</summary>
        private Task Place(Monitor monitor) =>
            _handler.Handle(
new Message
            {
                RecipientId = monitor.Id,
                Video = new Video
                {
                    Id = VideoId,
                    Region = new Region { X = 0, Y = 0, Width = 640, Height = 360, WindowId = 3 },
                    CropRegion = new Region { X = 0, Y = 0, Width = 1, Height = 1 },
                    WindowHWND = 0x5a0e2,
                },
            }, Guid.NewGuid());

        [Fact]
        public async Task A_tile_on_the_local_and_an_enhanced_decoder_gets_video_out_plays_moves_its_time_and_takes_a_snapshot()
        {
            var tile = await NewTile(withEnhanced: true);
            await Place(Primary).TimeoutAfter(TimeSpan.FromSeconds(20));
            await Place(Second).TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.True(tile.IsDisplayedLocally);
            Assert.True(tile.IsDisplayedOnEnhancedDecoder);
            Assert.Equal(1, _local.VideoCount);
            Assert.Equal(1, _enhanced.VideoCount);
            Assert.True(await _receiver.Outs.Task.TimeoutAfter(TimeSpan.FromSeconds(10)));

            // Play back from an hour ago: the stream leaves live and comes out again, and its time moves on from there.
            var times = new BlockingCollection<Instant>();
            _timestamps.Subscribe(VideoId, t => times.Add(t.Time));
            var anchor = SystemClock.Instance.GetCurrentInstant() - Duration.FromHours(1);
            await tile.PlaybackController.Play(new PlayParameter(1.0, anchor), true).TimeoutAfter(TimeSpan.FromSeconds(10));
            Instant first = Take(times, anchor), later = Take(times, first + Duration.FromMilliseconds(1));
            Assert.True(first - anchor < Duration.FromSeconds(5));
            Assert.True(later > first);

            var snapshot = await tile.TakeStreamSnapshot(default).TimeoutAfter(TimeSpan.FromSeconds(10));
            string name = snapshot.Path.Split('/').Last();
            // Where 029's and 022's snapshotters read it: the local one in %TEMP%/Snapshot, an enhanced one over FTP.
            string file = snapshot.IsLocal ? Path.Combine(Path.GetTempPath(), "Snapshot", name) : Path.Combine(_enhanced.Root, name);
            using (var image = System.Drawing.Image.FromFile(file))
            {
                Assert.Equal(new System.Drawing.Size(640, 360), image.Size);
            }

            Assert.True(snapshot.Time >= anchor);
        }

        /// <summary>The next stream time from notBefore on, within the played-back hour: a live time sent before the play is skipped.</summary>
        private static Instant Take(BlockingCollection<Instant> times, Instant notBefore)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < deadline && times.TryTake(out var time, TimeSpan.FromSeconds(5)))
            {
                if (time >= notBefore && time < notBefore + Duration.FromMinutes(30))
                {
                    return time;
                }
            }

            throw new TimeoutException("no stream time since " + notBefore);
        }

        [Fact]
        public async Task A_source_pulled_as_jpeg_plays_from_an_mjpeg_data_session_that_ends_with_the_tile() => await PullJpeg();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task PullJpeg()
        {
            // The run's seeded camera whose only stream is MJPEG, recording for the last two hours, and the signed-in
            // session's token that the cell's video configuration hands on.
            Assert.NotEqual(0, TestSupport.RunSeed.Port);
            var client = await new Dranetia.Serenity.Transport.SerClientFactory(null, null)
                .CreateClientAsync("127.0.0.1", "operator", "operator-pw", TestSupport.RunSeed.Port, false, "tile");
            var system = await client.GetSystemAsync();
            var source = (await system.GetAllDataSourcesAsync()).Single(d => d.Name == "Yard");
            ((Dranetia.Serenity.Server.StoreDataSource)source).Record(DateTime.UtcNow.AddHours(-2)).Frame =
                ((Dranetia.Serenity.Server.StoreDataSource)source).SnapshotImage;
            // As 029's CellDataSourceHelper chooses the cell's interface when the site's protocol finds no RTSP stream.
            var mjpeg = source.DataInterfaces.First(i => i.Protocol == Dranetia.Serenity.Interfaces.StreamProtocol.Mjpeg);
            var configuration = new VideoConfiguration(PipelineType.None, VideoQuality.Full, authentication: system.SerAuthToken);
            Properties.Settings.Default["SysPort"] = _local.CommandEndPoint.Port;
            _factory = new DecoderFactory(_config, new MonitorManager(new Screens()), new VideoEventSubscriberFactory(_timestamps, new SchedulerFactory()),
                new CallersThread());
            await _factory.AddLocalDecoder().TimeoutAfter(TimeSpan.FromSeconds(20));

            // The cell's tile as TucsonControllerFactory.Create builds it for that interface (the window manager, asked only
            // about WPF windows, is never built here); its placement goes to the tile's handler as VideoUpdateManager sends it.
            var monitors = new MonitorManager(new Screens());
            var tile = await new TucsonControllerFactory(_config, monitors, new Lazy<IWindowManager>(() => null),
                new MonitorConfigRepository(monitors, new Dranetia.Phoenix.Common.Disk.FileIO(), new FileSerializer()), new CallersThread(),
                new SchedulerFactory(), new TaskLoop<Core.DecoderTasks.RasterizeTask>(), new Memory(), _timestamps, SystemClock.Instance)
                .Create(new NoElement(), new[] { mjpeg }, null, _receiver, null, configuration);
            _handler = (VideoHandler)typeof(TucsonController).GetField("_videoHandler", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tile);
            await Place(Primary).TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.True(await _receiver.Outs.Task.TimeoutAfter(TimeSpan.FromSeconds(10)));

            // Played back from an hour ago: the session follows.
            await _handler.Play(new PlayParameter(1.0, SystemClock.Instance.GetCurrentInstant() - Duration.FromHours(1))).TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.Equal(1, _local.VideoCount);
            var session = Assert.Single(await source.GetDataSessionsAsync());
            Assert.False(session.IsLive);

            await _handler.Delete().TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.Empty(await source.GetDataSessionsAsync());
        }

        [Fact]
        public async Task A_local_stream_whose_clip_file_is_removed_reports_the_network_down_and_recovers_when_it_is_back()
        {
            string clip = Path.Combine(_local.Root, "clip.mkv");
            File.WriteAllText(clip, "clip");
            await NewTile(withEnhanced: false, new Uri(clip).AbsoluteUri);
            await Place(Primary).TimeoutAfter(TimeSpan.FromSeconds(20));
            Assert.True(await _receiver.Outs.Task.TimeoutAfter(TimeSpan.FromSeconds(10)));

            File.Delete(clip);
            Assert.True(await _receiver.Errors.Task.TimeoutAfter(TimeSpan.FromSeconds(10)));
            _receiver.Outs = new TaskCompletionSource<bool>();
            File.WriteAllText(clip, "clip");
            Assert.True(await _receiver.Outs.Task.TimeoutAfter(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public async Task Immersive_ptz_keeps_the_position_set_and_a_divider_moved_to_the_top_leaves_the_immersive_cell_alone()
        {
            var tile = await NewTile(withEnhanced: false);
            await Place(Primary).TimeoutAfter(TimeSpan.FromSeconds(20));
            var ptz = new ImmersivePtzOperationsCore(new Holder { TucsonController = tile });
            var changes = new List<CellLayout>();
            ptz.CellLayoutChanged += (s, e) => changes.Add(e.Layout);

            Assert.True(await ptz.SetAbsoluteCoords(100, 10, 0.5, SubCell.Bottom).TimeoutAfter(TimeSpan.FromSeconds(10)));
            Option<Coordinates> position = await ptz.GetAbsoluteCoordinates(SubCell.Bottom);
            Assert.Equal(100, position.Value.X);
            Assert.Equal(0.5, position.Value.Z);

            Assert.True(await ptz.SetDividerPosition(0.02));
            Assert.Equal(CellLayout.IMMERSIVE_ONLY, Assert.Single(changes));
            Assert.Equal(CellLayout.IMMERSIVE_ONLY, (await ptz.GetCellLayout()).Value);
        }

        private class Holder : IHaveTucsonController
        {
            public ITucsonController TucsonController { get; set; }
        }

        private class Screens : IMonitorProvider
        {
            public IEnumerable<Monitor> GetMonitors() => new[] { Primary, Second };
        }

        private class NoElement : ICreationMonitor<IElement>
        {
            public object SyncRoot { get; } = new object();
            public event EventHandler<CreatedEventArgs<IElement>> Created { add { } remove { } }
            public bool IsCreated => false;
            public IElement CreatedItem => null;
        }

        private class Memory : IMemoryManager
        {
            public string Register(object obj) => "tile";
            public bool Unregister(string registrationKey) => true;
            public Task CleanupAsync() => Task.CompletedTask;
        }

        private class Spinner : IDecoderSpinner
        {
            public byte[][] FrameData { get; } = { new byte[16] };
            public int ScaledSpinnerWidth => 2;
            public int ScaledSpinnerHeight => 2;
        }

        // No WPF application runs here: work is done at once on the caller's thread.
        private class CallersThread : DispatcherBase
        {
            public CallersThread() : base(null) { }
        }

        private class Receiver : IReceiveStreamMessages
        {
            public TaskCompletionSource<bool> Outs = new TaskCompletionSource<bool>();
            public readonly TaskCompletionSource<bool> Errors = new TaskCompletionSource<bool>();

            public void OnOut() => Outs.TrySetResult(true);
            public void OnWarning(StreamError warning) { }
            public void OnWarningCleared() { }
            public void OnDegraded(VideoDegradedMessage message) { }
            public Task OnError(BasicStreamErrorMessage message)
            {
                Errors.TrySetResult(true);
                return Task.CompletedTask;
            }
            public void OnRebufferingStarted(Instant time) { }
            public void OnBufferingPercentChange(int percentBuffered) { }
            public void OnVideoCellChange(double aspectRatio) { }
            public bool IsValidMessageRecipient(int videoId) => true;
            public void OnLineCountersChanged(IList<string> changedCounterIds) { }
        }
    }
}
