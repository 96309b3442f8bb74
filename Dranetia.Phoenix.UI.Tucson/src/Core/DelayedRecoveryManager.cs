/*
 * Schedules a stream recovery to run after a fixed delay and keeps at most one pending recovery
 * per stream Id. A new schedule for the same Id disposes the previous pending one, and
 * CancelRecovery removes and disposes it. When the delay elapses, the recovery is skipped if the
 * stream is playing again.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.UI.Tucson.Core.Models;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	internal class DelayedRecoveryManager
	{
		private readonly TimeSpan _reportDelay;
		private readonly IScheduler _scheduler;
		private readonly ILogger Logger;
		private readonly ConcurrentDictionary<int, IDisposable> _errorDictionary;

		public DelayedRecoveryManager(TimeSpan reportDelay, IScheduler scheduler, ILogger logger)
		{
			_reportDelay = reportDelay;
			_scheduler = scheduler;
			_errorDictionary = new ConcurrentDictionary<int, IDisposable>();
			Logger = logger;
		}

		public void ScheduleRecovery(StreamModel stream, StreamRecovery recovery)
		{
			var delayedCancellation = AddRecoveryToScheduler(stream, recovery);
			stream.RecoveryData.StreamRecoveryState = StreamRecoveryState.PotentialFailureDetected;

			// Example: two failures on stream 7 within the delay leave only the second scheduled,
			// because the first is disposed here.
			_errorDictionary.AddOrUpdate(stream.Id, delayedCancellation, (id, oldDelayedCancellation) =>
			{
				oldDelayedCancellation.Dispose();
				return delayedCancellation;
			});
		}
		
		public void CancelRecovery(StreamModel stream)
		{
			if (_errorDictionary.TryRemove(stream.Id, out var cancellation))
			{
				cancellation.Dispose();
			}
		}

		private IDisposable AddRecoveryToScheduler(StreamModel stream, StreamRecovery recovery)
		{
			return Scheduler.Schedule(_scheduler, _reportDelay, () => 
			{ 
				// Playback resumed during the delay, so no recovery is attempted.
				if (stream.IsPlaying)  
					return;
				
				Logger.Debug($@"Delayed recovery started for {stream.Id}.");
				recovery.AttemptRecovery();
			});
		}
	}
}
