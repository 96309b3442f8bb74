/*
 * Handles commands while a clip is playing: pause, rate change and seek, plus position reports
 * from the video, which it turns into a fraction of the clip duration. A one-slot semaphore keeps
 * seeks and position handling apart. A seek holds the semaphore and releases it through
 * FireInASecond, and position reports only try the semaphore without waiting, so any report that
 * arrives while it is held is dropped. When the end is reported, the state pauses, marks HasEnded
 * and fires end reached with the rate that was in effect.
 */
using System;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States;
using Dranetia.Phoenix.Interfaces.Streaming;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States
{
	internal class PlayState : BaseState
	{
		/// <summary>
		/// One slot shared by Seek, OnPositionChanged and Pause(bool).
		/// </summary>
		private SemaphoreSlim _posChangedSync = new SemaphoreSlim(1);
		/// <summary>
		/// Captures the rate at the end before Pause sets the shared rate to 0.
		/// </summary>
		private double _previousPlaybackSpeed = 0;

		public PlayState(VxdPlayer player)
			: base(player)
		{
		}

		/// <summary>
		/// SemaphoreSlim is not reentrant, so a caller that already holds the slot passes true to
		/// avoid waiting on itself forever; the slot is released here only when this method took
		/// it.
		/// </summary>
		private async Task Pause(bool gotSemaphore)
		{
			if (!gotSemaphore)
			{
				await _posChangedSync.WaitAsync();
			}

			try
			{
				await Pause();
			}
			finally
			{
				if (!gotSemaphore)
				{
					await FireInASecond(() => _posChangedSync.Release());
				}
			}
		}

		public override async Task Pause()
		{
			_player.SharedState.PlayRate = 0;
			// The current position is stored so that a later resume starts from it.
			_player.SharedState.PausePosition = _player.Position;

			await _player.SharedState.TucsonController.PlaybackController.Pause(Instant.FromDateTimeUtc(_player.SharedState.PausePosition));
			await _player.SharedState.TucsonController.PlaybackController.Queue(_player.SharedState.TucsonController.PlaybackController.LastRequestedPlayParameter);

			_player.State = _player.PauseState;
			_player.FirePaused();
		}

		public override async Task Play(double rate)
		{
			_player.SharedState.PlayRate = rate;
			// Changes speed in place from the current position without leaving play state.
			await _player.SharedState.TucsonController.PlaybackController.Play(Instant.FromDateTimeUtc(_player.Position), _player.SharedState.PlayRate, false);
		}

		public override async Task Seek(double percent)
		{
			await _posChangedSync.WaitAsync();
			
			try
			{
				// For example, a 60 s clip and a percent of 0.25 give 15000 ms after
				// ClipStartTime.
				var ms = _player.SharedState.ClipDuration.TotalMilliseconds * percent;
				var toTime = VxdPlayer.ClipStartTime.AddMilliseconds(ms);

				var playParam = new PlayParameter(_player.SharedState.PlayRate, toTime, DateTime.UtcNow);

				// The queued copy has speed 0 and resumes at the real speed, so at rate 2 it holds
				// speed 0 and a resume speed of 2.
				var queueParam = playParam.Copy();
				queueParam.Speed = 0;
				queueParam.ResumeSpeed = playParam.Speed;

				_player.SharedState.LastTime = toTime;

				await _player.SharedState.TucsonController.PlaybackController.Pause(Instant.FromDateTimeUtc(_player.Position));
				await _player.SharedState.TucsonController.PlaybackController.Queue(queueParam);
				await _player.SharedState.TucsonController.PlaybackController.Play(playParam, false);
			}
			finally
			{
				await FireInASecond(() => _posChangedSync.Release());
			}
		}

		public override async Task OnPositionChanged(DateTime time)
		{
			var gotSemaphore = await _posChangedSync.WaitAsync(TimeSpan.FromMilliseconds(0)).ConfigureAwait(false);

			if (gotSemaphore)
			{
				try
				{
				// Epoch means the start is not yet known, so the first reported time becomes the
				// clip start and playback is paused and restarted at rate 1.
				if (VxdPlayer.ClipStartTime.Equals(VxdPlayer.Epoch))
				{
					VxdPlayer.ClipStartTime = time;
					_player.SharedState.LastTime = time;

					await _player.State.Pause();
					await _player.State.Play(1);
				}

				if (!VxdPlayer.endReceived)
				{
					_player.SharedState.HasEnded = false;
					_player.SharedState.LastTime = time;

					// For example, a time 30 s after the start in a 120 s clip gives 0.25.
					var percent = (time - VxdPlayer.ClipStartTime).TotalMilliseconds /
					               _player.SharedState.ClipDuration.TotalMilliseconds;
					_player.FirePositionChanged(percent);
				}
				else
				{
					_previousPlaybackSpeed = _player.PlayRate;
					VxdPlayer.endReceived = false;
					_player.SharedState.HasEnded = true;

					// We have to actually request for the video to be paused as Play controller will
					// continue to play past the actual end time of the video.

					await Pause(gotSemaphore);
					_player.FireEndReached(_previousPlaybackSpeed);
				}

				}
				finally
				{
					_posChangedSync.Release();
				}
			}
		}
	}
}
