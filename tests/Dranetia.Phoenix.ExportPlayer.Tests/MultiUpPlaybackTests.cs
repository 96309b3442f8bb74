using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.ExportPlayer.Models;
using Dranetia.Phoenix.ExportPlayer.ViewModels;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Transport;
using Dranetia.Serenity.Interfaces;
using ElnoVexDecoder;
using NodaTime;
using Unity;
using Xunit;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;

namespace Dranetia.Phoenix.ExportPlayer.Tests
{
    /// <summary>
    /// The player's four cells, as its main view model joins them to the playback manager, play the clips of a clip list
    /// in sync on the local decoder (the decoder stand-in on loopback), added as 011's orchestrator adds it. Each cell's
    /// element is a WPF overlay panel whose registration (022's SourceRouter) needs WPF, so the cells' controllers are
    /// built as TucsonControllerFactory builds them without it, and each tile's placement is handed to its video handler
    /// as VideoUpdateManager builds it.
    /// </summary>
    public sealed class MultiUpPlaybackTests : IDisposable
    {
        private static readonly Monitor Primary = new Monitor(1, 0, new Point(0, 0), 1920, 1080);
        private static readonly DateTime Start = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);

        private readonly DecoderUnit _local;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ExportPlayer.Tests." + Guid.NewGuid().ToString("N"));
        private DecoderFactory _decoders;

        static MultiUpPlaybackTests()
        {
            TestSupport.PresentationCoreSignatures.Resolve();
            TestSupport.PresentationFrameworkSignatures.Resolve();
        }

        public MultiUpPlaybackTests()
        {
            _local = new DecoderUnit(new IPEndPoint(IPAddress.Loopback, 0), new IPEndPoint(IPAddress.Loopback, 0), _folder) { Local = true };
            _local.Start();
        }

        public void Dispose()
        {
            _decoders?.Dispose();
            _local.Dispose();
            Directory.Delete(_folder, true);
        }

