/*
 * Takes callbacks from the video library for a handle, resolves the handle to a VideoInfo through
 * Decoder, and dispatches event and error codes through two lookup maps to handlers. Those
 * handlers update the shared VideoInfo state (IsPlaying, recovery data, IsSelfDowngraded) and
 * notify its MessageReceiver only while it still accepts messages for that video. Handles that
 * don't resolve go to ExportDecoder when it owns them, or are logged. VxdErrors that still don't
 * resolve are queued, and a background loop retries them for up to 30 seconds. A network drop near
 * live playback triggers restart attempts and, if they fail, a synthetic end of stream. Dispose
 * stops the loop and releases the queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using elnoVex;
using elnoVex.Errors;
using elnoVex.utils;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Thread=System.Threading.Thread;
using PlayParameter=Dranetia.Phoenix.DataTypes.Streaming.PlayParameter;
using StreamError=Dranetia.Phoenix.DataTypes.Streaming.StreamError;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class VideoEventSubscriber : IVideoEventSubscriber, TombstoneEventInterface, IDisposable
    {
        /// <summary>
        /// How long a queued error for an unresolved handle stays eligible; the background loop
        /// drops it once it is 30 seconds old or older.
        /// </summary>
        private static readonly Duration
            MAX_UNKNOWN_VIDEO_ERROR_AGE = Duration.FromSeconds(30);

        private static readonly Duration THRESHOLD_FOR_CLOSE_TO_LIVE = Duration.FromSeconds(10);

        /// <summary>
        /// Maps each video event code to its handler; six codes share QualitySwitched, which tells
        /// them apart by the event value carried in the args.
        /// </summary>
        private readonly Dictionary<VideoEvent, Action<VideoEventArgs<VideoEvent>>> _eventDictionary;
        /// <summary>
        /// Only these error codes have handlers, all going to PlayerError; any other code reaching
        /// the dispatcher is only logged as unhandled.
        /// </summary>
        private readonly Dictionary<VxdError, Action<VideoEventArgs<VxdError>>> _errorDictionary;

        /// <summary>
        /// Out-of-band queue: OnVxdError adds errors whose handle did not resolve to a video, and
        /// UnknownErrorLoop consumes them one at a time on a background task.
        /// </summary>
        private readonly BlockingCollection<UnknownStreamError> _unknownVideoErrors =
            new BlockingCollection<UnknownStreamError>();

        /// <summary>
        /// Cancelled by Dispose; the same token is passed to GetConsumingEnumerable, so a loop
        /// blocked waiting for the next error is ended too.
        /// </summary>
        private readonly CancellationTokenSource _unknownErrorLoopCancellationTokenSource =
            new CancellationTokenSource();

        private readonly IClock _clock;
        /// <summary>
        /// Compared against the enum values cast to int, so this number is treated as an install
        /// result alongside the named download members.
        /// </summary>
        private const int OLD_TFW_INSTALL_CODE = 28;

        /// <summary>
        /// Both maps are created and filled before the background loop starts, so the loop never
        /// dispatches into an empty or missing map; the loop begins running as soon as the object
        /// is constructed.
        /// </summary>
        public VideoEventSubscriber(DecoderBase decoder, ILogger logger, IClock clock, IScheduler scheduler,
            ITimestampProvider timestampProvider)
        {
            _clock = clock;
            Logger = logger ;
            Decoder = decoder;
            Scheduler = scheduler;
            TimestampProvider = timestampProvider;

            _eventDictionary = new Dictionary<VideoEvent, Action<VideoEventArgs<VideoEvent>>>();
            _errorDictionary = new Dictionary<VxdError, Action<VideoEventArgs<VxdError>>>();

            BuildEventDictionary();
            BuildErrorDictionary();
            StartUnknownVideoLoop();
        }
        public DecoderBase Decoder { get; }
        /// <summary>
        /// Optional; when null, audio events and unresolved VxdErrors are not forwarded anywhere.
        /// </summary>
        public IAudioEventHandler AudioEventHandler { get; set; }
        /// <summary>
        /// Optional; consulted through OwnsHandle for handles that don't map to a live video, so
        /// export streams still get their events, errors and timestamps.
        /// </summary>
        public IExportTo ExportDecoder { get; set; } 
        protected IScheduler Scheduler { get; }
        protected ITimestampProvider TimestampProvider { get; }

        private ILogger Logger { get; }

        #region Dictionary Creation
        
        /// <summary>
        /// Constructs the event dispatch dictionary which is used to associate events id codes with their specified event handlers.
        /// </summary>
        private void BuildEventDictionary()
        {
            // Dictionary.Add throws on a duplicate key, so each event code can be registered only
            // once.
            _eventDictionary.Add(VideoEvent.VideoOut, VideoOut);
            _eventDictionary.Add(VideoEvent.OpteraReadyDelayed, OpteraReadyDelayed);
            _eventDictionary.Add(VideoEvent.OpteraReady, OpteraReady);
            _eventDictionary.Add(VideoEvent.NetworkDown, NetworkDown);
            _eventDictionary.Add(VideoEvent.EosError, EndOfStreamError);
            _eventDictionary.Add(VideoEvent.PrimaryVideoResumed, QualitySwitched);
            _eventDictionary.Add(VideoEvent.PrimaryVideoSustained, QualitySwitched);
            _eventDictionary.Add(VideoEvent.FullframeVideoResumed, QualitySwitched);
            _eventDictionary.Add(VideoEvent.GarbledStream, QualitySwitched);
            _eventDictionary.Add(VideoEvent.NetworkTerminated, QualitySwitched);
            _eventDictionary.Add(VideoEvent.IFrameRestored, QualitySwitched);
        }

        /// <summary>
        /// Constructs the event dispatch dictionary which is used to associate events id codes with their specified event handlers.
        /// </summary>
        private void BuildErrorDictionary()
        {
            _errorDictionary.Add(VxdError.NetworkDown, PlayerError);
            _errorDictionary.Add(VxdError.MaximumSessionTime, PlayerError);
            _errorDictionary.Add(VxdError.MonitorSyncLost, PlayerError);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Shared dispatch for both event and error codes: looks the code up in the given map,
        /// wraps VideoInfo, code and message in VideoEventArgs and calls the handler synchronously,
        /// so async handlers return to the caller at their first await. Unmapped codes only produce
        /// a warning.
        /// </summary>
        private void Decoder_EventReceived<T>(T eventType, string message, VideoInfo info, // NOSONAR
            Dictionary<T, Action<VideoEventArgs<T>>> handlerDictionary)
        {
            //Tucson reuses video handles, so if the event is not return false in the TryGetValue.  
            //This could just be a path in a different handle.
            if (handlerDictionary.TryGetValue(eventType, out Action<VideoEventArgs<T>> eventHandler))
            {
                var eventArgs = new VideoEventArgs<T>(info, eventType, message);
                eventHandler.Invoke(eventArgs);
                return;
            }

            Logger.Warn($"Received unhandled event {eventType}.");
        }

        /// <summary>
        /// Indicates that we are playing again.  Needed during recovery for dropped stream.
        /// </summary>
        protected virtual void VideoOut(VideoEventArgs<VideoEvent> args)
        {
            // Receiving video again counts as recovery, so playing state and recovery data are
            // reset before the recipient check and change even when no notification is sent.
            VideoInfo info = args.VideoInfo;
            info.IsPlaying = true;
            info.RecoveryData.ResetRecovery();

            // Notification is skipped when the receiver no longer accepts messages for this video
            // id; the same guard precedes each receiver call in this region's handlers.
            if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
            {
                return;
            }

            info.MessageReceiver.OnOut();
        }

        /// <summary>
        /// Indicates Optera was playing, but is now reporting data errors.
        /// </summary>
        protected virtual void OpteraReadyDelayed(VideoEventArgs<VideoEvent> args)
        {
            VideoInfo info = args.VideoInfo;

            if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
            {
                return;
            }

            Logger.Warn("Optera not ready - input data probably missing or corrupt");
            // Reported as a warning rather than an error; OpteraReady later clears it through
            // OnWarningCleared.
            info.MessageReceiver.OnWarning(StreamError.StreamCorrupt);
        }

        /// <summary>
        /// Indicates the optera analysis engine is initialized and ready to process video frames.
        /// </summary>
        protected virtual void OpteraReady(VideoEventArgs<VideoEvent> args)
        {
            VideoInfo info = args.VideoInfo;

            if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
            {
                return;
            }

            Logger.Debug("Optera ready!");
            info.MessageReceiver.OnWarningCleared();
        }

        /// <summary>
        /// Paused streams ignore the drop entirely. Otherwise the stream is marked not playing,
        /// live streams report the error at once, and recorded playback may first try to restart
        /// itself.
        /// </summary>
        private async void NetworkDown(VideoEventArgs<VideoEvent> args)
        {
            VideoInfo info = args.VideoInfo;

            if (info.RecoveryPlayParameter.IsPaused())
            {
                return;
            }

            info.IsPlaying = false;

            if (info.RecoveryPlayParameter.IsLive())
            {
                await SendNetworkDown(info);
            }
            else
            {
                await PlaybackNetworkDown(args);
            }
        }

        /// <summary>
        /// IsPlaying is read at send time, so a VideoOut that arrived meanwhile suppresses the
        /// error; returns the receiver's OnError task so callers can await delivery.
        /// </summary>
        private static Task SendNetworkDown(VideoInfo info)
        {
            var message =
                new BasicStreamErrorMessage(info, StreamError.NetworkDown);

            //if we are already recovered don't send the error.  This can happen when we jumpstart a faraway stream a few times.
            if (info.IsPlaying)
            {
                return Task.CompletedTask;
            }

            if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
            {
                return Task.CompletedTask;
            }

            Log.Debug($"Network error report sent for video {info.VideoId}.");
            return info.MessageReceiver.OnError(message);
        }

        private Task PlaybackNetworkDown(VideoEventArgs<VideoEvent> args)
        {
            VideoInfo info = args.VideoInfo;
            PlayParameter recoveryPlayParameter = info.RecoveryPlayParameter;

            // Only playback that is close to live by the injected clock and not paused is
            // restarted; any other playback position reports the network error directly.
            if (recoveryPlayParameter.IsCloseToLive(_clock) && !recoveryPlayParameter.IsPaused())
            {
                return JumpStartCloseToLiveStream(args);
            }

            return SendNetworkDown(info);
        }

        /// <summary>
        /// Timing: a 250 ms wait, then up to 4 VideoPlay calls each followed by 500 ms, about 2.25
        /// s plus play time in all. The loop does not check IsPlaying, so all four plays run unless
        /// recovery turns Unrecoverable; a VideoOut during that time only prevents the synthetic
        /// end of stream.
        /// </summary>
        private async Task JumpStartCloseToLiveStream(VideoEventArgs<VideoEvent> args)
        {
            VideoInfo info = args.VideoInfo;

            await Task.Delay(250); //wait a full frame to make sure there's no EOS notification

            const int JUMPSTART_ATTEMPTS = 4;
            for (int i = 0; i < JUMPSTART_ATTEMPTS; i++)
            {
                // Stops retrying once recovery is marked Unrecoverable; the IsPlaying check after
                // the loop still decides whether end of stream is sent.
                if (info.RecoveryData.StreamRecoveryState ==
                    StreamRecoveryState.Unrecoverable)
                {
                    break;
                }

                try
                {
                    // Exceptions from a play attempt are logged and the next attempt still runs
                    // after the delay.
                    await Decoder.VideoPlay(info.VideoId, info.RecoveryPlayParameter);
                }
                catch (Exception ex) //Don't crash the app if there's an unhandled exception due to playing while watchdog is still recovering the stream.
                {
                    Log.DebugException(ex);
                }

                await Task.Delay(500);
            }
            
            //If we are out of attempts to recover.
            if (info.IsPlaying == false)
            {
                Log
                    .Debug($"No EOS received. Jumpstart of video {info.VideoId} failed after {JUMPSTART_ATTEMPTS} plays. Sending artificial EOS.");
                // Reuses the normal end-of-stream handler with the original args, so the receiver
                // gets the same EndOfStream error as for a real one.
                EndOfStreamError(args);
            }
        }

        /// <summary>
        /// Marks the stream stopped even when the recipient check fails; the task returned by
        /// OnError is not awaited here.
        /// </summary>
        private void EndOfStreamError(VideoEventArgs<VideoEvent> args)
        {
            VideoInfo info = args.VideoInfo;
            info.IsPlaying = false;

            if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
            {
                return;
            }

            var message = new BasicStreamErrorMessage(info, StreamError.EndOfStream);
            info.MessageReceiver.OnError(message);
        }

        /// <summary>
        /// Every mapped VxdError lands here and is sent as StreamError.Unknown; the specific code
        /// reaches the receiver only through the message's VideoInfo, not as the error value.
        /// </summary>
        private void PlayerError(VideoEventArgs<VxdError> args)
        {
            VideoInfo info = args.VideoInfo;
            info.IsPlaying = false;

            //The view model needs to know about the error in case it was caused by an unrecoverable error, but we
            //don't want a message recieved for our own Unsubscribe command, which is also long running.
            if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
            {
                return;
            }

            StreamError streamError = StreamError.Unknown;

            var message = new BasicStreamErrorMessage(info, streamError);
            info.MessageReceiver.OnError(message);
        }

        /// <summary>
        /// Maps each quality event to a level and sets IsSelfDowngraded: the two resume events and
        /// IFrameRestored clear it, GarbledStream and NetworkTerminated set it, and
        /// PrimaryVideoSustained sets it only when the video was not already Downgraded (Downgraded
        /// false gives true). Any other code leaves quality Unknown and the flag untouched.
        /// </summary>
        private void QualitySwitched(VideoEventArgs<VideoEvent> args)
        {
            VideoDegradedMessage.VideoQuality newQuality = VideoDegradedMessage.VideoQuality.Unknown;
            VideoInfo videoInfo = args.VideoInfo;
            switch (args.Data)
            {
                case VideoEvent.FullframeVideoResumed:
                    newQuality = VideoDegradedMessage.VideoQuality.FullFrame;
                    videoInfo.IsSelfDowngraded = false;
                    break;
                case VideoEvent.PrimaryVideoResumed:
                    newQuality = VideoDegradedMessage.VideoQuality.Primary;
                    videoInfo.IsSelfDowngraded = false;
                    break;
                case VideoEvent.PrimaryVideoSustained:
                    newQuality = VideoDegradedMessage.VideoQuality.Secondary;
                    videoInfo.IsSelfDowngraded = !videoInfo.Downgraded;
                    break;
                case VideoEvent.GarbledStream:
                    newQuality = VideoDegradedMessage.VideoQuality.IFrameOnly;
                    videoInfo.IsSelfDowngraded = true;
                    break;
                case VideoEvent.NetworkTerminated:
                    newQuality = VideoDegradedMessage.VideoQuality.Terminated;
                    videoInfo.IsSelfDowngraded = true;
                    break;
                case VideoEvent.IFrameRestored:
                    newQuality = VideoDegradedMessage.VideoQuality.Restored;
                    videoInfo.IsSelfDowngraded = false;
                    break;
                default:
                    break;
            }

            // Logged before the recipient check, so switches are recorded even for videos that no
            // longer take messages.
            Log.Debug($"Stream {videoInfo.VideoId} quality switched to {newQuality}.");

            if (!videoInfo.MessageReceiver.IsValidMessageRecipient(videoInfo.VideoId))
            {
                return;
            }

            var message = new VideoDegradedMessage(videoInfo, newQuality);
            videoInfo.MessageReceiver.OnDegraded(message);
        }

        /// <summary>
        /// Common send path for library errors and startup errors: marks the stream stopped, then
        /// checks the recipient against the message's StreamId rather than info.VideoId.
        /// </summary>
        private async Task SendErrorToReceiver(BasicStreamErrorMessage message)
        {
            VideoInfo info = message.Info;
            info.IsPlaying = false;
            IReceiveStreamMessages receiver = info.MessageReceiver;

            if (!receiver.IsValidMessageRecipient(message.StreamId))
            {
                return;
            }

            await receiver.OnError(message);
        }

        #endregion Event Handlers

        #region Unknown Video Handling

        private void StartUnknownVideoLoop()
        {
            // The token passed to Task.Run only stops the start if already cancelled; stopping a
            // running loop relies on the loop observing the token.
            Task.Run(UnknownErrorLoop, _unknownErrorLoopCancellationTokenSource.Token);
        }

        private async Task UnknownErrorLoop()
        {
            // Blocks until an error is queued; cancellation makes the enumeration throw
            // OperationCanceledException, which ends the task, while CompleteAdding ends it once
            // the queue is drained.
            foreach (UnknownStreamError error in _unknownVideoErrors.GetConsumingEnumerable(
                _unknownErrorLoopCancellationTokenSource.Token))
            {
                if (_unknownErrorLoopCancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                //Once the error is too old, assume it is not associated with any stream.
                while (_clock.GetCurrentInstant() - error.TimeOccurred < MAX_UNKNOWN_VIDEO_ERROR_AGE)
                {
                    // Unlike the direct callbacks, any non-null info counts here, including a
                    // VideoId of 0.
                    VideoInfo info = Decoder.GetVideoInfoByHandle(error.Handle);
                    if (info != null)
                    {
                        string logMessage = $"Raised error {error.Error} for ";
                        Logger.Debug(logMessage + $"{error.Handle}/{info.VideoId} out of band.");
                        // Dispatched through the error map as if it had arrived for a known video,
                        // with a fixed message text in place of the original.
                        Decoder_EventReceived(error.Error,
                            "unknown error", info, _errorDictionary);
                        break;
                    }

                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
        }

        #endregion Unknown Video Handling

        /// <summary>
        /// Cancels the loop first, then disposes the audio handler and completes and disposes the
        /// queue; queue exceptions are swallowed, ObjectDisposedException silently and others with
        /// a debug log.
        /// </summary>
        public void Dispose()
        {
            _unknownErrorLoopCancellationTokenSource.Cancel();
            AudioEventHandler?.Dispose();
            try
            {
                _unknownVideoErrors.CompleteAdding();
                _unknownVideoErrors.Dispose();
            }
            catch (ObjectDisposedException)
            {
                //Thrown when we CompleteAdding() and we are in the middle of calling Dispose().
                //We are finished so calling Dispose() is not a big deal.
            }
            catch (Exception ex) //Don't crash due to weirdness.
            {
                Log.DebugException(ex);
            }
        }

        #region Implementation of TombstoneEventInterface

        void TombstoneEventInterface.OnConnected(System.Net.IPAddress ip, int port)
        {
            Decoder.OnConnected();
        }

        void TombstoneEventInterface.OnDisconnected()
        {
            Decoder.OnDisconnected();
        }

        void TombstoneEventInterface.OnEvent(string msg, Event eventType, uint handle)
        {
            // Download-complete events and the numeric install code become an install status with
            // the first flag false (OnError passes true), but only when Decoder is the concrete
            // Decoder type; every event is logged afterwards.
            if (eventType == Event.TFW_DOWNLOAD_COMPLETE || (int)eventType == OLD_TFW_INSTALL_CODE)
            {
                (Decoder as Decoder)?.OnInstallComplete(new Decoder.UpdateInstallStatus(false, msg, eventType.ToString(), handle));
            }

            Logger.Debug($"Event={eventType}, handle={handle}, Message={msg}");
        }

        void TombstoneEventInterface.OnError(string errmsg, Error errorType, uint handle)
        {
            // Same install forwarding as OnEvent, flagged true; the error is logged at error level
            // whether forwarded or not.
            if (errorType == Error.TFW_DOWNLOAD_ERROR || (int)errorType == OLD_TFW_INSTALL_CODE)
            {
                (Decoder as Decoder)?.OnInstallComplete(new Decoder.UpdateInstallStatus(true, errmsg, errorType.ToString(), handle));
            }

            Logger.Error($"Error={errorType}, handle={handle}, Error={errmsg}");
        }

        void TombstoneEventInterface.OnVideoEvent(string message, VideoEvent eventType, uint handle)
        {
            // VideoEvent.None is dropped without logging.
            if (eventType == VideoEvent.None)
            {
                return;
            }
            // A handle counts as a live video only with info and a non-zero VideoId; otherwise the
            // export decoder gets the event if it owns the handle, and anything else is just
            // logged.
            var info = Decoder.GetVideoInfoByHandle(handle);
            if ((info != null) && (info.VideoId != 0))
            {
                Logger.Debug($"Received {eventType} event for video {info.VideoId}. msg={message}.");
                Decoder_EventReceived(eventType, message, info, _eventDictionary);
                return;
            }

            if (ExportDecoder?.OwnsHandle(handle) ?? false)
            {
                ExportDecoder.OnVideoEvent(eventType, handle);
                return;
            }

            Logger.Warn($"Received event for unknown video {eventType} for {handle} saying \"{message}\".");
            return;
        }

        void TombstoneEventInterface.OnVideoCellEvent(string msg, uint handle, VideoCellChange vcc) // NOSONAR
        {
            var info = Decoder.GetVideoInfoByHandle(handle);
            if ((info != null) && (info.VideoId != 0))
            {
                Logger.Debug($"Received VideoCellEvent for video {info.VideoId}. msg=\"{msg}\".");
                // The cell-change receiver is optional, and MessageReceiver is called here without
                // a recipient check.
                info.VideoCellChangeReceiver?.OnChange(vcc);
                var aspectRatio = 0.0;
                if (vcc.Size.Height != 0)
                {
                    // Width over height, e.g. 1920x1080 gives about 1.778; a zero height sends 0.0
                    // instead of dividing by zero.
                    aspectRatio = (double)vcc.Size.Width / vcc.Size.Height;
                }
                info.MessageReceiver.OnVideoCellChange(aspectRatio);
            }
            else
            {
                Logger.Warn($"Received event for unknown video for {handle} saying \"{msg}\".");
            }
        }

        void TombstoneEventInterface.OnVxdError(string message, VxdError data, uint handle)
        {
            if (data == VxdError.None)
            {
                return;
            }

            VideoInfo info = Decoder.GetVideoInfoByHandle(handle);
            if ((info != null) && (info.VideoId != 0))
            {
                Logger.Debug($"Received {data} event for video {info.VideoId}. msg={message.RemoveWhitespace()}.");
                Decoder_EventReceived(data, message, info, _errorDictionary);
                return;
            }

            // Unlike video events, an unresolved error falls through: export-owned handles return
            // early, otherwise the audio handler sees it if present, and either way it is then
            // logged and queued for the out-of-band loop.
            if (ExportDecoder?.OwnsHandle(handle) ?? false)
            {
                ExportDecoder.OnVxdError(message, data, handle);
                return;
            }
            else if(AudioEventHandler != null) 
            {
                AudioEventHandler.OnVxdError(message, data, handle);
            }

            Logger.Warn($"Received event for unknown video {data} for {handle} saying \"{message}\".");

            // Stamped with the current clock time so the loop can age it out after
            // MAX_UNKNOWN_VIDEO_ERROR_AGE.
            _unknownVideoErrors.Add(new UnknownStreamError(data, handle, _clock.GetCurrentInstant(), message));
            Logger.Debug($"Added unknown error {data} to out of band queue for {handle}." +
                $" {_unknownVideoErrors.Count} cached.");
        }

        void TombstoneEventInterface.OnVxdRtspError(uint handle, RtspError error)
        {
            VideoInfo info = Decoder.GetVideoInfoByHandle(handle);
            // RTSP errors for unresolved handles, or with a VideoId of zero or below, are dropped
            // without logging.
            if ((info == null) || (info.VideoId <= 0))
            {
                return;
            }
            var message = new RtspErrorMessage(info, error);

            // Goes through SendErrorToReceiver, so the stream is marked stopped before the
            // recipient check.
            SendErrorToReceiver(message).RunAsync();
        }

        void TombstoneEventInterface.OnVxdHttpError(uint handle, HttpError error)
        {
            VideoInfo info = Decoder.GetVideoInfoByHandle(handle);
            if ((info == null) || (info.VideoId <= 0))
            {
                // Same rule as for RTSP errors: unresolved handles or non-positive ids are dropped
                // silently.
                return;
            }
            var message = new HttpErrorMessage(info, error);

            SendErrorToReceiver(message).RunAsync(); //If we have the error need to return it to the VM.
        }

        void TombstoneEventInterface.OnVxdStreamError(uint handle, elnoVex.Errors.StreamError error)
        {
            VideoInfo info = Decoder.GetVideoInfoByHandle(handle);
            // Stream errors carry their code and debug info into the message; unresolved handles
            // go to the export decoder only, with nothing logged otherwise.
            if ((info != null) && (info.VideoId > 0))
            {
                var message = new StreamErrorMessage(info, error.ErrorCode, error.DebugInfo);
                SendErrorToReceiver(message).RunAsync();
                return;
            }

            if (ExportDecoder?.OwnsHandle(handle) ?? false)
            {
                ExportDecoder.OnVxdStreamError(handle, error);
            }
        }

        void TombstoneEventInterface.OnVideoElementData(uint streamHandle, uint elementId, byte[] data)
        {
            // Only the payload is passed on; stream handle and element id are not used.
            Decoder.VideoElementDataReceived(data);
        }

        void TombstoneEventInterface.OnAudioEvent(string msg, AudioEvent id, uint handle)
        {
            AudioEventHandler?.OnAudioEvent(msg, id, handle);
        }

        void TombstoneEventInterface.OnUnlocked(System.Net.IPAddress ip, int port)
        {
            Logger.Info($"Unlocked: Port={port}");
        }

        void TombstoneEventInterface.OnLocked(System.Net.IPAddress ip, int port)
        {
            Logger.Info($"Locked: Port={port}");
        }
        #endregion

        #region Implementation of DecoderProviderInterface
        /// <summary>
        /// Known videos get the timestamp pushed as a StreamTime keyed by VideoId, and here a
        /// VideoId of 0 still counts. A NullReferenceException raised inside is logged with the
        /// same warning as a missing handle.
        /// </summary>
        public void OnTimestamp(uint handle, long timeInMs)
        {
            try
            {
                var info = Decoder.GetVideoInfoByHandle(handle);
                if (info != null)
                {
                    var stmTime = new StreamTime(info.VideoId, timeInMs);
                    TimestampProvider.Push(stmTime);
                }
                else if(ExportDecoder?.OwnsHandle(handle) ?? false)
                {
                    ExportDecoder.OnTimestamp(handle, timeInMs);
                }
                else
                {
                    Logger.Warn($"No video with handle {handle}. Could not publish timestamp.");
                }
            }
            catch (NullReferenceException)
            {
                Logger.Warn($"No video with handle {handle}. Could not publish timestamp.");
            }
        }

        /// <summary>
        /// A missing handle is handled by the catch: a null info throws at the first property set
        /// and is logged as a warning. A self-blocked stream first reports rebuffering, reading
        /// timeInMs as milliseconds since the Unix epoch; the percentage is stored and sent on
        /// every call.
        /// </summary>
        public void OnBuffering(uint handle, long timeInMs, int percentFull, bool selfBlocked)
        {
            try
            {
                var info = Decoder.GetVideoInfoByHandle(handle);
                info.BufferingPercent = percentFull;
                if (selfBlocked)
                {
                    Logger.Info($"Stream {handle} is behind and needs to re-buffer");
                    info.MessageReceiver.OnRebufferingStarted(Instant.FromUnixTimeMilliseconds(timeInMs));
                }
                Logger.Info($"Stream {handle} is buffering @ timestamp {timeInMs}ms: {percentFull}%");
                info.MessageReceiver.OnBufferingPercentChange(percentFull);
            }
            catch (NullReferenceException)
            {
                Logger.Warn($"No video with handle {handle}. Could not control buffering.");
                //nothing to do
            }
        }

        #endregion

        /// <summary>
        /// Startup failures use the same send path, so the stream is marked not playing and the
        /// caller can await delivery.
        /// </summary>
        public Task OnVideoAddError(VideoInfo info, Status status)
        {
            var message = new StreamStartupErrorMessage(info, status);
            return SendErrorToReceiver(message);
        }

        public void OnVxdFileIOError(uint handle, FileIOError error)
        {
            // File I/O errors are only forwarded to export; without an export decoder they are
            // ignored.
            ExportDecoder?.OnVxdFileIOError(handle, error);
        }

        public void OnLineCountersChanged(uint handle, IList<string> changedCounterIds)
        {
            var info = Decoder.GetVideoInfoByHandle(handle);
            if ((info != null) && (info.VideoId != 0))
            {
                // ToList copies the ids, so later changes to the caller's list don't reach the
                // receiver.
                var countersIdsList = changedCounterIds.ToList();
                Logger.Info($"Received line counters changed message for stream {handle} which contains {changedCounterIds.Count} counter(s).");
                info.MessageReceiver.OnLineCountersChanged(countersIdsList);
            }
            else
            {
                Logger.Warn($"Received line counters changed message for stream {handle} which was ignored because the stream was not found.");
            }
        }
    }
}
