/*
 * Drives one video stream across one or more decoders, keeping one VideoPiece per decoder IP in
 * _videoPieces. Handle routes each message to a remote decoder or the local decoder, then adds,
 * modifies or re-adds the video there; Handle, ClearOtherBatches and Delete all pass through the
 * same gate, so they do not overlap. Playback, overlay, rotation and quality commands fan out to
 * every piece through DoForAllDecoders and are awaited together. Rotation, downgrade, spinner and
 * overlay flags are stored so that videos added later by VideoAdd start in the same state.
 * LastRequestedPlayParameter, from the base class, records the latest play request and decides
 * when a live/playback transition is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Reactive;
using NodaTime;

using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Task = System.Threading.Tasks.Task;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
	/// <summary>
	/// Each decoder holds at most one piece, because pieces are keyed by decoder IP; play commands
	/// always act on every piece at once.
	/// </summary>
	public class VideoHandler : VideoHandlerBase
	{
		/// <summary>
		/// Set when Pause is called while the last request was live. While set, the next Play does
		/// a stop-and-transition instead of a plain play, and Queue becomes a paused Play. Play,
		/// StepForward and StepFrameForward clear it.
		/// </summary>
		bool            _isPausedLive;
		bool            _isDisposed;
		readonly ITucsonConfig      _configuration;
		/// <summary>
		/// Keyed by decoder IP, so a second message for the same decoder replaces that decoder's
		/// piece rather than adding another one.
		/// </summary>
		internal readonly IDictionary<string, VideoPiece> _videoPieces;
		readonly VideoConfiguration _videoConfiguration;
		readonly IClock _clock;
		/// <summary>
		/// Passed to every decoder on add; ListenForNextOut on it gives the tasks that step, queue
		/// and transition operations wait on.
		/// </summary>
		readonly NextOutReceiveStreamMessagesDecorator _messageReceiver;
		/// <summary>
		/// Completes after the first VideoAdd and is exposed as VideoAdded; Delete cancels it,
		/// which has no effect once it has completed.
		/// </summary>
		readonly TaskCompletionSource<bool> _initialVideoAdd;

		/// <summary>
		/// Starts from configuration, changes with Downgrade and Upgrade, and is passed to each
		/// later VideoAdd.
		/// </summary>
		bool                        _isDowngraded;
		VideoRotation               _rotation;
		bool                        _showSimpleMotionOverlay;
		bool                        _showAnalyticsDrawingOverlay;
		bool                        _showLatencyMeasurementTool;
		readonly VideoEndPoint      _endPoint;
		/// <summary>
		/// Last value given to ShowHideSpinner; it is sent to a decoder when that decoder gets its
		/// first piece.
		/// </summary>
		bool                        _spinnerIsShowing;
		/// <summary>
		/// Starts false and is set only by ConfigureDNNAnalyticsOverlays, while the four flags
		/// below also start from configuration.
		/// </summary>
		bool _showAdvancedAnalyticsActiveOverlays;
		bool _showAdvancedAnalyticsBoundingBoxes;
		bool _showAdvancedAnalyticsDetectionZones;
		bool _showAdvancedAnalyticsCountingLines;
		bool _showAdvancedAnalyticsCountingLineCounts;

		public override Task VideoAdded => _initialVideoAdd.Task;

		/// <summary>
		/// Created open. Handle, ClearOtherBatches and Delete wait on it and reopen it in finally.
		/// DisposeAsync sets it to null, hence the null-conditional calls.
		/// </summary>
		AsyncGate _gate = new AsyncGate(true);

        /// <summary>
        /// When initialPlayParameter is null, the base gets a live parameter built from
        /// Settings.Default.LiveBuffer.
        /// </summary>
        public VideoHandler(ITucsonConfig configuration,
            PlayParameter initialPlayParameter,
			IClock clock,
			VideoConfiguration videoConfiguration,
			IReceiveStreamMessages messageReceiver,
			VideoEndPoint endPoint)
            : base(initialPlayParameter ?? PlayParameter.CreateLivePlayParameter(Settings.Default.LiveBuffer))
		{
			_rotation = videoConfiguration.Rotation;
			_showSimpleMotionOverlay = videoConfiguration.ShowSimpleMotionOverlay;
			_showAnalyticsDrawingOverlay = videoConfiguration.ShowAnalyticsDrawingDataOverlay;
			_showLatencyMeasurementTool = videoConfiguration.ShowLatencyMeasurementTool;

            _clock = clock;
			_configuration = configuration;
			_videoPieces = new ConcurrentDictionary<string, VideoPiece>();
			_videoConfiguration = videoConfiguration;
			_messageReceiver = new NextOutReceiveStreamMessagesDecorator(messageReceiver);
			_initialVideoAdd = new TaskCompletionSource<bool>();
			_isDowngraded = videoConfiguration.IsDowngraded;

			_endPoint = endPoint;

			_showAdvancedAnalyticsBoundingBoxes = videoConfiguration.ShowAdvancedAnalyticsBoundingBoxes;
			_showAdvancedAnalyticsDetectionZones = videoConfiguration.ShowAdvancedAnalyticsDetectionZones;
			_showAdvancedAnalyticsCountingLines = videoConfiguration.ShowAdvancedAnalyticsCountingLines;
			_showAdvancedAnalyticsCountingLineCounts = videoConfiguration.ShowAdvancedAnalyticsCountingLineCounts;
		}

		public override event EventHandler Added;

		/// <summary>
		/// A recipient id found in Decoders is a remote decoder and uses the region's WindowId as
		/// layer. If the id instead matches a local monitor, the local decoder uses the video's
		/// WindowHWND. Any other recipient is ignored with a completed task.
		/// </summary>
		public override Task Handle(Message message, Guid batchId)
		{
            if(_configuration.Decoders.TryGetValue(message.RecipientId, out var decoder))
            {
                return Handle(decoder, message, batchId, message.Video.Region.WindowId);
            }

            if(_configuration.LocalDecoder.Monitors.Any(c => c.Id == message.RecipientId))
            {
                return Handle(_configuration.LocalDecoder, message, batchId, message.Video.WindowHWND);
            }

            return Task.CompletedTask;
		}

		async Task Handle(DecoderBase decoder, Message message, Guid batchId, int layerId)
		{
			if (decoder == null) {
				throw new ArgumentNullException(nameof(decoder));
			}
			// Checked again after the gate wait, because DisposeAsync can run while this call is
			// waiting.
			ThrowIfDisposed();
			await _gate.WaitForGateToOpen(TimeSpan.FromSeconds(5));
			ThrowIfDisposed();

			try {
				Task task;
				// With an existing piece, a local decoder whose window handle changed needs a
				// delete and re-add; any other decoder only gets its region and crop moved.
				// Without a piece, the video is added.
				if (_videoPieces.TryGetValue(decoder.IP, out var videoPiece)) {
					if (decoder is LocalDecoder && videoPiece.Video.WindowHWND != message.Video.WindowHWND) {
						task = SwitchHwnd(decoder as LocalDecoder, videoPiece.Video.Id, message, layerId);
					}
					else {
						task = videoPiece.Decoder.VideoModify(videoPiece.Video.Id, message.Video.Region, message.Video.CropRegion);
					}
				}
				else {
					task = VideoAdd(decoder, message, layerId);
				}
				// The piece is recorded before the decoder task is awaited, so the map already
				// shows the new region and batch while the add or modify is still running.
				AddOrUpdateVideoPiece(message, decoder, batchId);
				await task;
			}
			finally {
				_gate?.OpenGate();
			}
		}

		/// <summary>
		/// CallerMemberName puts the calling method's name in the debug log line.
		/// </summary>
		void ThrowIfDisposed([CallerMemberName] string caller = "Unknown")
		{
			if (_isDisposed) {
				Log.Debug(caller + " called on disposed VideoHandler");
				throw new ObjectDisposedException("VideoHandler");
			}
		}

		/// <summary>
		/// The delete is awaited first, so the video never exists on both windows at once.
		/// </summary>
		async Task SwitchHwnd(LocalDecoder decoder, int videoId, Message message, int newLayerId)
		{
			await decoder.VideoDelete(videoId);
			await VideoAdd(decoder, message, newLayerId);
		}

		/// <summary>
		/// Raised after each VideoAdd and Reset, and through the callback that
		/// TransitionBetweenLiveAndPlayback hands to the decoder.
		/// </summary>
		protected virtual Task OnAdded()
		{
			Added?.Invoke(this, EventArgs.Empty);
			return Task.CompletedTask;
		}

		/// <summary>
		/// The base versions wrap the endpoint's fixed strings; VideoAdd and Reset await whichever
		/// version is in effect.
		/// </summary>
		protected virtual Task<string> PrimaryUri => Task.FromResult(_endPoint.PrimaryUri);

		protected virtual Task<string> StepDownUri => Task.FromResult(_endPoint.StepDownUri);

		protected virtual Task<string> MetadataUri => Task.FromResult(_endPoint.MetadataUri);

		async Task VideoAdd(DecoderBase decoder, Message message, int layerId)
		{
			ThrowIfDisposed();
			var primaryUri = await PrimaryUri;
			var stepDownUri = await StepDownUri;
			var metadataUri = await MetadataUri;

			// Only adds after the first one refresh RequestTime; the first add uses the time
			// already held in the play parameter.
			if (_initialVideoAdd.Task.IsCompleted) {
				LastRequestedPlayParameter.RequestTime = _clock.GetCurrentInstant();
			}
            await decoder.VideoAdd(message.Video.Id,
                                   primaryUri,                
                                   stepDownUri,
                                   metadataUri,
                                   message.Video.Region,
                                   layerId,
                                   LastRequestedPlayParameter,
                                   _isDowngraded,
                                   _videoConfiguration,
                                   _messageReceiver,
                                   Imageable != null ? Imageable.VideoCellChangeHandler : new NullVideoCellChangeReceiver(),
                                   (int)_rotation);
            // The stored flags are reapplied to the new video, so it matches what the Show methods
            // already set on the existing pieces.
            if (_showSimpleMotionOverlay) {
                await decoder.ShowSimpleMotionOverlay(message.Video.Id, true);
            }
            if (_showAnalyticsDrawingOverlay)
            {
                await decoder.ShowAnalyticsDrawingDataOverlay(message.Video.Id, true);
            }
            if (_showLatencyMeasurementTool) {
                await decoder.ShowLatencyMeasurementTool(message.Video.Id, true);
            }

            // Nothing is sent when all five flags are false.
            if (_showAdvancedAnalyticsActiveOverlays ||
                _showAdvancedAnalyticsBoundingBoxes ||
                _showAdvancedAnalyticsDetectionZones ||
                _showAdvancedAnalyticsCountingLines ||
                _showAdvancedAnalyticsCountingLineCounts) 
            {
                await decoder.ConfigureDNNAnalyticsOverlays(message.Video.Id,
                                                            _showAdvancedAnalyticsActiveOverlays,
                                                            _showAdvancedAnalyticsBoundingBoxes,
                                                            _showAdvancedAnalyticsDetectionZones,
                                                            _showAdvancedAnalyticsCountingLines,
                                                            _showAdvancedAnalyticsCountingLineCounts);
            }

            // Only the first add completes VideoAdded; later adds skip this step and only raise
            // Added.
            if (!_initialVideoAdd.Task.IsCompleted) {
				_initialVideoAdd.TrySetResult(true);
			}
			await OnAdded();
		}

		/// <summary>
		/// An existing entry is removed and replaced, so the piece takes the new region and batch
		/// id. Only a decoder seen for the first time gets the spinner state, and that call is
		/// started without being awaited. OnMonitorListChanged fires on every call.
		/// </summary>
		void AddOrUpdateVideoPiece(Message message, DecoderBase decoder, Guid batchId)
		{
			if (_videoPieces.ContainsKey(decoder.IP)) {
				_videoPieces.Remove(decoder.IP);
			}
			else {
				decoder.ShowHideSpinner(message.Video.Id, _spinnerIsShowing).RunAsync();
			}
			var piece = new VideoPiece(message.Video, decoder, message.Video.Region, batchId);
			_videoPieces.Add(decoder.IP, piece);
			OnMonitorListChanged();
		}

		/// <summary>
		/// Drops each piece whose batch id differs from currentBatchId. For example, with pieces
		/// from batches A and B, ClearOtherBatches(B) removes and deletes the A pieces. Removing
		/// entries while enumerating is allowed on the ConcurrentDictionary, and all the decoder
		/// deletes run in parallel before the gate reopens.
		/// </summary>
		public override async Task ClearOtherBatches(Guid currentBatchId)
		{
			await _gate?.WaitForGateToOpen(TimeSpan.FromMinutes(1));
			try {
				var tasks = new List<Task>();
				foreach (var pair in _videoPieces) {
					var otherBatch = pair.Value;
					if (otherBatch.BatchId != currentBatchId) {
						var decoder = otherBatch.Decoder;
						var videoId = otherBatch.Video.Id;

						_videoPieces.Remove(decoder.IP);
						OnMonitorListChanged();

						if (!_videoPieces.Values.Any(c => c.Decoder.IP == decoder.IP)) {
							tasks.Add(Delete(decoder, videoId));
						}
					}
				}

				await Task.WhenAll(tasks);
			}
			finally {
				_gate?.OpenGate();
			}
		}

		/// <summary>
		/// Deletes the video on every decoder, then empties the map, cancels VideoAdded if it is
		/// still pending and runs the base Delete, all inside the gate.
		/// </summary>
		public override async Task Delete()
		{
			await _gate.WaitForGateToOpen(TimeSpan.FromMinutes(1));
			try {
				await _videoPieces.Values.ForEachTask(videoPiece => Delete(videoPiece.Decoder, videoPiece.Video.Id));
				_videoPieces.Clear();
				Log.Debug("Cancelling video add task in case it's still running.");
				_initialVideoAdd.TrySetCanceled();
				await base.Delete();
			}
			finally {
				_gate?.OpenGate();
			}
		}

		Task Delete(DecoderBase decoder, int videoId)
		{
			return decoder.VideoDelete(videoId);
		}

		/// <summary>
		/// The flag is set first, so any later Handle or VideoAdd throws. The gate is disposed only
		/// after the base dispose finishes.
		/// </summary>
		public override async Task DisposeAsync()
		{
			_isDisposed = true;
			await base.DisposeAsync();
			_gate?.Dispose();
			_gate = null;
		}

		/// <summary>
		/// Only the first piece is consulted; the result is null when there are no pieces.
		/// </summary>
		public override VideoDetail GetVideoDetail()
		{
			var firstPiece = _videoPieces.Values.FirstOrDefault();
			return firstPiece?.Decoder.GetVideoInfo(firstPiece.Video.Id);
		}

		public override Task UpdateVideoInformation(CancellationToken cancellationToken)
		{
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.UpdateVideoDetail(videoPiece.Video.Id, cancellationToken));
		}

		public override Task Play(PlayParameter param, bool waitForVideoOut = false)
		{
			return PlayInternal(param, waitForVideoOut);
		}

		/// <summary>
		/// A plain VideoPlay is used only when not paused from live and param needs no transition
		/// from the previous request. Otherwise every decoder stops and transitions. The check runs
		/// before LastRequestedPlayParameter is updated, so it compares against the old request.
		/// Example: Pause while live, then Play: _isPausedLive is true, so doStep is false and a
		/// transition follows.
		/// </summary>
		Task PlayInternal(PlayParameter param, bool waitForVideoOut = false)
		{
			var doStep = !_isPausedLive && !param.IsPlayTransitionNeeded(LastRequestedPlayParameter);
			_isPausedLive = false;
			LastRequestedPlayParameter.Update(param);

			if (doStep) {
				if (waitForVideoOut) {
					// The listener is created before the play calls start, so the returned task
					// also waits for the next output after them.
					var task = GetWaitForNextOutTask(_messageReceiver);
					return Task.WhenAll(DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoPlay(videoPiece.Video.Id, param)), task);
				}

				return DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoPlay(videoPiece.Video.Id, param));
			}

			return DoForAllDecoders(videoPiece => TransitionBetweenLiveAndPlayback(param, videoPiece));
		}

		/// <summary>
		/// The next-out task is taken before the stop and handed to VideoTransition, together with
		/// a callback that raises Added.
		/// </summary>
		async Task TransitionBetweenLiveAndPlayback(PlayParameter param, VideoPiece videoPiece)
		{
			ThrowIfDisposed();
			var decoder = videoPiece.Decoder;
			var videoId = videoPiece.Video.Id;
			var outTask = GetWaitForNextOutTask(_messageReceiver);
			await decoder.VideoStop(videoId);
			await decoder.VideoTransition(videoId, param, outTask, () => OnAdded());
		}

		public override Task SetLowLatencyMode(bool isLowLatency)
		{
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.SetLowLatencyMode(videoPiece.Video.Id, isLowLatency));
		}

		public override Task Pause(Instant time)
		{
			// Using |= keeps the flag set across repeated pauses until a play or step clears it.
			_isPausedLive |= LastRequestedPlayParameter.IsLive();
			LastRequestedPlayParameter.Anchor = time;
			LastRequestedPlayParameter.DecoderOperation = DecoderOperation.Paused;

			// Read after Anchor and DecoderOperation are set but before Speed is zeroed. When it
			// is true, nothing is sent to the decoders.
			var wasPaused = LastRequestedPlayParameter.IsPaused();
			LastRequestedPlayParameter.Speed = 0.0;

			if (wasPaused) {
				return Task.CompletedTask;
			}

			// A pause from live needs a transition with a fresh request time; a pause during
			// playback only pauses each decoder.
			if (_isPausedLive) {
				LastRequestedPlayParameter.RequestTime = _clock.GetCurrentInstant();
				return DoForAllDecoders(videoPiece => TransitionBetweenLiveAndPlayback(LastRequestedPlayParameter, videoPiece));
			}

			return DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoPause(videoPiece.Video.Id));
		}

		public override async Task Reset()
		{
			// The request time is refreshed before the URIs are awaited. Reset throws only when
			// both the primary and step-down URIs are empty; an empty metadata URI is passed on as
			// it is.
			LastRequestedPlayParameter.RequestTime = _clock.GetCurrentInstant();
			ThrowIfDisposed();
			var primaryUri = await PrimaryUri;
			var primaryUriString = primaryUri?.ToString();
			var secondaryUri = await StepDownUri;
			var secondaryUriString = secondaryUri?.ToString();
			var metadataUri = await MetadataUri;
			var metadataUriString = metadataUri?.ToString();
			if(string.IsNullOrEmpty(primaryUriString) && string.IsNullOrEmpty(secondaryUriString)) {
				throw new ArgumentNullException(nameof(primaryUri));
			}
			await DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoDeleteAdd(videoPiece.Video.Id, LastRequestedPlayParameter, primaryUriString, secondaryUriString, metadataUriString));
			await OnAdded();
		}

		/// <summary>
		/// Adapts a non-generic action to the generic overload by returning Unit.Default.
		/// </summary>
		Task DoForAllDecoders(Func<VideoPiece, Task> action)
		{
			return DoForAllDecoders(async p =>
			{
				await action(p);
				return Unit.Default;
			});
		}

		/// <summary>
		/// Each action starts in turn over the current values. With no pieces, the result is a
		/// completed empty array.
		/// </summary>
		Task<T[]> DoForAllDecoders<T>(Func<VideoPiece, Task<T>> action)
		{
			var pieces = _videoPieces.Values;
			var tasks = new List<Task<T>>();
			foreach (var piece in pieces) {
				var task = action(piece);
				tasks.Add(task);
			}

			return Task.WhenAll(tasks);
		}

		public override Task EnableDisableLiveTimestamp(bool enable)
		{
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.EnableLiveTimestamp(videoPiece.Video.Id, enable));
		}

		public override Task ShowHideSpinner(bool show)
		{
			_spinnerIsShowing = show;
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.ShowHideSpinner(videoPiece.Video.Id, show));
		}

		/// <summary>
		/// True when at least one piece is on a decoder of kind Local.
		/// </summary>
		public override bool IsDisplayedLocally
		{
			get {
				var isDisplayedLocally = false;
				foreach (var videoPiece in _videoPieces.Values) {
					if (videoPiece.Decoder.DecoderKind == DecoderKind.Local) {
						isDisplayedLocally = true;
						break;
					}
				}

				return isDisplayedLocally;
			}
		}

		/// <summary>
		/// True when at least one piece is on a decoder of kind Tombstone.
		/// </summary>
		public override bool IsDisplayedOnEnhancedDecoder => _videoPieces.Values.Any(p => p.Decoder.DecoderKind == DecoderKind.Tombstone);

		/// <summary>
		/// True when any decoder reports its video as self-downgraded; pieces with no info are
		/// skipped.
		/// </summary>
		public override bool IsSelfDowngraded
		{
			get {
				var isSelfDowngraded = false;
				foreach (var videoPiece in _videoPieces.Values) {
					var info = videoPiece.Decoder.GetVideoInfo(videoPiece.Video.Id);
					if (info != null && info.IsSelfDowngraded) {
						isSelfDowngraded = true;
						break;
					}
				}

				return isSelfDowngraded;
			}
        }

        /// <summary>
        /// The lowest percentage across pieces wins: pieces at 40 and 75 give 40. With no pieces,
        /// or no info from any of them, the result is 100.
        /// </summary>
        public override int BufferingPercent
        {
            get
            {
                int percent = 100;

                foreach (var videoPiece in _videoPieces.Values)
                {
                    var info = videoPiece.Decoder.GetVideoInfo(videoPiece.Video.Id);
                    if (info != null)
                    {
                        percent = Math.Min(percent, info.BufferingPercent);
                    } 
                }

                return percent;
            }
        }

		/// <summary>
		/// Records a zero-speed StepForward request that keeps the previous Initiated value, then
		/// waits for both the decoder calls and the next output.
		/// </summary>
		public override Task StepForward(Instant anchor)
		{
			_isPausedLive = false;
			LastRequestedPlayParameter.Update(new PlayParameter(0.0, anchor, LastRequestedPlayParameter.Initiated, DecoderOperation.StepForward));
			var task = GetWaitForNextOutTask(_messageReceiver);
			return Task.WhenAll(DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoStepForward(videoPiece.Video.Id, anchor)), task);
		}

		/// <summary>
		/// Unlike StepForward, this leaves LastRequestedPlayParameter unchanged.
		/// </summary>
		public override Task StepFrameForward()
		{
			_isPausedLive = false;
			var task = GetWaitForNextOutTask(_messageReceiver);
			return Task.WhenAll(DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoStepFrameForward(videoPiece.Video.Id)), task);
		}

		/// <summary>
		/// Goes through Queue with the current time as the request time, so the no-change checks
		/// there also apply to it.
		/// </summary>
		public override Task StepBackward(Instant anchor)
		{
			var param = new PlayParameter(0, anchor, _clock.GetCurrentInstant(), DecoderOperation.StepBackward);
			return Queue(param);
		}

		/// <summary>
		/// First() throws when there are no pieces; only the first decoder takes the snapshot.
		/// </summary>
		public override Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelToken)
		{
			var piece = _videoPieces.Values.First();
			return piece.Decoder.VideoSnapshot(piece.Video.Id, cancelToken);
		}

		/// <summary>
		/// The base overlay and the decoder overlays are updated in parallel.
		/// </summary>
		public override Task SetOverlayVisibility(bool isOverlayVisible, bool useFilledBackground = true)
		{
			return Task.WhenAll(
				base.SetOverlayVisibility(isOverlayVisible, useFilledBackground),
				DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoOverlay(videoPiece.Video.Id, isOverlayVisible, useFilledBackground))
			);
		}

		public override Task<Functional.Option.Option<VideoStatistics>> GetVideoStats(bool outputToLog = true)
		{
			var videoPiece = _videoPieces.Values.FirstOrDefault();
			// With no pieces, an empty default Option is returned instead of calling a decoder.
			return videoPiece == null ? Task.FromResult(default(Functional.Option.Option<VideoStatistics>)) : videoPiece.Decoder.GetVideoStats(videoPiece.Video.Id, outputToLog);
		}

		public override Task Downgrade()
		{
			return SetDowngradeState(true);
		}

		public override Task Upgrade()
		{
			return SetDowngradeState(false);
		}

		Task SetDowngradeState(bool downgrade)
		{
			// Stored before the decoders are called, so later VideoAdd calls use the new quality.
			_isDowngraded = downgrade;
			return DoForAllDecoders(p => p.Decoder.VideoSetQuality(p.Video.Id, downgrade));
		}

		public override Task RestoreQuality()
		{
			return DoForAllDecoders(p => p.Decoder.VideoRestoreQuality(p.Video.Id));
		}
		
		public override Task Rotate(VideoRotation rotation)
		{
			// Stored as well, so later VideoAdd calls pass the new rotation as an int.
			_rotation = rotation;

            // Pass the rotation to the window if one is directly underneath this video handle.
            // This will allow the window to reset the effective region in the event of a resize before the rotation can be applied.
            if (Imageable != null)
            {
                Imageable.SetRotation(rotation);
            }

			return DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoRotate(videoPiece.Video.Id, (int)rotation));
		}

		public override Task ShowSimpleMotionOverlay(bool show)
		{
			// Stored so that videos added later show the same overlay state; the same holds for
			// the next two methods.
			_showSimpleMotionOverlay = show;
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.ShowSimpleMotionOverlay(videoPiece.Video.Id, show));
		}

		public override Task ShowAnalyticsDrawingDataOverlay(bool show)
		{
			_showAnalyticsDrawingOverlay = show;
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.ShowAnalyticsDrawingDataOverlay(videoPiece.Video.Id, show));
		}

		public override Task ShowLatencyMeasurementTool(bool show)
		{
			_showLatencyMeasurementTool = show;
			return DoForAllDecoders(videoPiece => videoPiece.Decoder.ShowLatencyMeasurementTool(videoPiece.Video.Id, show));
		}

		/// <summary>
		/// When every decoder succeeds, the first decoder's response is returned. Otherwise a
		/// single failed response is built for request.Id, with all result messages joined by
		/// newlines.
		/// </summary>
		public override async Task<Response> SendData(Request request)
		{
			var response = await DoForAllDecoders(videoPiece => videoPiece.Decoder.VideoElementControl(videoPiece.Video.Id, request));
			if (response.All(p => p.Result.Success))
				return response.First();

			var errorString = string.Join(Environment.NewLine, response.Select(p => p.Result.Message));
			var result = ActionResult.CreateBuilder().SetSuccess(false).SetMessage(errorString).Build();
			return Response.CreateBuilder().SetId(request.Id).SetResult(result).Build();
		}

		public override Task Queue(PlayParameter param)
		{
			// While paused from live, the queue request turns into a zero-speed Play that waits
			// for output. This changes Speed on the caller's param object.
			if (_isPausedLive) {
				param.Speed = 0;
				return Play(param, true);
			}
			// In this case and the next one, the method returns early and
			// LastRequestedPlayParameter is left unchanged.
			if (param.Anchor == LastRequestedPlayParameter.Anchor &&
				param.Speed == LastRequestedPlayParameter.Speed &&
				param.ResumeSpeed == LastRequestedPlayParameter.ResumeSpeed &&
				LastRequestedPlayParameter.DecoderOperation != DecoderOperation.Paused) {
				// No change in parameters, no need to fake a request.
				return Task.CompletedTask;
			}
			if (param.ResumeSpeed == 1 && LastRequestedPlayParameter.Speed == 0 && param.Anchor == LastRequestedPlayParameter.Anchor && LastRequestedPlayParameter.DecoderOperation != DecoderOperation.Paused) {
				// This is a small change (speed 0 -> 1) that don't need any "fake" request so no need to do anything here.
				return Task.CompletedTask;
			}
			LastRequestedPlayParameter.Update(param);

			// Each decoder's queue call is paired with its own next-out listener.
			return DoForAllDecoders(p =>
			{
				var task = GetWaitForNextOutTask(_messageReceiver);
				return Task.WhenAll(p.Decoder.VideoQueue(p.Video.Id, param), task);
			});
		}

		/// <summary>
		/// Entering a gap changes nothing; leaving it does a full Reset.
		/// </summary>
		public override Task EnterGap()
		{
			return Task.CompletedTask;
		}

		public override Task ExitGap()
		{
			return Reset();
		}

		/// <summary>
		/// Stops the video on each decoder without touching LastRequestedPlayParameter.
		/// </summary>
		public override Task Stop()
		{
			return DoForAllDecoders(p => p.Decoder.VideoStop(p.Video.Id));
		}

		public override Task NotifyPtzStartedOrStopped(bool started, Instant eventTime)
		{
			return DoForAllDecoders(p => p.Decoder.NotifyPtzStartedOrStopped(p.Video.Id, started, eventTime));
		}

		/// <summary>
		/// With no pieces, no output can come, so a completed task stops callers from waiting
		/// forever.
		/// </summary>
		Task GetWaitForNextOutTask(NextOutReceiveStreamMessagesDecorator receiver)
		{
			if (_videoPieces.Count <= 0)
				return Task.CompletedTask;
			return receiver.ListenForNextOut();
		}

		/// <summary>
		/// Only non-null arguments overwrite the stored flags used by later adds. The raw nullable
		/// values, not the stored flags, are what each decoder receives.
		/// </summary>
		public override Task ConfigureDNNAnalyticsOverlays(bool? showActiveOverlays,
                                                           bool? showBoundingBoxes,
                                                           bool? showDetectionZones,
                                                           bool? showCountingLines,
														   bool? showCountingLineCounts)
		{
			if (showActiveOverlays.HasValue) {
				_showAdvancedAnalyticsActiveOverlays = showActiveOverlays.Value;
			}
			if(showBoundingBoxes.HasValue) {
				_showAdvancedAnalyticsBoundingBoxes = showBoundingBoxes.Value;
			}
			if(showDetectionZones.HasValue) {
				_showAdvancedAnalyticsDetectionZones = showDetectionZones.Value;
			}
			if(showCountingLines.HasValue) {
				_showAdvancedAnalyticsCountingLines = showCountingLines.Value;
			}
			if(showCountingLineCounts.HasValue) {
				_showAdvancedAnalyticsCountingLineCounts = showCountingLineCounts.Value;
			}

			return DoForAllDecoders(videoPiece =>
				videoPiece.Decoder.ConfigureDNNAnalyticsOverlays(videoPiece.Video.Id,
																 showActiveOverlays,
																 showBoundingBoxes,
																 showDetectionZones,
																 showCountingLines,
																 showCountingLineCounts));
		}
	}
}