        // 011's ExportClipFileInfo.cs:13 hands the decoder the clip's bare path (Uri.OriginalString), which 022's
        // DecoderBase.cs:413 refuses as no rtsp/http/file URI; it passes with the clip's file URI (AbsoluteUri) there.
        [Fact]
        public Task Four_clips_of_a_clip_list_play_in_sync_on_the_local_decoder() => PlayFourClips();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task PlayFourClips()
        {
            var player = await LoadClips(4);
            Assert.Equal(4, _local.VideoCount);
            // The manager starts at 1x: play/pause pauses every cell (their times hold), then plays them all from the
            // scrubber's position (their times move on together).
            var cells = player.Cells;
            await player.PlaybackManager.PlayPauseCommand.ExecuteAsync();
            await Task.Delay(TimeSpan.FromSeconds(1));
            var paused = cells.Select(cell => cell.Timestamp).ToList();
            await Task.Delay(TimeSpan.FromSeconds(1));
            Assert.Equal(paused, cells.Select(cell => cell.Timestamp));
            await player.PlaybackManager.PlayPauseCommand.ExecuteAsync();
            await Task.Delay(TimeSpan.FromSeconds(2));
            Assert.All(cells, cell => Assert.True(cell.IsFileLoaded && cell.Timestamp > paused.Max() + TimeSpan.FromSeconds(1), cell.Timestamp.ToString("o")));
            var times = cells.Select(cell => cell.Timestamp).ToList();
            Assert.True(times.Max() - times.Min() < TimeSpan.FromSeconds(1), string.Join(", ", times.Select(t => t.ToString("o"))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<ExportPlayerViewModel> LoadClips(int count)
        {
            // An export archive as the client downloads it: the clip files and their clip list.
            string archive = Path.Combine(_folder, "export.zip");
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                Add(zip, "clips.xml", "<ArrayOfFileMetadata>" + string.Concat(Enumerable.Range(0, 4).Select(i =>
                    $"<FileMetadata><CameraName>Camera {i}</CameraName><StartTime>{Start:s}Z</StartTime>" +
                    $"<EndTime>{Start.AddMinutes(5):s}Z</EndTime><FilePath>clip{i}.mkv</FilePath></FileMetadata>")) + "</ArrayOfFileMetadata>");
                for (int i = 0; i < 4; i++)
                {
                    Add(zip, $"clip{i}.mkv", "clip");
                }
            }

            Dranetia.Phoenix.UI.Tucson.Properties.Settings.Default["SysPort"] = _local.CommandEndPoint.Port;
            var config = new TucsonConfig(null);
            var schedulers = new Schedulers();
            var factory = new Controllers(config);
            _decoders = new DecoderFactory(config, new MonitorManager(new Screens()), new VideoEventSubscriberFactory(factory.TimestampProvider, schedulers),
                new CallersThread());
            await _decoders.AddLocalDecoder().TimeoutAfter(TimeSpan.FromSeconds(20));

            var player = new ExportPlayerViewModel(() => new ExportCellViewModel(factory, new AudioPlayer(config), SystemClock.Instance, null, schedulers, new CallersThread()),
                new CallersThread(), schedulers, SystemClock.Instance, null);
            // As the player's Open command reads an export (its tamper check's window is WPF).
            var export = new ExportZipFileModel();
            await export.Open(new FileInfo(archive));
            foreach (var metadata in export.Clips)
            {
                player.Clips.Add(new ExportClipModel(metadata));
            }

            for (int i = 0; i < count; i++)
            {
                player.CellSelectedCommand.Execute(player.Cells[i]);
                await player.LoadIntoSelectedCell(player.Clips[i]);
                await factory.Place(i).TimeoutAfter(TimeSpan.FromSeconds(20));
            }

            return player;
        }

        [Fact]
        public Task The_players_start_adds_its_local_decoder_with_the_export_controller_and_no_enhanced_decoder() => StartPlayer();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task StartPlayer()
        {
            // The container as App.OnStartup fills it, then the start that GlobalWindowManager runs.
            Dranetia.Phoenix.UI.Tucson.Properties.Settings.Default["SysPort"] = _local.CommandEndPoint.Port;
            var container = new UnityContainer();
            new CommonServicesModule().RegisterTypes(container);
            new Bootstrapper(container).RegisterVideoLayer();
            _decoders = Assert.IsType<NoEnhancedDecoderFactory>(container.Resolve<IDecoderFactory>());

            await container.Resolve<IOrchestrator>().StartAsync(null).TimeoutAfter(TimeSpan.FromSeconds(20));
            var config = container.Resolve<ITucsonConfig>();
            Assert.NotNull(config.LocalDecoder);
            Assert.IsType<ExportDecoder>(config.ExportDecoder);
            Assert.Empty(config.Decoders);
        }

        [Fact]
        public Task A_cells_ptz_toggle_is_asked_again_when_a_clip_is_loaded() => TogglePtz();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task TogglePtz()
        {
            var player = await LoadClips(1);
            var cell = player.Cells[0];
            // The toggle button's enabled state follows CanExecuteChanged: loading a clip into the cell raises it.
            int raised = 0;
            cell.ToggleDigitalPtzModeCommand.CanExecuteChanged += (sender, args) => raised++;
            await player.LoadIntoSelectedCell(player.Clips[0]);

            Assert.True(raised > 0);
            Assert.True(cell.ToggleDigitalPtzModeCommand.CanExecute(null));
        }

        private static void Add(ZipArchive zip, string name, string text)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
            {
                writer.Write(text);
            }
        }

        /// <summary>
        /// As TucsonControllerFactory builds an export cell's controller (video handler, overlay handler, playback
        /// controller, with the cell's audio player when the clip has audio), without the SourceRouter that registers the cell's WPF element: <see cref="Place"/> sends the
        /// placement that its VideoUpdateManager would, the cells side by side on the primary screen.
        /// </summary>
        private class Controllers : ITucsonControllerFactory
        {
            private readonly ITucsonConfig _config;
            private readonly List<(VideoHandler Handler, int Id)> _tiles = new List<(VideoHandler, int)>();

            public Controllers(ITucsonConfig config) => _config = config;

            public ITimestampProvider TimestampProvider { get; } = new TimestampProvider();

            public ITucsonController CreateForExportPlayer(ICreationMonitor<IElement> elementCreationMonitor, VideoEndPoint endPoint,
                PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration)
            {
                var handler = new VideoHandler(_config, playParameter, SystemClock.Instance, configuration ?? VideoConfiguration.Default, container, endPoint);
                _tiles.Add((handler, 100 + _tiles.Count));
                IPlaybackController playback = new VideoPlaybackController(handler, SystemClock.Instance);
                if (audioPlayer != null)
                {
                    playback = new AudioVideoPlaybackController(playback, audioPlayer, SystemClock.Instance);
                }

                return new TucsonController(elementCreationMonitor, handler, new OverlayHandler(_config), null, playback,
                    100 + _tiles.Count - 1, new Memory(), Enumerable.Empty<Rect>());
            }

            public Task Place(int cell) => _tiles[cell].Handler.Handle(new Message
            {
                RecipientId = Primary.Id,
                Video = new Video
                {
                    Id = _tiles[cell].Id,
                    Region = new Region { X = 480 * cell, Y = 0, Width = 480, Height = 270, WindowId = 3 },
                    CropRegion = new Region { X = 0, Y = 0, Width = 1, Height = 1 },
                    WindowHWND = 0x5a0e2 + cell,
                },
            }, Guid.NewGuid());

            public Task<ITucsonController> Create(ICreationMonitor<IElement> elementCreationMonitor, IReadOnlyList<ISerDataInterface> dataInterfaces,
                PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration) =>
                throw new NotSupportedException();

            public Task DisposeAsync() => Task.CompletedTask;
        }

        private class Screens : IMonitorProvider
        {
            public IEnumerable<Monitor> GetMonitors() => new[] { Primary };
        }

        private class Memory : IMemoryManager
        {
            public string Register(object obj) => "cell";
            public bool Unregister(string registrationKey) => true;
            public Task CleanupAsync() => Task.CompletedTask;
        }

        // No WPF application runs here: work is done at once on the caller's thread.
        private class CallersThread : DispatcherBase
        {
            public CallersThread() : base(null) { }
        }

        // The UI thread's scheduler (the manager's scrubber updates) is a thread of its own.
        private class Schedulers : SchedulerFactory, ISchedulerFactory
        {
            private readonly IScheduler _ui = new EventLoopScheduler();
            public new IScheduler GetUIScheduler() => _ui;
        }
    }
}
