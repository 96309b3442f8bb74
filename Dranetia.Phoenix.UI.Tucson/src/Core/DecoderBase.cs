/*
 * Drives one remote video decoder by turning each public request (add, play, modify, delete,
 * overlays, lock and so on) into a DecoderTask through AddTask. Every task is queued in
 * _pendingTasks and run one at a time by TaskLoop on the background thread that StartTaskLoop
 * starts, so no two decoder calls run at once, and no queued task completes until that loop is
 * running. Per-stream state lives in _videoMap, keyed by video ID, and each VideoInfo holds what
 * is needed to re-create its stream: URIs, play parameters, region, crop and overlay flags.
 * OnConnected and OnDisconnected swap TombstoneInterface between the connected and the
 * disconnected implementation. On reconnection a locked decoder rebuilds its layers and streams
 * through RestoreVideoAndGraphics. Subclasses supply the decoder kind, layer handles, message
 * registration and the pre-add hook.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Functional.Option;
using GalaSoft.MvvmLight.Messaging;
using elnoVex;
using elnoVex.Common;
using elnoVex.Responses;
using elnoVex.StreamSettings;
using elnoVex.utils;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Dranetia.Phoenix.UI.Tucson.Transport;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Video;
using Instant = NodaTime.Instant;
using Size = System.Windows.Size;
using Duration = NodaTime.Duration;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using DecoderOperation = Dranetia.Phoenix.Interfaces.Streaming.DecoderOperation;
using StringExtensions = Dranetia.Phoenix.Common.Extensions.StringExtensions;
using Timer = System.Timers.Timer;
using Monitor = Dranetia.Phoenix.UI.Tucson.Core.Configuration.Monitor;
using VideoEncoding = Dranetia.Phoenix.DataTypes.Video.VideoEncoding;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Shared base for decoders; it owns the task queue, the video map and the connection state,
    /// while subclasses supply DecoderKind, OnBeforeVideoAdd, GetLayerHandle, RegisterForMessages
    /// and optionally the restore hooks.
    /// </summary>
    public abstract class DecoderBase : IDisposable
    {
        #region Constants

        /// <summary>
        /// ShouldTaskBeLogged logs a successful task when its run time or its age in the queue
        /// exceeds this value.
        /// </summary>
        private static readonly TimeSpan MIN_DELAY_THRESHOLD = TimeSpan.FromMilliseconds(300);
        /// <summary>
        /// VideoTransition waits at most this long for the outgoing task before it deletes the old
        /// stream handle.
        /// </summary>
        private static readonly TimeSpan SWAP_TIMEOUT = TimeSpan.FromSeconds(10);
        protected const int DEFAULT_ROTATION = 0;
        /// <summary>
        /// Passed unchanged to videoOverlay, together with the two colour constants below.
        /// </summary>
        private const int OVERLAY_RIGHT_MARGIN_PX = 34;
        private const int OVERLAY_TEXT_COLOR = 0x97CB59;
        private const int OVERLAY_BACKGROUND_COLOR = 0;
        /// <summary>
        /// Sent as the overlay opacity only when a filled background is requested; otherwise 0 is
        /// sent.
        /// </summary>
        private const float OVERLAY_OPACITY = 0.5f;
        /// <summary>
        /// ShouldEnableAllFrameRewind grants all-frame rewind to a non-live stream only while fewer
        /// than this many streams in other regions already have it.
        /// </summary>
        private const int MAX_ALL_FRAME_REWIND_STREAMS = 4;

        /// <summary>
        /// Built once, at type initialization, from the current culture's short date and long time
        /// patterns, for example "M/d/yyyy h:mm:ss tt" under en-US. Later culture changes do not
        /// affect it. VideoOverlay passes it as the timestamp format.
        /// </summary>
        private static readonly string DATE_TIME_FORMAT = string.Format("{0} {1}",
            System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern,
            System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern);

        #endregion

        #region Private Instance Variables

        /// <summary>
        /// Created once in the constructor and swapped in by OnDisconnected, so tasks that are
        /// still queued run against it while the decoder is away.
        /// </summary>
        private readonly TombstoneInterface _disconnectedTombstoneInterface;
        /// <summary>
        /// Pairs video element control requests with their replies: VideoElementControl registers a
        /// waiter by request ID, and VideoElementDataReceived feeds the raw replies in.
        /// </summary>
        private readonly VideoElementDataManager _videoElementDataManager;
        /// <summary>
        /// The queue underneath _pendingTasks. It is kept as a separate field so that log messages
        /// can report its SwapCounter.
        /// </summary>
        private readonly Phoenix.Common.Collections.SwappableQueue<DecoderTask> _swappableQueue;
        /// <summary>
        /// The exclusive half of a scheduler pair. AddTask runs its enqueue step on it, so only one
        /// add into _pendingTasks runs at a time.
        /// </summary>
        private readonly TaskScheduler _addTaskScheduler;

        #endregion

        #region Private Fields

        /// <summary>
        /// The connected interface. OnConnected restores it, and Lock reads UsesFtps from it
        /// directly rather than from the current TombstoneInterface.
        /// </summary>
        private readonly TombstoneInterface _tombstoneInterface;
        // Our video map is keyed on video ID. And is accessed by the main application thread, the comms thread and
        // our decoder task thread. Thus, we need to use a thread-safe collection.
        protected readonly ConcurrentDictionary<int, VideoInfo> _videoMap;

        // All actions targeted at the VideoDecoders must be processed as tasks using the _taskLoop
        protected readonly Phoenix.Common.Collections.BlockingSwappableCollection<DecoderTask> _pendingTasks;
        /// <summary>
        /// Dispose cancels this source. That ends the consuming enumeration in TaskLoop, and the
        /// resulting OperationCanceledException is swallowed by StartTaskLoop.
        /// </summary>
        protected readonly CancellationTokenSource _taskLoopCancellationSource;
        /// <summary>
        /// Each Connect call replaces it. It completes with true from OnConnected, or with false
        /// when connectReq fails or the 20-second timer elapses, and the first result set wins.
        /// </summary>
        protected TaskCompletionSource<bool> _onInitialConnection;

        /// <summary>
        /// Supplies the time stamped on each videoAdd, the request time used for restores, and the
        /// sampling times in GetSystemTimeOffset.
        /// </summary>
        protected readonly IClock _clock;

        #endregion

        #region Constructor

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected DecoderBase(Monitor monitor, TombstoneInterface tombstoneInterface, IClock clock, string ip, Phoenix.Interfaces.Log.ILogger decoderLogger)
        {
            // The IP is used for creating equality hash codes and is part of the disconnected decoder lookup process.
            // It must be valid and can't be null.
            if (!IPAddress.TryParse(ip, out IPAddress newIPAddress))
            {
                // A null, empty or unparseable string makes TryParse return false, so the decoder
                // is never built without a usable address.
                throw new ArgumentException("A valid IP address is required when creating a new decoder.");
            }
            // Stored in IPAddress's canonical text form, so different spellings of one address end
            // up equal, e.g. "::0001" is stored as "::1"; TakeSnapshot later re-parses this
            // string.
            IP = newIPAddress.ToString();
            // The list starts with the single monitor given here; IsConnectedToMonitor searches it
            // by monitor ID.
            Monitors = new List<Monitor> { monitor };

            // Grab the tombstone interface supplied by the interface manager.
            _tombstoneInterface = tombstoneInterface;

            // Create a disconnected tombstone interface.
            _disconnectedTombstoneInterface = new DisconnectedTombstoneInterface(decoderLogger);

            // Set the initial tombstone interface to the standard interface.
            TombstoneInterface = _tombstoneInterface;

            _videoMap = new ConcurrentDictionary<int, VideoInfo>();
            _swappableQueue = new Phoenix.Common.Collections.SwappableQueue<DecoderTask>();
            // AddTask produces into this blocking collection and TaskLoop consumes from it; both
            // reach the same _swappableQueue instance.
            _pendingTasks = new Phoenix.Common.Collections.BlockingSwappableCollection<DecoderTask>(_swappableQueue);
            // Only the exclusive scheduler of a new pair is kept, which serializes every enqueue
            // for this decoder.
            _addTaskScheduler = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;
            _videoElementDataManager = new VideoElementDataManager();
            _taskLoopCancellationSource = new CancellationTokenSource();
            _clock = clock;
            Logger = decoderLogger;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The <see cref="DecoderKind"/> of this decoder.
        /// </summary>
        public abstract DecoderKind DecoderKind { get; }

        /// <summary>
        /// The monitors connected to this decoder.
        /// </summary>
        public List<Monitor> Monitors { get; private set; }

        /// <summary>
        /// The IP address of this decoder.
        /// </summary>
        public string IP { get; private set; }


        /// <summary>
        /// Indicates if this decoder is connected to a tracker.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Determines if this decoder connection uses ftps secured communication channels.
        /// </summary>
        public bool UsesFtps { get; private set; }

        /// <summary>
        /// Retrieves the read-only enumerated values of the current <see cref="_videoMap"/>.
        /// </summary>
        protected IReadOnlyList<VideoInfo> CurrentVideoInfos => _videoMap.Values.ToList();

        /// <summary>
        /// Allows manager to listen for errors
        /// </summary>
        public event EventHandler<DecoderErrorEventArgs> Error;

        /// <summary>
        /// VideoAddCore raises it whenever videoAdd returns anything other than success, passing
        /// the VideoInfo, the status and a readable message.
        /// </summary>
        public virtual event EventHandler<VideoEventArgs<Status>> VideoAddError;

        #endregion

        #region Protected Properties
        /// <summary>
        /// OnConnected cancels the current source before it starts a new restore, so an older
        /// restore still waiting in the queue sees the cancellation and exits without doing any
        /// work.
        /// </summary>
        private CancellationTokenSource _restoreCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Starts signalled. OnDisconnected resets it and OnConnected sets it again, so a waiter
        /// blocks only while the decoder is disconnected.
        /// </summary>
        protected ManualResetEvent ConnectedEvent { get; } = new ManualResetEvent(true);

        #endregion

        #region Logger
        protected Phoenix.Interfaces.Log.ILogger Logger { get; }
        #endregion

        #region TombStone

        /// <summary>
        /// The TombstoneInterface associated with this DecoderBase. Allows connecting and disconnecting
        /// TombstoneInterfaces on the fly.
        /// </summary>
        protected TombstoneInterface TombstoneInterface { get; private set; }


        /// <summary>
        /// Whether this station has the lock on the decoder or not.
        /// </summary>
        protected virtual bool IsLocked { get; private set; }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called first in every VideoAddCore, before authorization and before the stream settings
        /// are built, so a subclass can adjust the VideoInfo those steps read.
        /// </summary>
        protected abstract void OnBeforeVideoAdd(VideoInfo info);
        /// <summary>
        /// GetStreamSettings calls it with remove left at false to turn the stream's layer ID into
        /// the handle sent in the settings.
        /// </summary>
        protected abstract uint GetLayerHandle(int layerId, bool remove = false);

        #endregion

        /// <summary>
        /// Determines if the <see cref="VideoInfo"/> indicates a maximum of
        /// <see cref="MAX_ALL_FRAME_REWIND_STREAMS"/> are allowed to run concurrently.
        /// </summary>
        /// <param name="info">the <see cref="VideoInfo"/> to be tested</param>
        /// <returns>true if less than <see cref="MAX_ALL_FRAME_REWIND_STREAMS"/> other streams
        /// are already enabled in the system, false otherwise</returns>
        private bool ShouldEnableAllFrameRewind(VideoInfo info)
        {
            var result = false;
            // Live playback never gets all-frame rewind; only playback that is not live is counted
            // against the cap.
            if (!info.RecoveryPlayParameter.IsLive())
            {
                // Counts the map entries that sit in a different region and already have the flag.
                // With 3 such entries, 3 < 4 gives true; with 4 it gives false. Entries in info's
                // own region, info itself included, are not counted.
                result = _videoMap.Sum(item => item.Value.Region != info.Region
                                && item.Value.EnableAllFrameRewind ? 1 : 0) < MAX_ALL_FRAME_REWIND_STREAMS;
            }

            return result;
        }

        #region Video Add

        /// <summary>
        /// Public entry for adding a stream. The VideoInfo is built and stored at once, while the
        /// decoder call itself waits in the queue.
        /// </summary>
        public Task VideoAdd(int videoId, string uri, string stepDownUri, string metadataUri, Region region, int layerId,
                PlayParameter playParam, bool downgraded, VideoConfiguration configuration, IReceiveStreamMessages messageReceiver, IVideoCellChangeReceiver cellChangeReceiver, int rotation = DEFAULT_ROTATION)
        {
            var info = new VideoInfo(videoId, 0, playParam, uri, stepDownUri, metadataUri, region, layerId, downgraded,
                configuration, messageReceiver, cellChangeReceiver, null, rotation, true, false, 100, false, false, false, false, configuration.UseFixedLatency, configuration.RtpLiveLatencyMs);
            // Replaces any entry with the same ID, so calls made before the queued add runs
            // already find this VideoInfo, and VideoDelete can mark it Deleting.
            _videoMap.AddOrUpdate(info.VideoId, info, (k, v) => info);
            // The returned task completes when TaskLoop has run VideoAddCore for this info.
            return AddTask(() => VideoAddCore(info), GetIDString(videoId, null, layerId));
        }

        /// <summary>
        /// The central point for adding video in all cases.
        /// Override to something else when OnBeforeVideoAdd and OnAfterVideoAdd are not enough.
        /// </summary>
        protected internal Status VideoAddCore(VideoInfo info)
        {
            // VideoDelete set this flag after the add was queued. Returning success skips the add
            // without ShouldTaskBeLogged treating it as a failure.
            if (info.Deleting)
            {
                return Status.eStatus_Success;
            }

            OnBeforeVideoAdd(info);

            // determine if there are already too many concurrent all frame rewind streams
            var canAllFrameRewind = CanAddNewStream(info);
            // A refused stream is never sent to the decoder; its receiver is told the video was
            // terminated, and success is returned so the refusal is not also logged as a task
            // failure.
            if (!canAllFrameRewind.IsAuthorized)
            {
                Logger.Warn($"{canAllFrameRewind.ReasonMessage}. Stream {GetIDString(info)} not added.");
                info.MessageReceiver.OnDegraded(new VideoDegradedMessage(info, VideoDegradedMessage.VideoQuality.Terminated));
                return Status.eStatus_Success;
            }

            // Decided afresh on every add, so a stream re-added during restore or delete-add is
            // checked against the current count again.
            info.EnableAllFrameRewind = ShouldEnableAllFrameRewind(info);

            var settings = GetStreamSettings(info);
            Logger.Debug($"{info.VideoId} {info.RecoveryPlayParameter} {settings}.");

            // Recorded just before the videoAdd call; GetVideoStats reports it as the video add
            // time in the callup timing.
            info.VideoAddTime = _clock.GetCurrentInstant();
            var responseVideoAdd = TombstoneInterface.videoAdd(settings);
            // A missing handle becomes 0. Handle and AddedToDecoder are written whatever the
            // result, so RestoreVideo later treats this stream as one that was sent to the
            // decoder.
            var handle = responseVideoAdd.NewProcessHandle.ValueOrDefault;
            info.Handle = handle;
            info.AddedToDecoder = true;

            // TryAdd inserts only when the ID is absent. VideoAdd normally stored this same object
            // already, so this re-inserts the entry only if it was removed in the meantime.
            _videoMap.TryAdd(info.VideoId, info);

            if (responseVideoAdd.Result == Status.eStatus_Success)
            {
                // View settings and the overlay are re-applied only after a successful add. Both
                // enqueue further tasks rather than calling the decoder inline from inside this
                // running task.
                RestoreViewSettings(info.VideoId, info);
                VideoOverlay(info.VideoId, info.IsOverlayVisible, info.UseFilledBackground).RunAsync();
                return responseVideoAdd.Result;
            }

            var errorMessage = $"Could not add video {GetIDString(info)} because {responseVideoAdd.Result}.";
            // The status is both raised to listeners and returned, so the task loop also logs it
            // as a non-success result.
            VideoAddError?.Invoke(this, new VideoEventArgs<Status>(info, responseVideoAdd.Result, errorMessage));
            return responseVideoAdd.Result;
        }

        /// <summary>
        /// Determines whether a new stream may be added.
        /// </summary>
        /// <param name="newStreamInfo">The stream to be added.</param>
        /// <returns>The authorization for adding the stream.</returns>
        private OperationAuthorization CanAddNewStream(VideoInfo newStreamInfo)
        {
            // Returns the default authorization for every stream, whatever newStreamInfo holds.
            return OperationAuthorization.DefaultAuthorized;
        }

        private StreamSettings GetStreamSettings(VideoInfo info)
        {
            StreamSettings settings;
            // A non-empty ForceURI setting replaces every stream's URI; below it also replaces the
            // step-down URI and blanks the metadata URI.
            var uri = StringExtensions.HasValue(Settings.Default.ForceURI)
                ? Settings.Default.ForceURI
                : info.Uri;
            var pipelineTemplate = GetPipelineTemplate(info);
            var layerHandle = GetLayerHandle(info.LayerId);
            var recoveryParam = info.RecoveryPlayParameter;
            var playState = recoveryParam.ConvertToPlayState();
            var regionRect = info.Region.ConvertToInt32Rect();
            var enableGpuDecoding = info.Configuration.EnableGpuDecoding;
            var useFixedAspectRatio = info.Configuration.AspectRatioMode == VideoAspectRatioMode.AutoZoom;

            // The URI prefix chooses the settings type: "rtsp" gives RTSP settings, "http" (which
            // also matches "https") gives JPEG pull, and "file" gives file playback. Any other
            // URI, or a null one, throws NotSupportedException, which TaskLoop reports through
            // OnError.
            if (uri?.StartsWith("rtsp") == true)
            {
                // Our support for step down URI works only for live playback, so don't overwrite the settings.Uri value unless we need it.
                var stepDownUri = string.Empty;
                // Outside live playback, or with no step-down URI stored, an empty string is sent.
                if (recoveryParam.IsLive() && !string.IsNullOrEmpty(info.StepDownUri))
                {
                    stepDownUri = StringExtensions.HasValue(Settings.Default.ForceURI)
                        ? Settings.Default.ForceURI
                        : info.StepDownUri;
                }

                // A null metadata URI is sent as empty, and so is every metadata URI while
                // ForceURI is set.
                var metadataUri = StringExtensions.HasValue(Settings.Default.ForceURI)
                    ? string.Empty
                    : info.MetadataUri ?? string.Empty;

                var startMode = GetStartUpMode(info, recoveryParam);

                // GOP prioritization is on for TCP transport or for any playback that is not live;
                // live playback over any other protocol leaves it off.
                var enableGopPrioritization = info.Configuration.ProtocolType == Phoenix.Interfaces.Streaming.ProtocolType.TCP || !info.RecoveryPlayParameter.IsLive();

                settings = new RtspStreamSettings(
                    uri, stepDownUri, metadataUri, startMode, layerHandle, regionRect, playState, info.Rotation,
                    pipelineTemplate, enableGopPrioritization, enableGpuDecoding, useFixedAspectRatio, info.Configuration.AllowBuffering,
                    !info.UseLiveLabelForTimestamp, info.EnableAllFrameRewind, info.Configuration.IsTranscoded, info.UseFixedLatency, info.RtpLiveLatencyMs, info.Configuration.ThermalEtdConfig);
            }
            else if (uri?.StartsWith("http") == true)
            {
                // The frame-skip time follows the configured quality: VeryBad gives 500 ms, Bad
                // gives 30 s, and any other quality keeps 0.
                var cyclicBufferFrameSkipTime = TimeSpan.FromMilliseconds(0);

                if (info.Configuration.Quality == VideoQuality.VeryBad)
                {
                    cyclicBufferFrameSkipTime = TimeSpan.FromMilliseconds(500);
                }
                else if (info.Configuration.Quality == VideoQuality.Bad)
                {
                    cyclicBufferFrameSkipTime = TimeSpan.FromSeconds(30);
                }

                settings = new JpegPullStreamSettings(uri, layerHandle, regionRect, playState, info.Rotation,
                       pipelineTemplate, info.Configuration.Authentication, cyclicBufferFrameSkipTime,
                    enableGpuDecoding, useFixedAspectRatio, !info.UseLiveLabelForTimestamp);
            }
            else if (uri?.StartsWith("file") == true)
            {
                settings = new FileStreamSettings(uri, layerHandle, regionRect, playState, pipelineTemplate, false, useFixedAspectRatio,
                    !info.UseLiveLabelForTimestamp, info.EnableAllFrameRewind);
            }
            else
            {
                throw new NotSupportedException($"Unsupported URI format for {GetIDString(info)}. uri={uri}.");
            }

            return settings;
        }

        private StartUpMode GetStartUpMode(VideoInfo info, PlayParameter parameter)
        {
            // Primary is used unless every condition below holds.
            var startMode = StartUpMode.Primary;

            // If a stream is downgraded and it isn't a playback, then we want to stream the secondary stream.
            // We can still fallback to the primary if there is no step down URI to use as the secondary stream.
            if (info.Downgraded && parameter.IsLive() && StringExtensions.HasValue(info.StepDownUri))
            {
                startMode = StartUpMode.Secondary;
            }

            return startMode;
        }

        private PipelineTemplate GetPipelineTemplate(VideoInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // Evo and Optera each get their own template; every other pipeline type falls back to
            // the default template.
            if (info.Configuration.PipelineType == Phoenix.Interfaces.Devices.PipelineType.Evo)
            {
                return new PipelineTemplateEvo("evo");
            }
            if (info.Configuration.PipelineType == Phoenix.Interfaces.Devices.PipelineType.Optera)
            {
                return new PipelineTemplateOptera("optera");
            }
            else
            {
                return new PipelineTemplateDefault("default VXD");
            }
        }

        #endregion

        #region Video Set Quality

        /// <summary>
        /// Sends a command only when the requested state differs from info.Downgraded. Asking to
        /// downgrade a stream that is already downgraded returns Success with no decoder call.
        /// </summary>
        public Task VideoSetQuality(int videoId, bool downgrade)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);
                // A stream being deleted is treated like a missing one, and BadParams comes back
                // without any decoder call.
                if (info == null || info.Deleting)
                {
                    Logger.Warn($"Could not upgrade/downgrade stream {videoId} because the video info was null.");
                    return Status.eStatus_BadParams;
                }

                var status = Status.eStatus_Success;

                if (downgrade != info.Downgraded)
                {
                    info.Downgraded = downgrade;
                    status = VideoSetMaxQuality(info);
                }

                return status;
            }, GetIDString(videoId));
        }

        /// <summary>
        /// Re-sends the max-quality command for the current Downgraded state without changing that
        /// state.
        /// </summary>
        public Task VideoRestoreQuality(int videoId)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);
                if (info == null || info.Deleting)
                {
                    Logger.Warn($"Could not restore stream {videoId} because the video info was null.");
                    return Status.eStatus_BadParams;
                }
                return VideoSetMaxQuality(info);
            }, GetIDString(videoId));
        }

        private Status VideoSetMaxQuality(VideoInfo info)
        {
            var status = Status.eStatus_Success;
            // The start mode is recomputed from the downgrade flag, the live state and the
            // step-down URI, so the max-quality command always matches what a fresh add would
            // choose.
            var startMode = GetStartUpMode(info, info.RecoveryPlayParameter);

            switch (startMode)
            {
                case StartUpMode.Primary:
                    status = TombstoneInterface.videoSetMaxToPrimary(info.Handle);
                    break;
                case StartUpMode.IFrame:
                    status = TombstoneInterface.videoSetMaxToIFrame(info.Handle);
                    break;
                case StartUpMode.Secondary:
                    status = TombstoneInterface.videoSetMaxToSecondary(info.Handle);
                    break;
                default:
                    // An unlisted start mode throws, and TaskLoop reports it through OnError.
                    throw new NotSupportedException($"Unsupported start up mode {startMode}.");
            }

            Logger.Debug($"Setting max quality to {startMode} for {GetIDString(info)} resulted in {status}.");
            return status;
        }

        #endregion

        #region Connection Helpers

        /// <summary>
        /// Completes only when the queued connectReq succeeds and then OnConnected arrives before
        /// the 20-second timer; every other outcome throws DecoderConnectionException.
        /// </summary>
        public async Task Connect()
        {
            Logger.Debug("Connecting.");

            // A fresh completion source on each attempt, so a result left over from an earlier
            // connection cannot satisfy this one.
            _onInitialConnection = new TaskCompletionSource<bool>();

            await AddTask(() =>
            {
                try
                {
                    var response = TombstoneInterface.connectReq();
                    Logger.Debug($"connectReq returned {response}");
                    if (response != Status.eStatus_Success)
                    {
                        // The source is set to false before throwing. The throw faults the queued
                        // task, so the await above rethrows it, and the check below is never
                        // reached on this path.
                        _onInitialConnection.TrySetResult(false);
                        throw new DecoderConnectionException($"Could not connect to decoder {IP}.", IP);
                    }

                    // Start a 20s timer; if no reply arrives in time, the initial connection fails.
                    var timer = new Timer(20000);
                    // The timer stops and closes itself once it fires. If OnConnected has already
                    // completed the source, TrySetResult(false) changes nothing.
                    timer.Elapsed += (s, e) =>
                    {
                        _onInitialConnection.TrySetResult(false);
                        timer.Stop();
                        timer.Close();
                    };

                    timer.Start();
                    // Registration happens only after connectReq succeeded and the timer is
                    // running.
                    RegisterForMessages();

                    return Status.eStatus_Success;
                }
                catch (NullReferenceException)
                {
                    // A NullReferenceException from the connect call is reported as the same
                    // connection failure as a bad status.
                    throw new DecoderConnectionException($"Could not connect to decoder {IP}.", IP);
                }
            });

            // if connection check failed create a new connection exception.
            if (!await _onInitialConnection.Task)
            {
                // Reached when the source completed with false, i.e. the timer fired before
                // OnConnected.
                throw new DecoderConnectionException($"Could not connect to decoder {IP}.", IP);
            }
        }

        protected abstract void RegisterForMessages();

        /// <summary>
        /// Starts the consumer for _pendingTasks. Until it runs, every task returned by AddTask
        /// stays pending, Connect included.
        /// </summary>
        public void StartTaskLoop()
        {
            Logger.Debug("Starting task loop on new thread.");
            // TaskLoop blocks this pool thread for the decoder's lifetime. The cancellation from
            // Dispose surfaces as OperationCanceledException and is swallowed, so the thread ends
            // without an error.
            Task.Run(() =>
            {
                try
                {
                    TaskLoop();
                }
                catch (OperationCanceledException)
                {
                }
            }, _taskLoopCancellationSource.Token);
        }

        /// <summary>
        /// Refreshes the stored resolution, frame rate, transport and encoding of a stream from the
        /// decoder. Awaiting the queued query keeps the caller off the task loop thread.
        /// </summary>
        public virtual async Task UpdateVideoDetail(int videoId, CancellationToken cancellationToken)
        {
            var info = GetVideoInfo(videoId);
            if (info == null || info.Deleting)
            {
                Logger.Debug($"Could not find VideoInfo for {videoId} to update information.");
                return;
            }

            // A stream in recovery is queried only while it is playing and its state is
            // PotentialFailureDetected; Recovering, Unrecoverable and any other state return
            // early.
            if (info.RecoveryData.StreamRecoveryState != StreamRecoveryState.None)
            {
                // Only call update during a potential failure while playing.
                if (info.RecoveryData.StreamRecoveryState != StreamRecoveryState.PotentialFailureDetected || !info.IsPlaying)
                {
                    Logger.Debug($"Video {GetIDString(info)} is in recovery, not requesting info.");
                    return;
                }
            }

            // Uses the queued path because this method runs outside the task loop; the detail is
            // built after the queued query finishes.
            var detail = await GetVideoDetail(videoId, true, cancellationToken);
            // Every field is overwritten, so a failed query leaves the defaults that
            // GetVideoDetail starts from (zeros, nulls, Multicast, None).
            info.Resolution = detail.Resolution;
            info.LastFrameTime = detail.LastFrameTime;
            info.FrameRate = detail.FrameRate;
            info.Url = detail.Url;
            info.Transport = detail.Transport;
            info.MulticastGroup = detail.MulticastGroup;
            info.ClientPortMin = detail.ClientPortMin;
            info.ClientPortMax = detail.ClientPortMax;
            info.Encoding = detail.Encoding;
            info.EncodingProfile = detail.EncodingProfile;
        }

        /// <summary>
        /// Maps the decoder library's encoding to the application enum. An absent value or an
        /// unlisted one gives None, while the library's Unknown maps to Unknown.
        /// </summary>
        private VideoEncoding VideoEncodingTranslate(Option<elnoVex.utils.VideoEncoding> enc)
        {
            var result = VideoEncoding.None;

            if (enc.HasValue)
            {
                switch (enc.Value)
                {
                    case elnoVex.utils.VideoEncoding.H264:
                        result = VideoEncoding.H264;
                        break;
                    case elnoVex.utils.VideoEncoding.H265:
                        result = VideoEncoding.H265;
                        break;
                    case elnoVex.utils.VideoEncoding.MJpeg:
                        result = VideoEncoding.MJpeg;
                        break;
                    case elnoVex.utils.VideoEncoding.Unknown:
                        result = VideoEncoding.Unknown;
                        break;
                    default:
                        result = VideoEncoding.None;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the decoder library's transport to the application enum; an absent value or an
        /// unlisted one gives None.
        /// </summary>
        private Phoenix.DataTypes.Streaming.Transport StreamingTransportTranslate(Option<elnoVex.utils.Transport> trans)
        {
            var result = DataTypes.Streaming.Transport.None;

            if (trans.HasValue)
            {
                switch (trans.Value)
                {
                    case elnoVex.utils.Transport.Unicast:
                        result = DataTypes.Streaming.Transport.Unicast;
                        break;
                    case elnoVex.utils.Transport.Multicast:
                        result = DataTypes.Streaming.Transport.Multicast;
                        break;
                    case elnoVex.utils.Transport.Auto:
                        result = DataTypes.Streaming.Transport.Auto;
                        break;
                    default:
                        result = DataTypes.Streaming.Transport.None;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Queries the decoder for one stream's details. With enqueue true the query runs as a
        /// queued task; with false it runs inline on the calling thread.
        /// </summary>
        private Task<VideoDetail> GetVideoDetail(int videoId, bool enqueue, CancellationToken cancellationToken)
        {
            // Local variables to extract output parameters give Response variables.
            var width = 0;
            var height = 0;
            var frameRate = 0.0f;
            long lastFrameTime = 0;
            System.Uri url = null;
            var transport = Phoenix.DataTypes.Streaming.Transport.Multicast;
            IPAddress multicastGroup = null;
            var clientPortMin = 0;
            var clientPortMax = 0;
            var encoding = VideoEncoding.None;
            string encodingProfile = null;

            VideoInfo info = null;

            Func<Status> checkAction = () =>
            {
                // A missing video returns BadParams before any decoder call and leaves info null,
                // so resultFunc skips its log line.
                if (!_videoMap.TryGetValue(videoId, out info))
                {
                    return Status.eStatus_BadParams;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    Logger.Info("Call was cancelled.");
                    return Status.eStatus_BadParams;
                }

                // Lots of information is available from this call so we can use this for other things but
                // for now we are using it for resolution and frame rate.
                var response = TombstoneInterface.videoGetInfo(GetVideoHandle(videoId));

                // Absent fields come back as their default values, e.g. 0 for width or frame rate.
                width = response.Width.ValueOrDefault;
                height = response.Height.ValueOrDefault;
                frameRate = response.FrameRate.ValueOrDefault;
                lastFrameTime = response.LastFrameTime.ValueOrDefault;

                if (response.Url.HasValue)
                {
                    try
                    {
                        // A malformed URL is logged and leaves url null instead of failing the
                        // whole query.
                        url = new System.Uri(response.Url.Value);
                    }
                    catch
                    {
                        Logger.Debug($"Invalid url returned from videoGetInfo: {response.Url.Value}");
                    }
                }

                transport = StreamingTransportTranslate(response.Transport);

                if (response.MulticastGroup.HasValue)
                {
                    // TryParse leaves multicastGroup null when the string is not an address.
                    if (!IPAddress.TryParse(response.MulticastGroup.Value, out multicastGroup))
                    {
                        Logger.Debug($"Invalid multicast group string returned from videoGetInfo: {response.MulticastGroup.Value}");
                    }
                }

                clientPortMin = response.ClientPortMin.ValueOrDefault;
                clientPortMax = response.ClientPortMax.ValueOrDefault;
                encoding = VideoEncodingTranslate(response.Encoding);
                encodingProfile = response.EncodingProfile.ValueOrDefault;

                return response.Result;
            };

            Func<VideoDetail> resultFunc = () =>
            {
                // A negative width or height gives Size.Empty. Zero stays a 0x0 size, because Size
                // rejects only negative values.
                var videoSize = width < 0 || height < 0 ? Size.Empty : new Size(width, height);
                var result = new VideoDetail(videoSize, frameRate, lastFrameTime, url, transport, multicastGroup,
                    clientPortMin, clientPortMax, encoding, encodingProfile);

                if (info != null)
                {
                    var message = $"{GetIDString(info)} Size={videoSize} FPS={frameRate} Time={result.LastFrameTime}/{lastFrameTime}";
                    Logger.Debug(message);
                }

                return result;
            };

            string idString = GetIDString(videoId);

            // The inline path exists for callers already running on the task loop thread, such as
            // RestoreVideo. A queued query waited on with .Result there would wait for the very
            // thread it blocks.
            if (enqueue)
            {
                // ContinueWith runs whether the queued query succeeded, failed or faulted, so the
                // caller always receives a VideoDetail, filled with defaults when the query did
                // not complete.
                return AddTask(checkAction, idString)
                    .ContinueWith(t => resultFunc());
            }

            // Not added to the queue so let's run it
            // and return the result.
            var result = checkAction();
            Logger.Debug($"VideoGetInfo for {idString} resulted in {result}.");
            // The inline result is wrapped in an already completed task so both paths return the
            // same type.
            return Task.FromResult(resultFunc());
        }

        #endregion

        #region ClearConfig

        /// <summary>
        /// Queued like every other decoder call, so it runs after any work already waiting.
        /// </summary>
        public Task ClearConfig()
        {
            return AddTask(() => TombstoneInterface.ClearConfig());
        }

        #endregion

        #region Remove All

        /// <summary>
        /// Removes all video added from the decoder.
        /// </summary>
        /// <returns>May result in <see cref="Status.eStatus_BadParams"/>, see inner function for reasonings.</returns>
        public Task RemoveAllVideoAndGraphics()
        {
            // Passing null makes the queued task fetch the decoder's current status first.
            return RemoveAllVideoAndGraphics(null);
        }

        /// <summary>
        /// Removes all video added from the decoder.
        /// </summary>
        /// <param name="ts">The tombstone status associated with this decoder, or null if not available.</param>
        /// <returns>May result in <see cref="Status.eStatus_BadParams"/>, see inner function for reasonings.</returns>
        public Task RemoveAllVideoAndGraphics(TombstoneStatus ts)
        {
            // With ShareCfgMgr set, nothing is removed and no task is queued.
            if (Settings.Default.ShareCfgMgr)
            {
                return Task.CompletedTask;
            }

            return AddTask(() =>
            {
                if (ts == null)
                {
                    // The getStatus result is only logged; the lists below are read whatever that
                    // status was.
                    ts = new TombstoneStatus();
                    var result = TombstoneInterface.getStatus(ref ts);
                    Logger.Debug($"GetStatus resulted in {result}.");
                }

                if (ts.VideoHandleList != null && ts.VideoHandleList.Count > 0)
                {
                    // Each video handle the decoder reports is deleted. A failed delete is logged
                    // and the loop moves on to the next handle.
                    foreach (var videoHandle in ts.VideoHandleList)
                    {
                        var videoDeleteStatus = TombstoneInterface.videoDelete(videoHandle);
                        Logger.Debug($"VideoDelete for {videoHandle} resulted in {videoDeleteStatus}.");
                    }
                }

                if (ts.LayerHandleList != null && ts.LayerHandleList.Count > 0)
                {
                    // Layers are deleted after all videos, again logging each result and
                    // continuing.
                    foreach (var layerHandle in ts.LayerHandleList)
                    {
                        var layerDeleteStatus = TombstoneInterface.layerDelete(layerHandle);
                        Logger.Debug($"LayerDelete for {layerHandle} resulted in {layerDeleteStatus}.");
                    }
                }

                // Reports success even when individual deletes failed, since those failures were
                // already logged above.
                return Status.eStatus_Success;
            });
        }

        #endregion

        #region Restore state
        /// <summary>
        /// Returns the status represented by this decoder. 
        /// </summary>
        /// <returns>A <see cref="TombstoneStatus"/> containing information about all current VxD connections.</returns>
        /// <seealso cref="TombstoneStatus"/>
        public Task<TombstoneStatus> GetStatus()
        {
            // The status object is created here, filled by the queued task, and handed back by
            // ContinueWith even when the task fails, in which case it may hold only defaults.
            var tombstoneStatus = new TombstoneStatus();
            return AddTask(() =>
                {
                    var status = TombstoneInterface.getStatus(ref tombstoneStatus);
                    if (status == Status.eStatus_Success)
                    {
                        // UsesFtps is refreshed only after a successful status call.
                        UsesFtps = TombstoneInterface.UsesFtps;
                    }
                    return status;
                })
                .ContinueWith(ts => tombstoneStatus);
        }

        /// <summary>
        /// Restores video and graphics, if previously locked. Task will only restore if the Decoder has any
        /// videos or graphics that are in an undetermined state.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/> object to allow cancellation of
        /// the connection process.</param>
        /// <returns>May result in <see cref="Status.eStatus_BadParams"/>, see inner function for reasonings.</returns>
        public Task RestoreVideoAndGraphics(CancellationToken cancellationToken)
        {
            // Captured when the restore is requested, not when it runs, and used as the
            // RequestTime of every stream the restore re-plays.
            var initiateTime = _clock.GetCurrentInstant();
            return AddTask(() =>
            {
                // Set when a later OnConnected supersedes this restore; success is returned with
                // no decoder calls.
                if (cancellationToken.IsCancellationRequested)
                {
                    Logger.Info("Restore was cancelled.");
                    return Status.eStatus_Success;
                }

                // The connection may have dropped while this task waited in the queue, so the flag
                // is checked again here.
                if (!IsConnected)
                {
                    Logger.Error("Cannot restore while disconnected.");
                    return Status.eStatus_BadParams;
                }

                var tombstoneStatus = new TombstoneStatus();
                // A fresh status for this restore; if it fails, nothing is deleted or re-added.
                var status = TombstoneInterface.getStatus(ref tombstoneStatus);
                if (status != Status.eStatus_Success)
                {
                    Logger.Error ($"Could not restore, invalid reponse on getStatus, {status}");
                    return status;
                }

                Logger.Debug($"TombstoneStatus VideoStreamCount={tombstoneStatus.VideoStreamCount}, " +
                             $"TombstoneStatus VideoHandleList Count={tombstoneStatus.VideoHandleList?.Count.ToString() ?? "<<null>>"}");

                if (Settings.Default.LogVxdProcessesOnConnected)
                {
                    LogNumberOfVxdProcesses();
                }

                // Order of restoration is important, Graphics and Layers must be restored before video
                // so the video doesn't override them when it's restored

                RestoreGraphics();

                // With ShareCfgMgr set, streams and layers the decoder holds but the map does not
                // know about are left alone.
                if (!Settings.Default.ShareCfgMgr)
                {
                    DeleteUnknownVideos(tombstoneStatus);
                    DeleteUnknownLayers(tombstoneStatus);
                }

                // Runs after the unknown items are deleted and before RestoreVideo, so the videos
                // are added onto layers that already exist.
                RestoreLayers(tombstoneStatus);
                RestoreVideo(tombstoneStatus, initiateTime);
                return Status.eStatus_Success;
            });
        }

        /// <summary>
        /// Called only when the LogVxdProcessesOnConnected setting is on, before the graphics
        /// restore.
        /// </summary>
        protected virtual void LogNumberOfVxdProcesses()
        {
            // Default does nothing here. Needs to be implemented in OpsCenterDecoder
        }

        /// <summary>
        /// Called with the decoder status after the unknown videos and layers are deleted.
        /// </summary>
        protected virtual void RestoreLayers(TombstoneStatus tombstoneStatus)
        {
            // Default does nothing here. Needs to be implemented in OpsCenterDecoder
        }

        /// <summary>
        /// Called next to DeleteUnknownVideos, only while ShareCfgMgr is off.
        /// </summary>
        protected virtual void DeleteUnknownLayers(TombstoneStatus tombstoneStatus)
        {
            // Default does nothing here. Needs to be implemented in OpsCenterDecoder
        }

        /// <summary>
        /// Called first in the restore sequence, before any unknown item is deleted.
        /// </summary>
        protected virtual void RestoreGraphics()
        {
            // Default does nothing here. Needs to be implemented in OpsCenterDecoder
        }

        /// <summary>
        /// Restored all of the video to the exact state it had before the decoder disconnected.
        /// </summary>
        protected void RestoreVideo(TombstoneStatus tombstoneStatus, Instant requestTime)
        {
            // Runs on the task loop thread inside the restore task, so decoder calls here are made
            // inline; calls that queue work only take effect after this task ends.
            Logger.Debug($"Starting restore video, VxOpsCenter has {CurrentVideoInfos.Count} in the map.");

            // First check all existing to see if we can restore as normal
            foreach (var info in CurrentVideoInfos)
            {
                // Entries stored by VideoAdd whose queued VideoAddCore has not run yet are
                // skipped; that pending add creates the stream itself.
                if (!info.AddedToDecoder)
                {
                    Logger.Debug($"Ignoring video that has been added to our list, but not yet to the decoder");
                    continue;
                }

                // A stream whose receiver no longer accepts it, or that is marked Deleting, is
                // deleted on the decoder. With remove left false, its map entry stays.
                if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId) || info.Deleting)
                {
                    Logger.Debug($"Deleting invalid video {GetIDString(info)}");
                    VideoDeleteCore(info.VideoId);
                    continue;
                }

                // The decoder still has the stream, so it is kept unless its last frame time is
                // outside the acceptable threshold or it is paused.
                if (tombstoneStatus.VideoHandleList.Contains(info.Handle))
                {
                    // Uses the inline detail query, because this code already runs on the task
                    // loop thread and .Result on a queued query would wait on that same thread.
                    var validPlayback = GetVideoDetail(info.VideoId, false, CancellationToken.None).Result
                        .LastFrameTime.IsWithinAcceptableThreshold(info.RecoveryPlayParameter, _clock);
                    var isPaused = info.RecoveryPlayParameter.IsPaused();

                    // Example: a live stream whose last frame falls outside the threshold, or any
                    // paused stream, is re-created and played to the latest point.
                    var forcePlayToLatest = !validPlayback || isPaused;

                    if (forcePlayToLatest)
                    {
                        info.RecoveryPlayParameter.RequestTime = requestTime;
                        Logger.Debug($"{GetIDString(info)} isn't where it should be or it is paused. Reset it.");
                        // VideoDeleteAdd queues a new task instead of running here. The settings
                        // and overlay below are applied to the current handle, and VideoDeleteAdd
                        // applies the view settings again after its own add.
                        VideoDeleteAdd(info.VideoId, info.RecoveryPlayParameter);
                    }

                    RestoreViewSettings(info.VideoId, info);
                    VideoOverlay(info.VideoId, info.IsOverlayVisible, info.UseFilledBackground);
                    continue;
                }

                // The decoder lost this stream, so it is re-created inline with the restore's
                // request time and with its per-stream state reset.
                info.RecoveryPlayParameter.RequestTime = requestTime;
                Logger.Debug($"Restoring missing video, ID={GetIDString(info)}");
                info.ResetForNewStream();
                VideoAddCore(info);
            }

            Logger.Debug("Ending restore video.");
        }

        /// <summary>
        /// Deletes the streams the decoder reports but the map does not know about, and returns the
        /// last failing delete status, or Success.
        /// </summary>
        protected Status DeleteUnknownVideos(TombstoneStatus tombstoneStatus)
        {
            if (tombstoneStatus?.VideoHandleList == null)
            {
                // Nothing to do if the tombstoneStatus is bad.
                return Status.eStatus_Success;
            }

            var returnValue = Status.eStatus_Success;

            // The handles known locally; entries whose add never produced a handle contribute 0.
            var videoHandles = _videoMap.Select(kvp => kvp.Value.Handle).ToList();
            var videoKeys = _videoMap.OrderBy(p => p.Value.Handle).Select(p => GetIDString(p.Value)).ToList();
            var numZeroHandles = _videoMap.Count(kvp => kvp.Value.Handle == 0);
            Logger.Debug($"Ops Center knows about {string.Join(",", videoKeys)} and CfgMgr knows about {string.Join(",",tombstoneStatus.VideoHandleList)}. " +
                         $"Number with no handle (Handle=0): {numZeroHandles}");


            // Only handles the decoder has and the map lacks are deleted. Example: decoder {5, 7,
            // 9} with map {5, 9} deletes 7 only.
            foreach (var vH in tombstoneStatus.VideoHandleList.Except(videoHandles))
            {
                Logger.Debug($"Deleting unknown video {vH}.");
                var videoDeleteStatus = TombstoneInterface.videoDelete(vH);

                if (videoDeleteStatus != Status.eStatus_Success)
                {
                    // A later failure overwrites an earlier one, so the status returned is that of
                    // the last failed delete.
                    returnValue = videoDeleteStatus;
                    Logger.Debug($"Failed trying to delete video {vH}, result={videoDeleteStatus}.");
                }
            }

            return returnValue;
        }

        private void RestoreViewSettings(int videoId, VideoInfo info)
        {
            // A crop is re-sent only when both sides lie strictly between 0 and 1. Example: 0.5 by
            // 0.5 is applied, while 1 by 1 (the whole frame) or 0 is skipped.
            if (info.CropRegion != null &&
                info.CropRegion.Width > 0f && info.CropRegion.Width < 1f &&
                info.CropRegion.Height > 0f && info.CropRegion.Height < 1f)
            {
                VideoModify(videoId, info.Region, info.CropRegion);
            }

            // Each enabled feature is re-sent as its own queued task; features that are off send
            // nothing.
            if (info.ShowAnalyticsDrawingDataOverlay || info.ShowMotionDataOverlay)
            {
                AddTask(() =>
                    TombstoneInterface.configureAnalyticsOverlay(GetVideoHandle(videoId), info.ShowMotionDataOverlay,
                        info.ShowAnalyticsDrawingDataOverlay));
            }

            if (info.ShowLatencyMeasurementTool)
            {
                AddTask(() =>
                    TombstoneInterface.configureLatencyMeasurementMode(GetVideoHandle(videoId), info.ShowLatencyMeasurementTool));
            }

            // RestoreViewSettings() is called from a lot of different points where we may want to
            // (re)enable various analytics bits until we identify a better point to do this
            // from, we need to allow for the feature to be enabled when some analytics bits are
            // actively being monitored.
            if (info.ShowAdvancedAnalyticsActiveOverlays || info.ShowAdvancedAnalyticsBoundingBoxes
                || info.ShowAdvancedAnalyticsDetectionZones || info.ShowAdvancedAnalyticsCountingLines
                || info.ShowAdvancedAnalyticsCountingLineCounts)
            {
                // Passes info directly with no callback, so the stored DNN overlay flags are
                // re-sent unchanged.
                AddTask(() =>
                    ConfigureDNNAnalyticsOverlaysInternal(videoId, info, null));
            }
        }

        #endregion

        #region Video Overlay
        /// <summary>
        /// Virtual so subclasses can replace the overlay call. A missing video returns BadParams
        /// before anything is stored.
        /// </summary>
        public virtual Task VideoOverlay(int videoId, bool isOverlayVisible, bool useFilledBackground)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);

                if (info == null)
                {
                    return Status.eStatus_BadParams;
                }

                // Opacity is 0.5 when a filled background is wanted and 0 otherwise; the margin,
                // colours and date format are the fixed constants.
                var result = TombstoneInterface.videoOverlay(GetVideoHandle(videoId), isOverlayVisible,
                    OVERLAY_RIGHT_MARGIN_PX,
                    OVERLAY_TEXT_COLOR, OVERLAY_BACKGROUND_COLOR, useFilledBackground ? OVERLAY_OPACITY : 0,
                    DATE_TIME_FORMAT);

                // The flags are stored whatever the call returned, so a later restore re-applies
                // the state that was asked for.
                info.IsOverlayVisible = isOverlayVisible;
                info.UseFilledBackground = useFilledBackground;

                return result;
            }, GetIDString(videoId));
        }
        #endregion

        #region VideoElement

        public async Task<Response> VideoElementControl(int videoId, Request request)
        {
            // Element ID 0 is sent with every request.
            uint elementID = 0;
            // Stays ApiVersionLost when the queued closure never runs, for example once the queue
            // stops accepting tasks and AddTask returns an already completed task; the caller then
            // gets an unsuccessful response.
            var status = Status.eStatus_ApiVersionLost;

            // The waiter is registered before the request is sent, so a reply that arrives before
            // the send returns still finds it.
            var waitForResponseTask = _videoElementDataManager.WaitForResponse(request.Id);

            await AddTask(() =>
                {
                    using (var stream = new MemoryStream())
                    {
                        // The request is written into a byte array that travels with the stream
                        // handle.
                        request.WriteTo(stream);
                        var inputHandle = GetVideoHandle(videoId);
                        var data = stream.ToArray();

                        status = TombstoneInterface.videoElementCtrl(inputHandle, elementID, data);

                        return status;
                    }
                },
                GetIDString(videoId));

            // A failed send returns at once instead of waiting 20 seconds for a reply that will
            // not come.
            if (!status.IsSuccess())
            {
                return CreateUnsuccessfulVideoElementControlResponse(request,
                    $"Failed to execute the send command because {status}.");
            }

            try
            {
                // Waits up to 20 seconds for the reply that VideoElementDataReceived delivers.
                return await waitForResponseTask.TimeoutAfter(TimeSpan.FromSeconds(20));
            }
            catch (TimeoutException)
            {
                // On timeout the waiter is dropped, so a reply that arrives late goes to no one.
                _videoElementDataManager.OnTimeout(request.Id);
                Logger.Debug("Timeout waiting for " + request.Id);
                return CreateUnsuccessfulVideoElementControlResponse(request, "Request " + request.Id + " timeout.");
            }
        }

        /// <summary>
        /// Builds a failed response that carries the request's own ID, so the caller can match it
        /// to what it sent.
        /// </summary>
        private static Response CreateUnsuccessfulVideoElementControlResponse(Request request, string message)
        {
            var actionResult = ActionResult.CreateBuilder().
                SetSuccess(false).
                SetMessage(message). 
                Build();

            return Response.CreateBuilder().
                SetId(request.Id).
                SetResult(actionResult).
                Build();
        }
        #endregion

        #region Stream Controls

        /// <summary>
        /// Moves or crops a stream, queued as a VideoModifyTask that carries the video ID.
        /// </summary>
        public virtual Task VideoModify(int videoId, Region region, Region cropRegion)
        {
            return AddTask(() =>
            {
                if (Settings.Default.LogVideoModifyDebug)
                {
                    Logger.Debug($"Region X: {region.X}, Y: {region.Y}, W: {region.Width}, H: {region.Height}.");
                    Logger.Debug($"Crop Region X: {cropRegion.X}, Y: {cropRegion.Y}, " +
                                 $"W: {cropRegion.Width}, H: {cropRegion.Height}.");
                }

                Status status;
                try
                {
                    // The region is truncated to whole pixels, e.g. X = 10.9 becomes 10, while the
                    // crop stays fractional.
                    status = TombstoneInterface.videoModify(GetVideoHandle(videoId),
                        new Int32Rect((int)region.X, (int)region.Y, (int)region.Width, (int)region.Height),
                        new Rect(cropRegion.X, cropRegion.Y, cropRegion.Width, cropRegion.Height));
                }
                catch (ArgumentException)
                {
                    // GetVideoHandle throws ArgumentException for a missing or deleting video,
                    // which becomes BadParams here.
                    status = Status.eStatus_BadParams;
                }

                // The map is updated whatever the status, so a later restore re-applies the region
                // and crop that were asked for.
                if (_videoMap.TryGetValue(videoId, out var info))
                {
                    info.Region = region;
                    info.CropRegion = cropRegion;
                }

                return status;
            }, (action, name) => new VideoModifyTask(action, name, videoId));
        }

        /// <summary>
        /// Marks the stream and queues its deletion; the map entry is removed when the queued task
        /// runs.
        /// </summary>
        public Task VideoDelete(int videoId)
        {
            if (_videoMap.TryGetValue(videoId, out var info))
            {
                // Set before the delete is queued, so tasks already waiting that check Deleting
                // skip this stream.
                info.Deleting = true;
            }

            // With remove set, the entry is taken out of the map along with the handle lookup; a
            // missing entry gives BadParams.
            return AddTask(() => VideoDeleteCore(videoId, true), GetIDString(videoId));
        }

        public Task VideoStop(int videoId)
        {
            // Only the status of the stop response is returned.
            return AddTask(() => TombstoneInterface.videoStop(GetVideoHandle(videoId)).Result, GetIDString(videoId));
        }

        /// <summary>
        /// Swaps from one video to another. Waits at most <see cref="SWAP_TIMEOUT"/> on the outTask
        /// before deleting the previous stream.
        /// </summary>
        /// <param name="videoId"></param>
        /// <param name="param"></param>
        /// <param name="outTask"></param>
        /// <param name="onAdded"></param>
        /// <returns></returns>
        internal async Task VideoTransition(int videoId, PlayParameter param, Task outTask, Action onAdded = null)
        {
            // Saved before VideoAddCore writes the new handle into info, so the finally block
            // deletes the stream being replaced.
            uint oldHandle = 0;

            try
            {
                await AddTask(() =>
                {
                    var info = GetVideoInfo(videoId);
                    if (info == null)
                    {
                        Logger.Warn($"Could not find info for {videoId}.");
                        // Nothing is added for a missing video. oldHandle stays 0, and the finally
                        // block still queues a delete of handle 0.
                        return Status.eStatus_ApiVersionLost;
                    }
                    oldHandle = info.Handle;

                    info.RecoveryPlayParameter = param;
                    // Recorded so that the callup timing in GetVideoStats measures from this
                    // request.
                    info.VideoAddRequestTime = param.RequestTime;
                    var status = VideoAddCore(info);
                    RestoreViewSettings(videoId, info);
                    // Runs on the task loop thread right after the add and view restore.
                    onAdded?.Invoke();
                    return status;
                }, GetIDString(videoId));
                // TimeoutAfter throws once SWAP_TIMEOUT passes. The finally block still deletes
                // the old stream, and the exception then reaches the caller.
                await outTask.TimeoutAfter(SWAP_TIMEOUT);
            }
            finally
            {
                // Runs after success, timeout or failure alike, so the outgoing stream is always
                // sent a delete.
                await AddTask(() =>
                    {
                        var status = TombstoneInterface.videoDelete(oldHandle);

                        if (status != Status.eStatus_Success)
                        {
                            Logger.Warn($"Delete portion of swap for {GetIDString(videoId)} failed {status}.");
                        }
                        return status;
                    },
                    GetIDString(videoId));
            }
        }

        /// <summary>
        /// Queues frames for a stream from an anchor point, at the resume speed in playParameter.
        /// </summary>
        public Task VideoQueue(int videoId, PlayParameter playParameter)
        {
            // A zero resume speed is rejected at once, on the caller's thread, before anything is
            // queued.
            if (playParameter.ResumeSpeed == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(playParameter.ResumeSpeed), "Resume speed must be non-zero for queue.");
            }

            return AddTask(() =>
            {
                Logger.Debug($"{videoId} {playParameter}");

                if (_videoMap.TryGetValue(videoId, out var info))
                {
                    // Stored so that recovery later re-creates the stream in the queued state.
                    info.RecoveryPlayParameter = playParameter;
                }

                // Anchor and initiated times are sent as milliseconds since the Unix epoch.
                return TombstoneInterface.videoQueueFrames(GetVideoHandle(videoId),
                        playParameter.Anchor.ToMillisSinceEpoch(), playParameter.Initiated.ToMillisSinceEpoch(),
                        playParameter.ResumeSpeed);
            }, GetIDString(videoId));
        }

        /// <summary>
        /// Stops the current video for the specified video id, then
        /// does an add with the specified play parameter. This is transparent to the user
        /// but forces the callup to show the latest data.
        /// </summary>
        /// <param name="videoId"></param>
        /// <param name="addParameter"></param>
        /// <returns></returns>
        public Task VideoDeleteAdd(int videoId, PlayParameter addParameter)
        {
            // Reuses the stream's stored URIs, so only the play parameter changes.
            var info = GetVideoInfo(videoId);
            if (info == null)
            {
                Logger.Warn($"Could not find info for {videoId}.");
                return Task.FromResult(Status.eStatus_ApiVersionLost);
            }

            return VideoDeleteAdd(videoId, addParameter, info.Uri, info.StepDownUri, info.MetadataUri);
        }

        /// <summary>
        /// Stops the current video for the specified video id, then
        /// does an add with the specified play parameter and URL. This is transparent to the user
        /// but forces the callup to show the latest data.
        /// </summary>
        /// <param name="videoId"></param>
        /// <param name="addParameter"></param>
        /// <param name="primaryUrl"></param>
        /// <param name="stepDownUri"></param>
        /// <param name="metadataUrl"></param>
        /// <returns></returns>
        public Task VideoDeleteAdd(int videoId, PlayParameter addParameter, string primaryUrl, string stepDownUri, string metadataUrl)
        {
            var info = GetVideoInfo(videoId);
            if (info == null)
            {
                Logger.Warn($"Could not find info for {videoId}.");
                return Task.FromResult(Status.eStatus_ApiVersionLost);
            }

            // A stream already being deleted is not re-created.
            if (info.Deleting)
            {
                Logger.Debug($"Ignoring VideoDeleteAdd for video {videoId} pending delete");
                return Task.CompletedTask;
            }

            return AddTask(() =>
            {
                // Captured before the delete, because VideoDeleteCore sets the state to
                // Unrecoverable.
                var state = info.RecoveryData.StreamRecoveryState;

                // remove is false, so the map entry and this same VideoInfo are kept and reused
                // for the new add.
                var deleteResponse = VideoDeleteCore(videoId, false);
                if (deleteResponse != Status.eStatus_Success)
                {
                    Logger.Warn($"Delete portion for {GetIDString(info)} failed {deleteResponse}.");
                }

                // Checked again because VideoDelete may have set the flag while this task waited
                // in the queue.
                if (info.Deleting)
                {
                    Logger.Debug($"VideoDeleteAdd found deleting flag set after delete potion of {GetIDString(info)}");
                    return Status.eStatus_Success;
                }

                info.ResetForNewStream();
                info.Uri = primaryUrl;
                info.StepDownUri = stepDownUri;
                info.MetadataUri = metadataUrl;
                info.RecoveryPlayParameter = addParameter;
                // Recovering becomes RecoveryAttempted, and any other state is put back as
                // captured, undoing the Unrecoverable written by the delete.
                info.RecoveryData.StreamRecoveryState = state == StreamRecoveryState.Recovering
                    ? StreamRecoveryState.RecoveryAttempted
                    : state;
                // The add request time comes from the new play parameter, for the callup timing.
                info.VideoAddRequestTime = addParameter.RequestTime;

                var addResponse = VideoAddCore(info);
                RestoreViewSettings(videoId, info);
                return addResponse;
            }, GetIDString(videoId));
        }
        #endregion

        #region Analytics Overlay Configuration
        /// <summary>
        /// Only the flags given a value change; a null leaves the stored flag as it is, and all
        /// flags are then re-sent together.
        /// </summary>
        internal Task ConfigureDNNAnalyticsOverlays(int videoId, bool? showActiveOverlays, bool? showBoundingBoxes, bool? showDetectionZones, bool? showCountingLines, bool? showCountingLineCounts)
        {
            return AddTask(() => ConfigureDNNAnalyticsOverlaysInternal(videoId, null, info =>
            {
                if (showActiveOverlays != null)
                {
                    info.ShowAdvancedAnalyticsActiveOverlays = showActiveOverlays.Value;
                }
                if (showBoundingBoxes != null)
                {
                    info.ShowAdvancedAnalyticsBoundingBoxes = showBoundingBoxes.Value;
                }
                if (showDetectionZones != null)
                {
                    info.ShowAdvancedAnalyticsDetectionZones = showDetectionZones.Value;
                }
                if (showCountingLines != null)
                {
                    info.ShowAdvancedAnalyticsCountingLines = showCountingLines.Value;
                }
                if (showCountingLineCounts != null)
                {
                    info.ShowAdvancedAnalyticsCountingLineCounts = showCountingLineCounts.Value;
                }
            }));
        }

        private Status ConfigureDNNAnalyticsOverlaysInternal(int videoId, VideoInfo videoInfo,
                Action<VideoInfo> updateVideoInfoCallback)
        {
            // RestoreViewSettings passes its info directly, while ConfigureDNNAnalyticsOverlays
            // passes null so the map is searched.
            var info = videoInfo ?? GetVideoInfo(videoId);
            if (info != null)
            {
                // Flags are updated before the call, so the stored state is what gets sent.
                updateVideoInfoCallback?.Invoke(info);

                // Line counts are sent only while the lines are shown as well; e.g. lines false
                // with counts true sends false for counts.
                return TombstoneInterface.configureDNNAnalyticsOverlay(GetVideoHandle(videoId), info.ShowAdvancedAnalyticsActiveOverlays, info.ShowAdvancedAnalyticsBoundingBoxes, info.ShowAdvancedAnalyticsDetectionZones, info.ShowAdvancedAnalyticsCountingLines, info.ShowAdvancedAnalyticsCountingLines && info.ShowAdvancedAnalyticsCountingLineCounts);
            }

            Logger.Warn($"Could not find a video with id {videoId}.");
            return Status.eStatus_InvalidHandle;
        }
        #endregion
        /// <summary>
        /// Deletes a stream on the decoder. With remove true its map entry is also taken out; with
        /// false the entry stays so it can be re-added.
        /// </summary>
        protected Status VideoDeleteCore(int videoId, bool remove = false)
        {
            var info = GetVideoInfo(videoId);

            if (info != null)
            {
                // Set the state to unrecoverable. This means that if the decoder loses connection or
                // the app closes during the amendment, we will know not to attempt to amend the delete again.
                info.RecoveryData.StreamRecoveryState = StreamRecoveryState.Unrecoverable;
            }

            try
            {
                Logger.Debug($"Delete for {GetIDString(info)}.");
                // A missing entry, or with remove false a deleting one, makes GetVideoHandle throw
                // ArgumentException, which becomes BadParams below.
                return TombstoneInterface.videoDelete(GetVideoHandle(videoId, remove));
            }
            catch (ArgumentException)
            {
                return Status.eStatus_BadParams;
            }
        }

        /// <summary>
        /// Plays a stream from an anchor point at the given speed, and stores the parameter for
        /// recovery.
        /// </summary>
        public virtual Task VideoPlay(int videoId, PlayParameter playParam)
        {
            // Zero speed is rejected on the caller's thread before anything is queued.
            if (playParam.Speed == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(playParam.Speed), "Speed must be non-zero for play.");
            }

            return AddTask(() =>
            {
                var result = Status.eStatus_Success;

                // A missing or deleting stream gets no decoder call, and Success is returned.
                if (_videoMap.TryGetValue(videoId, out var info) && !info.Deleting)
                {
                    try
                    {
                        Logger.Debug($"{videoId} {playParam}");
                        result = TombstoneInterface.videoPlay(GetVideoHandle(videoId),
                            playParam.Anchor.ToMillisSinceEpoch(), playParam.Initiated.ToMillisSinceEpoch(),
                            playParam.Speed);
                    }
                    catch (NullReferenceException e)
                    {
                        // A NullReferenceException during the call is reported as ApiConnectFailed
                        // and logged.
                        result = Status.eStatus_ApiConnectFailed;
                        Logger.Exception(e);
                    }
                    // Stored whatever the play call returned, so recovery re-plays with the
                    // requested parameter.
                    info.RecoveryPlayParameter = playParam;
                }

                return result;
            });
        }

        public Task SetLowLatencyMode(int videoId, bool isLowLatency)
        {
            return AddTask(() => TombstoneInterface.videoSetLowLatencyMode(
                GetVideoHandle(videoId),
                isLowLatency));
        }

        /// <summary>
        /// Steps the stream forward to the specified anchor.
        /// </summary>
        /// <param name="videoId"></param>
        /// <param name="anchor"></param>
        /// <returns></returns>
        public Task VideoStepForward(int videoId, Instant anchor)
        {
            // Steps to a given instant; an instant at the Unix epoch behaves as a single frame
            // step.
            return VideoStepForwardInternal(videoId, anchor);
        }

        public Task VideoStepFrameForward(int videoId)
        {
            // An anchor of zero ticks sends timeParam 0, which is the single frame step form of
            // the call.
            return VideoStepForwardInternal(videoId, Instant.FromUnixTimeTicks(0));
        }

        private Task VideoStepForwardInternal(int videoId, Instant anchor)
        {
            return AddTask(() =>
            {
                long timeParam = 0;

                // Example: any anchor after the epoch is sent as its epoch milliseconds; the epoch
                // itself (or an earlier anchor) sends 0.
                if (anchor.ToUnixTimeTicks() > 0)
                {
                    timeParam = anchor.ToMillisSinceEpoch();
                }

                Logger.Debug($"{videoId} timeParam={timeParam}");
                var result = TombstoneInterface.videoStepForward(GetVideoHandle(videoId), timeParam);
                var info = GetVideoInfo(videoId);
                if (info != null)
                {
                    // Speed 0 and StepDuringPlay are recorded so recovery re-creates the stream as
                    // stepped rather than playing.
                    info.RecoveryPlayParameter.Speed = 0;
                    info.RecoveryPlayParameter.DecoderOperation = DecoderOperation.StepDuringPlay;
                }

                // Queued as a VideoStepTask that carries the video ID and anchor.
                return result;
            }, (a, n) => new VideoStepTask(a, n, videoId, anchor));
        }

        /// <summary>
        /// Pauses the current video.
        /// </summary>
        public Task VideoPause(int videoId)
        {
            return AddTask(() => TombstoneInterface.videoPause(GetVideoHandle(videoId)), GetIDString(videoId));
        }

        /// <summary>
        /// Rotates the stream for the specified video id clockwise the specified number of degrees.
        /// </summary>
        /// <param name="videoId">The ID of the video stream to rotate.</param>
        /// <param name="rotation">The amount to rotate the stream clockwise in degrees.</param>
        /// <returns></returns>
        public Task VideoRotate(int videoId, int rotation)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);
                if (info != null)
                {
                    // Rotation is stored before the call, so the next add carries it even if this
                    // call fails.
                    info.Rotation = rotation;
                    return TombstoneInterface.videoRotate(GetVideoHandle(videoId), rotation);
                }
                
                Logger.Warn($"Could not find a video with id {videoId}.");
                return Status.eStatus_InvalidHandle;
            });
        }

        public Task ShowSimpleMotionOverlay(int videoId, bool show)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);
                if (info != null)
                {
                    // Only the motion flag changes; both analytics flags are re-sent together.
                    info.ShowMotionDataOverlay = show;
                    return TombstoneInterface.configureAnalyticsOverlay(GetVideoHandle(videoId), show, info.ShowAnalyticsDrawingDataOverlay);
                }

                Logger.Warn($"Could not find a video with id {videoId}.");
                return Status.eStatus_InvalidHandle;
            });
        }

        public Task ShowAnalyticsDrawingDataOverlay(int videoId, bool show)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);
                if (info != null)
                {
                    // Only the drawing flag changes; the stored motion flag goes with it.
                    info.ShowAnalyticsDrawingDataOverlay = show;
                    return TombstoneInterface.configureAnalyticsOverlay(GetVideoHandle(videoId), info.ShowMotionDataOverlay, show);
                }

                Logger.Warn($"Could not find a video with id {videoId}.");
                return Status.eStatus_InvalidHandle;

            });
        }

        public Task ShowLatencyMeasurementTool(int videoId, bool show)
        {
            return AddTask(() =>
            {
                var info = GetVideoInfo(videoId);
                if (info != null)
                {
                    // Stored so that RestoreViewSettings re-enables the tool after a re-add.
                    info.ShowLatencyMeasurementTool = show;
                    return TombstoneInterface.configureLatencyMeasurementMode(GetVideoHandle(videoId), show);
                }

                Logger.Warn($"Could not find a video with id {videoId}.");
                return Status.eStatus_InvalidHandle;
            });
        }

        public virtual async Task<SnapshotInfo> VideoSnapshot(int videoId, CancellationToken cancelToken)
        {
            return await TakeSnapshot(videoId, cancelToken);
        }

        /// <summary>
        /// Not queued: the snapshot call runs directly against the current TombstoneInterface,
        /// possibly at the same time as a task loop call.
        /// </summary>
        private async Task<SnapshotInfo> TakeSnapshot(int videoId, CancellationToken cancelToken)
        {
            // Screen index and flags are both 0 for every snapshot.
            const uint screenIndex = 0;
            const uint flags = 0;

            SnapshotInfo result = null;

            try
            {
                var responseTimer = Stopwatch.StartNew();
                var response = await TombstoneInterface.videoSnapshotAsync(cancelToken, GetVideoHandle(videoId), screenIndex, flags);
                if (cancelToken.IsCancellationRequested)
                {
                    // A cancellation seen after the call returns null and discards the response.
                    return result;
                }
                var path = response.Path.ValueOrDefault;
                var time = Instant.FromUnixTimeMilliseconds(response.Time.ValueOrDefault);
                // Parses the address that the constructor already stored in canonical form.
                var ipAddress = IPAddress.Parse(IP);
                // A password is filled in only when this instance is a Decoder; any other subclass
                // gets null.
                result = new SnapshotInfo(path, time, ipAddress, UsesFtps) { SnapshotUser = "phoenix", SnapshotPassword = (this as Decoder)?.GetFtpPassword() };

                Logger.Debug($"{nameof(VideoSnapshot)} for {GetIDString(videoId)} completed with {response.Result} and took {responseTimer.Elapsed}");
            }
            catch (ArgumentException ex)
            {
                // GetVideoHandle throws ArgumentException for a missing or deleting video; the
                // method then returns null.
                Logger.Warn($"Snapshot failed with argument exception: {ex}");
            }

            return result;
        }
        #region Lock/Unlock
        /// <summary>
        ///  Attempts to lock the decoder.
        /// </summary>
        /// <exception cref="DecoderApiVersionException">Thrown when the API version of the lock command is
        /// not the same as the version for the decoder.</exception>
        /// <exception cref="DecoderLockException">Thrown if the decoder is already locked by another station.</exception>
        public Task Lock()
        {
            // Lock failures surface as exceptions that fault the returned task.
            return AddTask(() =>
            {
                var status = TombstoneInterface.Lock();
                Logger.Debug($"Lock returned {status}");

                switch (status)
                {
                    case Status.eStatus_Success:
                        IsLocked = true;
                        // UsesFtps is read from the connected interface, not from whichever
                        // interface is current.
                        UsesFtps = _tombstoneInterface.UsesFtps;
                        return status;
                    case Status.eStatus_CommandApiVersionInvalid:
                        // Unlocking might fix a dangling lock.
                        status = TombstoneInterface.Unlock();
                        Logger.Debug($"Unlock returned {status}");
                        throw new DecoderApiVersionException {DecoderId = IP};
                    default:
                        // There was a failure, receive station reported that the decoder was in use.
                        Logger.Debug($"Could not lock decoder because {status}.");
                        // Any other status is reported as the decoder being held by another
                        // station.
                        throw new DecoderLockException($"Unable to lock decoder {IP}. The decoder may be locked by another station.");
                }
            });
        }

        /// <summary>
        /// Attempts to unlock the decoder.
        /// </summary>
        public Task Unlock()
        {
            return AddTask(() =>
            {
                // Cleared before the call whatever its result, so OnConnected stops restoring
                // video for this decoder.
                IsLocked = false;
                return TombstoneInterface.Unlock();
            });
        }

        public Task ForceUnlock()
        {
            return AddTask(() =>
            {
                // As with Unlock, the flag is cleared before the forced unlock call.
                IsLocked = false;
                return TombstoneInterface.ForceUnlock();
            });
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Retreives the <see cref="VideoInfo"/> that the specified video ID is mapping to.
        /// </summary>
        /// <param name="videoId"></param>
        /// <returns></returns>
        public VideoInfo GetVideoInfo(int videoId)
        {
            // Returns null when the ID is absent.
            _videoMap.TryGetValue(videoId, out VideoInfo info);
            return info;
        }

        /// <summary>
        /// Retrieves the <see cref="VideoInfo"/> associated with the specified handle.
        /// </summary>
        /// <param name="handle">The handle of the VXD to retrieve info for.</param>
        /// <returns>VideoInfo associated with the specified handle if it is found,
        /// null otherwise.</returns>
        public VideoInfo GetVideoInfoByHandle(uint handle)
        {
            // FirstOrDefault gives 0 when no handle matches, so the result is then the entry keyed
            // 0 if one exists, and null otherwise.
            var videoId = (from c in _videoMap
                where c.Value.Handle == handle
                select c.Key).FirstOrDefault();
            _videoMap.TryGetValue(videoId, out VideoInfo info);
            return info;
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// Protected implementor for public dispose method.
        /// </summary>
        public virtual void Dispose()
        {
            // Remaining entries are only reported; they are not deleted on the decoder.
            if (_videoMap.Count > 0)
            {
                Logger.Warn($"Decoder left {_videoMap.Count} remaining videos.");
            }

            Messenger.Default.Unregister(this);

            // Called on whichever interface is current at the time of disposal.
            TombstoneInterface.UnregisterEventListener();
            // Cancellation comes first so the loop stops taking tasks before the queue is drained.
            _taskLoopCancellationSource.Cancel();
            // Once adding is completed, AddTask returns already completed tasks instead of
            // queuing.
            _pendingTasks.CompleteAdding();
            while (_pendingTasks.Count > 0)
            {
                // Drained tasks are discarded without running.
                _pendingTasks.TryTake(out _);
            }

            _pendingTasks.Dispose();
        }

        protected internal TombstoneInterface GetTombstoneInterface() => TombstoneInterface;

        /// <summary>
        /// Gets a stream's decoder handle. With remove true it also takes the entry out of the map,
        /// which is how VideoDeleteCore frees an ID.
        /// </summary>
        protected uint GetVideoHandle(int videoId, bool remove = false)
        {
            var videoInfo = GetHandleFromMap(_videoMap, videoId, remove);
            // The Deleting check is skipped when removing, since removal is the point of the
            // delete.
            if (!remove && videoInfo.Deleting)
            {
                throw new ArgumentException($"Not returning handle for id:{videoId} - it is pending delete.", "id");
            }
            return videoInfo.Handle;
        }


        /// <summary>
        /// Throws ArgumentException when the ID is absent; callers catch that to turn it into a
        /// status.
        /// </summary>
        protected T GetHandleFromMap<T>(ConcurrentDictionary<int, T> map, int id, bool remove)
        {
            T info;
            if (remove)
            {
                if (!map.TryRemove(id, out info))
                {
                    throw new ArgumentException($"Could not find id:{id} for removal.", nameof(id));
                }
            }
            else
            {
                if (!map.TryGetValue(id, out info))
                {
                    throw new ArgumentException($"Could not get id:{id}.", nameof(id));
                }
            }

            return info;
        }

        #endregion

        #region Decoder Task Loop

        /// <summary>
        /// relatedId is only used in log lines; name defaults to the calling member, e.g.
        /// "VideoPause".
        /// </summary>
        protected Task AddTask(Func<Status> action, string relatedId = null, [CallerMemberName] string name = "Unspecified")
        {
            return AddTask(action, (a, n) => new DecoderTask(a, n, relatedId), name);
        }

        /// <summary>
        /// Returns a task that completes when TaskLoop runs the DecoderTask built by taskBuilder,
        /// or at once when the queue no longer accepts tasks.
        /// </summary>
        protected Task AddTask(Func<Status> action, Func<Func<Status>, string, DecoderTask> taskBuilder, [CallerMemberName] string name = "Unspecified")
        {
            // We use a new task to add the decoder task to the pending tasks list. This is done so we don't block the caller while waiting
            // for the queue to be available.
            return Task.Factory
                .StartNew<Task>(() =>
                {
                    try
                    {
                        // If the queue no longer accepts tasks, report the task as completed.
                        if (_pendingTasks.IsAddingCompleted)
                        {
                            // After CompleteAdding (in Dispose) the work is dropped and a
                            // completed task is returned, so awaiting callers do not hang.
                            return Task.FromResult(true);
                        }
                    }
                    catch (Exception)
                    {
                        // Touching the disposed collection throws; this is treated the same as a
                        // finished queue.
                        return Task.FromResult(true); //collection was disposed underneath us
                    }
                    // The builder lets callers queue task subclasses such as VideoModifyTask or
                    // VideoStepTask.
                    var task = taskBuilder(action, name);

                    // Since we can't guarantee the pending tasks queue is still around, be prepared for an exception
                    // and don't crash the app...
                    try
                    {
                        // The box lets TaskLoop clear its reference once a task has finished.
                        _pendingTasks.Add(new StrongBox<DecoderTask>(task));
                    }
                    catch (InvalidOperationException)
                    {
                    }

                    // The DecoderTask itself is returned, so awaiting it waits for its execution
                    // on the loop; Unwrap turns the outer task into that inner one.
                    return task;
                }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, _addTaskScheduler)
                .Unwrap(); // This forces returning an awaitable Task rather than a Task that contains another Task.
        }

        /// <summary>
        /// Reference comparison with the current interface; it is false while the disconnected
        /// interface is swapped in.
        /// </summary>
        public bool Is(TombstoneInterface tombstoneInterface)
        {
            return TombstoneInterface == tombstoneInterface;
        }

        // Decoder Tasks rules: 
        // 1. Decoder Tasks shall not process Decoder Tasks.
        // -> If there is a desire to do so, the new Decoder Task shall be added to the pending tasks queue.
        // -> A Decoder Task handler shall not add a Decoder Task if a bad parameter/etc is detected
        // -> If there is a need to process other Decoder Tasks as a result of the Decoder Task, but the result
        //    isn't needed immediately, shutdown the task and allow a new task to be processed.

        private void TaskLoop()
        {
            // Blocks until a task arrives or the token is cancelled; tasks are taken in queue
            // order, one at a time.
            foreach (var task in _pendingTasks.GetConsumingEnumerable(_taskLoopCancellationSource.Token))
            {
                // The token is checked again in case it was cancelled while a task was being
                // taken.
                if (_taskLoopCancellationSource.Token.IsCancellationRequested)
                {
                    Logger.Info("Exiting task loop");
                    break;
                }

                var stopwatch = Stopwatch.StartNew();

                try
                {
                    // Runs on this loop thread, which is what keeps decoder calls from
                    // overlapping.
                    task.Value.RunSynchronously();
                    // Result rethrows a faulted task as AggregateException, which the handlers
                    // below sort by inner type.
                    var result = task.Value.Result;

                    if (ShouldTaskBeLogged(task.Value, result, stopwatch))
                    {
                        // Write a message that details what the task was, how long it took, and the result.
                        var message = $"{task.Value.Name} for {task.Value.RelatedId ?? "N/A"} " +
                                      $"lived {task.Value.Age} took {stopwatch.Elapsed} resulted in {result}." +
                                      $" {_pendingTasks.Count} pending, {_swappableQueue.SwapCounter} swapped.";
                        Logger.Debug(message);
                    }
                }
                catch (IOException)
                {
                    // These errors generally mean the decoder is in a bad state.
                    Logger.Debug("IO Exception occurred. This generally means the decoder is under high load.");
                }
                catch (AggregateException ae)
                {
                    // An inner IOException is logged only briefly; any other inner exceptions are
                    // each logged in full.
                    if (ae.InnerException is IOException)
                    {
                        Logger.Debug("IO Exception occurred. This generally means the decoder is under high load.");
                    }
                    else
                    {
                        foreach (var innerException in ae.InnerExceptions)
                        {
                            Logger.Exception(innerException);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Debug($"Unknown exception during {task.Value.Name}");
                    var msg = e.ToString();
                    // Long details are cut to 256 characters plus "..." before being raised
                    // through OnError.
                    if (msg.Length > 256)
                    {
                        msg = msg.Substring(0, 256) + "...";
                    }

                    OnError($"An error occured during a decoder operation. Error details: {task.Value.Name} : {msg}");
                }
                finally
                {
                    // Each task is disposed and its box cleared whatever the outcome.
                    task.Value.Dispose();
                    task.Value = null;
                }

                stopwatch.Stop();
            }
        }

        /// <summary>
        /// Logs a task that failed, ran longer than MIN_DELAY_THRESHOLD or waited longer than it.
        /// Otherwise every task is logged unless its name starts with "gcs_" and
        /// LogGraphicClearSetCalls is off; e.g. a fast successful "gcs_x" is skipped by default.
        /// </summary>
        private bool ShouldTaskBeLogged(DecoderTask value, Status result, Stopwatch resultTimer)
        {
            // Log the task if it was NOT successful.
            if (result != Status.eStatus_Success)
            {
                return true;
            }

            // Log the task if the task took LONGER than the minimum delay threshold.
            if (resultTimer.Elapsed > MIN_DELAY_THRESHOLD)
            {
                return true;
            }

            // Log the task if the task is OLDER than the minimum delay threshold.
            if (value.Age > MIN_DELAY_THRESHOLD)
            {
                return true;
            }

            // Otherwise, test to see if we need to log this task because it is a graphic clear or set.
            return !value.Name.StartsWith("gcs_") || Settings.Default.LogGraphicClearSetCalls;
        }

        #endregion

        #region Diagnostic Functions

        /// <summary>
        /// The format is "videoId / handle / layerId", e.g. "12 / 3456 / 2"; a null info gives " /
        /// / ".
        /// </summary>
        protected string GetIDString(VideoInfo info)
        {
            return GetIDString(info?.VideoId, info?.Handle, info?.LayerId);
        }

        protected string GetIDString(int videoId)
        {
            var info = GetVideoInfo(videoId);
            // Unknown IDs print without handle and layer, e.g. "12 /  / ".
            return info == null ? GetIDString(videoId, null, null) : GetIDString(info);
        }

        protected string GetIDString(int? videoId, uint? handle, int? layerId)
        {
            return $"{videoId} / {handle} / {layerId}";
        }

        #endregion

        #region Tombstone Event Functions

        /// <summary>
        /// Called when the decoder connection comes up; it wakes waiters, restores the connected
        /// interface and starts a restore if this station holds the lock.
        /// </summary>
        public void OnConnected()
        {
            ConnectedEvent.Set();
            Logger.Info($"Decoder connected. Switching to connected interface. {_pendingTasks.Count} pending, {_swappableQueue.SwapCounter} swapped.");
            // Setup our interface to use the regular Tombstone interface.
            TombstoneInterface = _tombstoneInterface;
            // Set before the restore is queued, because the restore task checks IsConnected.
            IsConnected = true;

            // Completes a pending Connect with true; if the timer already set false, nothing
            // changes.
            _onInitialConnection?.TrySetResult(true);
            // Cancels any earlier restore still queued before a new one may start.
            _restoreCancellationTokenSource.Cancel();

            if (IsLocked)
            {
                _restoreCancellationTokenSource = new CancellationTokenSource();
                // The restore task is queued and not awaited.
                RestoreVideoAndGraphics(_restoreCancellationTokenSource.Token);
            }
            else
            {
                Logger.Info("Not locked. Not restoring video and graphics.");
            }
        }

        public void OnDisconnected()
        {
            // Waiters on ConnectedEvent block from here until the next OnConnected.
            ConnectedEvent.Reset();
            Logger.Warn($"Decoder disconnected. Switching to disconnected interface.{_pendingTasks.Count} pending, {_swappableQueue.SwapCounter} swapped.");
            // Setup our interface to use the disconnected Tombstone interface.
            TombstoneInterface = _disconnectedTombstoneInterface;
            // Tasks that are already queued keep running, now against the disconnected interface.
            IsConnected = false;
        }

        public void VideoElementDataReceived(byte[] data)
        {
            // Hands the raw reply to the manager, which completes the matching waiter in
            // VideoElementControl.
            _videoElementDataManager.OnReceivedResponse(data);
        }
        #endregion

        #region Error Functions

        protected void OnError(string errmsg)
        {
            Logger.Warn($"Tombstone error: {errmsg}");
            // Listeners receive the message together with this decoder's IP.
            Error?.Invoke(this, new DecoderErrorEventArgs(errmsg, IP));
        }

        #endregion

        #region Decoder Monitoring Functions

        /// <summary>
        /// Indicates if this decoder is connected to the monitor with the specified ID.
        /// </summary>
        /// <param name="monitorId">ID of the monitor to check.</param>
        /// <returns>True if this decoder is connected to the monitor with the specified ID, else False.</returns>
        public bool IsConnectedToMonitor(int monitorId)
        {
            // Matches by monitor ID only.
            return Monitors.Any(c => c.Id == monitorId);
        }

        public bool IsConnectedToMonitor(Monitor monitor)
        {
            // A null monitor is never connected.
            if (monitor == null)
            {
                return false;
            }
            return IsConnectedToMonitor(monitor.Id);
        }

        #endregion

        private Instant ToInstant(Option<long> tm, Duration offset)
        {
            var t = tm.ValueOrDefault;
            // Zero means the decoder gave no time, and Instant.MinValue is returned. Otherwise the
            // value is divided by 1000 and shifted onto the client clock, e.g. 1,500,000 becomes
            // 1,500 ms after the epoch plus offset.
            if (t != 0)
            {
                return Instant.FromUnixTimeMilliseconds(t / 1000) + offset;
            }

            // Indicates there was no data
            return Instant.MinValue;
        }

        public async Task<Option<VideoStatistics>> GetVideoStats(int videoId, bool outputToLog = true)
        {
            VideoInfo info = null;
            VideoStatsResponse response = null;
            Duration decoderTimeOffset = Duration.Zero;

            await AddTask(() =>
            {
                try
                {
                    // Throws ArgumentException for a missing ID, which is caught below and
                    // returned as ApiVersionLost with response left null.
                    info = GetHandleFromMap(_videoMap, videoId, false);

                    // Calling the videoGetStats method after a delete has happened will cause an ArgumentException
                    response = TombstoneInterface.videoGetStats(info.Handle);

                    if (outputToLog)
                    {
                        Logger.Debug($"{GetIDString(videoId)}/{response}");
                    }
                    
                    // The clock offset is measured in the same task, right after the stats call,
                    // so both reflect the same moment.
                    decoderTimeOffset = GetSystemTimeOffset();
                    return response.Result;
                }
                catch (ArgumentException ae)
                {
                    Logger.Exception(ae);
                    return Status.eStatus_ApiVersionLost;
                }
            }, GetIDString(videoId));

            // response is null when the lookup failed or the task never ran, e.g. after Dispose;
            // the result is then an empty option.
            if (response == null)
            {
                return new Option<VideoStatistics>();
            }

            var numberOfStartupRetries = 0;
            var currentMode = response.CurrentMode.ValueOrDefault;
            // A stream running in either secondary mode is counted as having one startup retry.
            if (currentMode == StartUpMode.Secondary || currentMode == StartUpMode.SecondaryWithFallback)
            {
                numberOfStartupRetries = 1;
            }

            // Decoder timestamps are converted to client time using the offset, so they can be
            // compared with the client-side add times.
            CallupTiming callupInfo = new CallupTiming(
                info.VideoAddRequestTime,
                info.VideoAddTime,
                ToInstant(response.VxdStartTimeUSec, decoderTimeOffset),
                ToInstant(response.RtspConnectStartTimeUSec, decoderTimeOffset),
                ToInstant(response.RtspCommStartTimeUSec, decoderTimeOffset),
                ToInstant(response.RtspPlay1TimeUSec, decoderTimeOffset),
                ToInstant(response.RtspPlay2TimeUSec, decoderTimeOffset),
                ToInstant(response.FirstPacketTimeUSec, decoderTimeOffset),
                ToInstant(response.FirstIFrameEndTimeUSec, decoderTimeOffset),
                ToInstant(response.FirstFrameTimeUSec, decoderTimeOffset)
            );

            if (outputToLog)
            {
                Logger.Debug($"Callup timing: videoAdd={callupInfo.VideoAddCallTime}, " +
                             $"vxdStart={callupInfo.VxdStartTime}, firstPacket={callupInfo.FirstPacketTime}, " +
                             $"firstFrame={callupInfo.FirstFrameTime}");
            }

            Framerates framerates = new Framerates(
                response.DecodedFramerate.ValueOrDefault,
                response.RenderedFramerate.ValueOrDefault);

            if (outputToLog)
            {
                Logger.Debug(
                    $"Framerates: decoded={framerates.DecodedFramerate}, rendered={framerates.RenderedFramerate}");
            }

            DisplayJitter jitter = new DisplayJitter(
                response.LateFramesRatio.ValueOrDefault,
                response.AvgFrameLatenessInUSec.ValueOrDefault);

            if (outputToLog)
            {
                Logger.Debug($"Display jitter: late frames ratio={jitter.LateFramesRatio}, " +
                             $"average frame lateness in usec={jitter.AvgFrameLatenessInUSec}");
            }

            return new VideoStatistics(
                response.Bitrate.ValueOrDefault,
                numberOfStartupRetries,
                response.IsIFrameOnlyMode.ValueOrDefault,
                response.NumLostPackets.ValueOrDefault,
                response.RtxCount.ValueOrDefault,
                response.IsGpuAccelerationEnabled.ValueOrDefault,
                callupInfo,
                response.PipelineLatencyMSec.ValueOrDefault,
                framerates,
                jitter
            );
        }

        /// <summary>
        /// Retrieve the current system time of the decoder.
        /// </summary>
        public async Task<Instant> GetSystemTime()
        {
            // If the call does not write to it, -1 is converted, which is 1 ms before the epoch.
            long milliseconds = -1;
            // Queued, so the time is read in turn with other decoder calls.
            await AddTask(() => TombstoneInterface.getSystemTime(ref milliseconds));
            return Instant.FromUnixTimeMilliseconds(milliseconds);
        }

        /// <summary>
        /// Retrieves the current system time of the decoder, then calculates an
        /// offset based on the latency of the request from start to finish which is then used to
        /// return a more accurate offset of the decoder's system time relative to the client's
        /// system time (this object).
        /// </summary>
        protected virtual Duration GetSystemTimeOffset()
        {
            // Called from inside a queued task, so the time call runs inline here.
            Instant clientSendTime = _clock.GetCurrentInstant();

            long decoderTimeMillis = 0;
            TombstoneInterface.getSystemTime(ref decoderTimeMillis);

            Instant responseClientTime = Instant.FromUnixTimeMilliseconds(decoderTimeMillis);

            Instant clientReceiveTime = _clock.GetCurrentInstant();

            // Half the round trip is added to the decoder's reading. Example: sent at 1000 ms,
            // decoder says 1200, received at 1100, giving 50 ms half-trip, decoder time 1250 and
            // offset -150; ToInstant then maps decoder 1250 to client 1100.
            Duration transactionTime = (clientReceiveTime - clientSendTime) / 2;
            Instant trxDecoderTime = responseClientTime + transactionTime;
            Duration offset = clientReceiveTime - trxDecoderTime;

            return offset;
        }

        public async Task<Option<VideoCellChange>> VideoGetCellInfo(int videoId)
        {
            // Stays empty when the queued task never runs.
            Option<VideoCellChange> cellChange = new Option<VideoCellChange>();

            await AddTask(() =>
            {
                var response = TombstoneInterface.videoGetCellInfo(GetVideoHandle(videoId));
                // The option is copied out inside the task and returned after the await.
                cellChange = response.Info;
                return response.Result;
            });

            return cellChange;
        }

        /// <summary>
        /// The base class shows no spinner and returns at once; subclasses may override it.
        /// </summary>
        public virtual Task ShowHideSpinner(int videoId, bool show)
        {
            return Task.CompletedTask;
        }

        public virtual Task NotifyPtzStartedOrStopped(int videoId, bool started, Instant eventTime)
        {
            // The event time is sent as epoch milliseconds.
            return AddTask(() => TombstoneInterface.NotifyPtzStartedOrStopped(GetVideoHandle(videoId), started, eventTime.ToMillisSinceEpoch()), GetIDString(videoId));
        }

        public virtual Task EnableLiveTimestamp(int videoId, bool isEnabled)
        {
            return AddTask(() =>
            {
                Logger.Debug($"Is Live Timestamp Enabled = {isEnabled}");

                var result = TombstoneInterface.enableLiveTimestamp(GetVideoHandle(videoId), isEnabled);

                // Stored only on success and inverted: enabling gives UseLiveLabelForTimestamp
                // false, and GetStreamSettings sends the negation, so the next add carries
                // isEnabled.
                if (result == Status.eStatus_Success)
                {
                    // We need to update this boolean so it knows how to restart the stream.
                    GetVideoInfo(videoId).UseLiveLabelForTimestamp = !isEnabled;
                }

                return result;
            }, GetIDString(videoId));
        }
    }
}
