using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;
using Dranetia.Phoenix.UI.Tucson.Core.JpegPull;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Rasterizer;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Tucson.Transport;
using Dranetia.Phoenix.UI.Tucson.UpdateManagers;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Builds tile controllers over the running back end (ITucsonConfig): each gets its own video
    /// handler and overlay handler, video and overlay update managers behind a source router, and a
    /// playback controller (with the audio player when one is given).
    /// </summary>
    public class TucsonControllerFactory : ITucsonControllerFactory
    {
        private static int _lastId;

        private readonly ITucsonConfig _configuration;
        private readonly IMonitorManager _monitorManager;
        // Lazy: the program's window manager is built from services (its application life cycle, the Tucson
        // manager) that take this factory, so it is only asked for once a controller is built.
        private readonly Lazy<IWindowManager> _windowManager;
        private readonly MonitorConfigRepository _monitorConfigRepository;
        private readonly IDispatcher _dispatcher;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly ITaskLoop<RasterizeTask> _rasterizeLoop;
        private readonly IMemoryManager _memoryManager;
        private readonly IClock _clock;
        private readonly ConcurrentDictionary<int, ITucsonController> _controllers = new ConcurrentDictionary<int, ITucsonController>();

        public TucsonControllerFactory(ITucsonConfig configuration, IMonitorManager monitorManager, Lazy<IWindowManager> windowManager,
            MonitorConfigRepository monitorConfigRepository, IDispatcher dispatcher, ISchedulerFactory schedulerFactory,
            ITaskLoop<RasterizeTask> rasterizeLoop, IMemoryManager memoryManager, ITimestampProvider timestampProvider, IClock clock)
        {
            _configuration = configuration;
            _monitorManager = monitorManager;
            _windowManager = windowManager;
            _monitorConfigRepository = monitorConfigRepository;
            _dispatcher = dispatcher;
            _schedulerFactory = schedulerFactory;
            _rasterizeLoop = rasterizeLoop;
            _memoryManager = memoryManager;
            TimestampProvider = timestampProvider;
            _clock = clock;
        }

        public ITimestampProvider TimestampProvider { get; }

        public Task<ITucsonController> Create(ICreationMonitor<IElement> elementCreationMonitor, IReadOnlyList<ISerDataInterface> dataInterfaces,
            PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration)
        {
            var primary = dataInterfaces?.ElementAtOrDefault(0);
            // A source the site pulls as JPEG (its MJPEG interface, chosen where the site's protocol allows no RTSP
            // stream) plays from the video server's MJPEG data session.
            var endPoint = primary?.Protocol == StreamProtocol.Mjpeg
                ? new JpegPullVideoEndPoint(new Uri(primary.EndPoint), new JpegPullController(primary, playParameter))
                : new VideoEndPoint(primary?.EndPoint?.ToString(), dataInterfaces?.ElementAtOrDefault(1)?.EndPoint?.ToString());
            return Task.FromResult(Build(elementCreationMonitor, endPoint, playParameter, container, audioPlayer, configuration));
        }

        public ITucsonController CreateForExportPlayer(ICreationMonitor<IElement> elementCreationMonitor, VideoEndPoint endPoint,
            PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration)
        {
            return Build(elementCreationMonitor, endPoint, playParameter, container, audioPlayer, configuration);
        }

        private ITucsonController Build(ICreationMonitor<IElement> elementCreationMonitor, VideoEndPoint endPoint,
            PlayParameter playParameter, IReceiveStreamMessages container, IAudioPlayer audioPlayer, VideoConfiguration configuration)
        {
            var id = Interlocked.Increment(ref _lastId);
            var videoHandler = endPoint is JpegPullVideoEndPoint jpegPull
                ? new JpegPullVideoHandler(jpegPull.JpegPullController, _clock, configuration ?? VideoConfiguration.Default, new TaskLoop<JpegPlayTask>(),
                    _configuration, new JpegPullMessageReceiver(container, jpegPull.JpegPullController, false), endPoint, playParameter)
                : new VideoHandler(_configuration, playParameter, _clock, configuration ?? VideoConfiguration.Default, container, endPoint);
            var overlayHandler = new OverlayHandler(_configuration);
            var sourceRouter = new SourceRouter(
                new VideoSourceManager(),
                new OverlaySourceManager(_schedulerFactory),
                videoHandler,
                new VideoUpdateManager(_monitorManager, _windowManager.Value, videoHandler, _configuration, endPoint, id),
                new OverlayUpdateManager(_monitorManager, _windowManager.Value, overlayHandler, new RleRawRasterizer()),
                _dispatcher,
                _schedulerFactory,
                _rasterizeLoop);
            IPlaybackController playbackController = new VideoPlaybackController(videoHandler, _clock);
            if (audioPlayer != null)
            {
                playbackController = new AudioVideoPlaybackController(playbackController, audioPlayer, _clock);
            }

            var controller = new TucsonController(elementCreationMonitor, videoHandler, overlayHandler, sourceRouter, playbackController,
                id, _memoryManager, _monitorConfigRepository.GetDecoderScreenBounds());
            _controllers[id] = controller;
            controller.Disposing += (sender, args) => _controllers.TryRemove(id, out _);
            return controller;
        }

        public Task DisposeAsync()
        {
            var controllers = _controllers.Values.ToList();
            _controllers.Clear();
            return Task.WhenAll(controllers.Select(controller => controller.DisposeAsync()));
        }
    }
}
