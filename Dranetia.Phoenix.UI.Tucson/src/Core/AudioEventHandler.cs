/*
 * Recovers audio streams after decoder errors and audio events by re-issuing a DeleteAdd with each
 * stream's last play parameter. Callbacks look up the stream model by decoder handle. A resolved
 * stream is recovered at once for stopped-playing errors, or through DelayedRecoveryManager after
 * a delay for a first-fill failure. An error whose handle does not yet resolve is queued, and a
 * background loop started in the constructor retries the lookup until the error grows too old.
 * Dispose cancels that loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using elnoVex;
using elnoVex.Errors;
using elnoVex.utils;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Core.Models;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Duration = NodaTime.Duration;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	public class AudioEventHandler : IAudioEventHandler, IDisposable
	{
		/// <summary>
		/// Passed to DelayedRecoveryManager as the wait between a first-fill failure and its
		/// recovery attempt.
		/// </summary>
		private static readonly TimeSpan RECOVERY_DELAY = TimeSpan.FromSeconds(1);
		/// <summary>
		/// How long UnknownErrorLoop keeps trying to match a queued error to a stream. With 2 s
		/// polls, an error at t=0 is checked at about 0, 2, … 28 s and then dropped.
		/// </summary>
		private static readonly Duration MAX_UNKNOWN_ERROR_AGE = Duration.FromSeconds(30);
		private readonly DelayedRecoveryManager _delayedRecoveryManager;
		private readonly IClock _clock;
		/// <summary>
		/// Filled by HandleVxdError and drained only by UnknownErrorLoop; the token source below is
		/// cancelled by Dispose to end that loop.
		/// </summary>
		private readonly BlockingCollection<UnknownStreamError> _unknownAudioErrors = new BlockingCollection<UnknownStreamError>();
		private readonly CancellationTokenSource _unknownErrorLoopCancellationTokenSource = new CancellationTokenSource();

		public AudioEventHandler(AudioDecoder decoder, ILogger logger, IClock clock, IScheduler scheduler)
		{
			_clock = clock;
			Logger = logger;
			Decoder = decoder;
			Scheduler = scheduler;
			_delayedRecoveryManager = new DelayedRecoveryManager(RECOVERY_DELAY, scheduler, logger);

			// The consumer loop starts immediately and runs until Dispose cancels its token.
			Task.Run(UnknownErrorLoop, _unknownErrorLoopCancellationTokenSource.Token);
		}

		public AudioDecoder Decoder { get; }

		private IScheduler Scheduler { get; }

		private ILogger Logger { get; }

		public void OnVxdError(String msg, VxdError error, UInt32 handle)
		{
			HandleVxdError(msg, error, handle);
		}

		public void OnAudioEvent(string msg, AudioEvent eventId, UInt32 handle)
		{
			var audioStream = Decoder.GetAudioModelByHandle(handle);
			if (audioStream == null)
			{
				Logger.Warn($@"Received {eventId} for unknown audio stream with handle {handle}.");
				return;
			}

			// Only a first-fill failure triggers recovery, through the delayed path in
			// NetworkError. AUDIO_UNMUTED is dropped silently and any other event is just logged.
			if (eventId == AudioEvent.FIRST_AUDIO_FILL_FAILED)
			{
				NetworkError(audioStream);
			}
			else if (!IgnoreErrorEvents.Contains(eventId))
			{
				Logger.Info($@"Audio event {eventId} was not handled.");
			}
		}

		private void HandleVxdError(string message, VxdError error, uint handle)
		{
			// Errors outside StoppedPlayingErrors are only logged; the listed ones mean the stream
			// stopped and must be re-added.
			if (!StoppedPlayingErrors.Contains(error))
			{
				Logger.Warn($@"Received unhandled error, {error}.");
				return;
			}

			var audioStream = Decoder.GetAudioModelByHandle(handle);

			// A model with Id 0 is treated like a missing one and queued for the out-of-band loop.
			if (audioStream != null && audioStream.Id != 0)
			{
				Logger.Debug($@"Received {error} for audio stream {audioStream.Id}. msg={message}.");
				audioStream.IsPlaying = false;

				// Unlike NetworkError, recovery here is attempted at once; it replays DeleteAdd
				// with the stream's last play parameter.
				var recovery = new StreamRecovery(audioStream, Scheduler, () => { Decoder.DeleteAdd(audioStream, audioStream.LastPlayParameter); });
				recovery.AttemptRecovery();
			}
			else
			{
				Logger.Warn($@"Received {error} for unknown audio stream {audioStream} with handle {handle} saying ""{message}"".");
				_unknownAudioErrors.Add(new UnknownStreamError(error, handle, _clock.GetCurrentInstant(), message));
				Logger.Debug($@"Added unknown audio error {error} to out of band queue for {handle}. {_unknownAudioErrors.Count} cached.");
			}
		}

		private void NetworkError(AudioModel audioStream)
		{
			// Speed 0 means the last request was a pause, so there is no playback to restore.
			if (audioStream.LastPlayParameter.Speed == 0)
			{
				return;
			}

			audioStream.IsPlaying = false;

			_delayedRecoveryManager.ScheduleRecovery(audioStream, new StreamRecovery(audioStream, Scheduler, () =>
			{
				Decoder.DeleteAdd(audioStream, audioStream.LastPlayParameter);
			}));
		}

		private async Task UnknownErrorLoop()
		{
			// Errors are handled one at a time, so while one waits for its handle, later queued
			// errors wait behind it. Cancelling the token ends the enumeration with an
			// OperationCanceledException.
			foreach (var error in _unknownAudioErrors.GetConsumingEnumerable(_unknownErrorLoopCancellationTokenSource.Token))
			{
				while (_clock.GetCurrentInstant() - error.TimeOccurred < MAX_UNKNOWN_ERROR_AGE)
				{
					var audioStreamModel = Decoder.GetAudioModelByHandle(error.Handle);
					if (audioStreamModel != null)
					{
						Logger.Debug($@"Raised error {error.Error} for " +
									 $@"{error.Handle}/{audioStreamModel.Id} out of band.");
						// Re-enters the normal error path now that the handle resolves, passing a
						// fixed message string.
						HandleVxdError("msg", error.Error, error.Handle);
						break;
					}

					await Task.Delay(TimeSpan.FromSeconds(2));
				}
			}
		}

		private static readonly List<VxdError> StoppedPlayingErrors = new List<VxdError>
		{
			VxdError.TIMEOUT_ERROR,
			VxdError.DISK_ERROR,
			VxdError.NETWORK_ERROR,
			VxdError.FIRST_FILL_FAILED
		};

		private static readonly List<AudioEvent> IgnoreErrorEvents = new List<AudioEvent>
		{
			AudioEvent.AUDIO_UNMUTED
		};

		public void Dispose()
		{
			_unknownErrorLoopCancellationTokenSource.Cancel();
		}
	}
}
