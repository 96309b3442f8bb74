using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States
{
	internal class PauseState : BaseState
	{
		private SemaphoreSlim _posChangedSync = new SemaphoreSlim(1);

		private bool _steppedForward = false;

		public PauseState(VxdPlayer player)
			: base(player)
		{
		}

		public override async Task Play(double rate)
		{
			_player.SharedState.PlayRate = rate;

			if (_player.SharedState.HasEnded)
			{
				_player.SharedState.HasEnded = false;
				_player.State = _player.PlayState;
				
				// After the end of the clip, Play restarts from the beginning by seeking through
				// PlayState rather than resuming at PausePosition.
				await _player.State.Seek(0);
				_player.FirePlaying();
			}
			else
			{
				var playParam = new PlayParameter(_player.SharedState.PlayRate, _player.SharedState.PausePosition, DateTime.UtcNow);

				await _player.SharedState.TucsonController.PlaybackController.Play(playParam, false);

				_player.State = _player.PlayState;
				_player.FirePlaying();
			}
		}

		public override async Task Seek(double percent)
		{
			// percent is a fraction from 0 to 1, not a percentage; for example 0.25 of a 40 000 ms
			// clip gives ClipStartTime plus 10 000 ms.
			var ms = _player.SharedState.ClipDuration.TotalMilliseconds * percent;
			var toTime = VxdPlayer.ClipStartTime.AddMilliseconds(ms);
			
			var playParam = new PlayParameter(_player.SharedState.PlayRate, toTime, DateTime.UtcNow);
			_player.SharedState.HasEnded = false;
			_player.SharedState.LastTime = toTime;
			_player.SharedState.PausePosition = toTime;
			_player.FirePositionChanged(percent);

			// In pause the seek is only queued, so the playback rate is kept without playing until
			// Play is called.
			await _player.SharedState.TucsonController.PlaybackController.Queue(playParam);
		}
		
		public override async Task StepForward()
		{
			//Set this flag to know when OnPositionChanged is called
			//OnPositionChanged is also called for a seek. 
			_steppedForward = true;

			//Step Forward by one frame.
			await _player.SharedState.TucsonController.PlaybackController.StepFrameForward();

			_player.State = _player.PauseState;
		}
		
		public override async Task StepBackward()
		{
			// If the last request was already a Previous operation, this step continues a sequence
			// and starts from the controller's time; otherwise it starts from the last decoded
			// frame.
			var firstStep = this.IsFirstStepInSequence(DecoderOperation.Previous);
			if (firstStep)
			{
				await _player.SharedState.TucsonController.UpdateVideoInformation(CancellationToken.None);
			}

			var detail = _player.SharedState.TucsonController.GetVideoDetail();

			var position = firstStep
				? detail.LastFrameTime.ToDateTimeUtc()
				: _player.SharedState.TucsonController.PlaybackController.GetCurrentPlaybackTime().ToDateTimeUtc();

			_player.SharedState.PlayRate = 0;
			// Each backward step asks for the frame at or before 500 ms earlier than the current
			// position.
			_player.SharedState.PausePosition = position.Subtract(TimeSpan.FromMilliseconds(500));

			Log.Debug("StepBackward: ");
			if (firstStep)
			{
				// NOTE 1: VxdPlayer does not update its internal information about the video position when in pause state. (It would be nice
				//         to not have to use this since the TimeStamp, etc. in the OnPositionChanged messages is more accurate because it
				//         comes directly from the video.)
				Log.Debug($"    VXDLastFrameTime    ={detail.LastFrameTime.ToDateTimeUtc():MM/dd/yyyy hh:mm:ss.fff}");
			}
			Log.Debug($"    Controller Position ={_player.SharedState.TucsonController.PlaybackController.GetCurrentPlaybackTime().ToDateTimeUtc():MM/dd/yyyy hh:mm:ss.fff}");
			Log.Debug($"    Stepping To         ={_player.SharedState.PausePosition:MM/dd/yyyy hh:mm:ss.fff}");

			await _player.SharedState.TucsonController.PlaybackController.StepBackward(Instant.FromDateTimeUtc(_player.SharedState.PausePosition));

			_player.State = _player.PauseState;
		}

		private bool IsFirstStepInSequence(DecoderOperation operation)
		{
			// Compares the decoder operation of the last requested parameters with the given one;
			// a match means the sequence is already running.
			var notFirst = _player.SharedState.TucsonController.PlaybackController.LastRequestedPlayParameter.DecoderOperation == operation;
			return !notFirst;
		}

		public override async Task OnPositionChanged(DateTime time)
		{
			//OnPositionChanged is also called for a seek. 
			//If this isn't a step forward then return.
			if (!_steppedForward)
			{
				return;
			}
			_steppedForward = false;

			// A zero timeout means a concurrent callback is dropped instead of queued behind the
			// one running.
			if (await _posChangedSync.WaitAsync(TimeSpan.FromMilliseconds(0)).ConfigureAwait(false))
			{
				try
				{
					// Not sure if this check is redundant as HasEnded gets set to false when a clip is opened,
					// but there are some server messaging dependencies in Tucson that are still unknown.
					// So it's better to have it here than take the chance it won't be necessary.
					if (_player.SharedState.HasEnded)
					{
						return;
					}

					// While ClipStartTime still equals Epoch, the first reported frame time
					// becomes the clip start.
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
						_player.SharedState.PausePosition = time;

						// For example, a time 5 000 ms after start in a 20 000 ms clip reports
						// 0.25; a zero ClipDuration divides by zero.
						var percent = (time - VxdPlayer.ClipStartTime).TotalMilliseconds / _player.SharedState.ClipDuration.TotalMilliseconds;
						_player.FirePositionChanged(percent);
					}
					else
					{
						VxdPlayer.endReceived = false;
						_player.SharedState.HasEnded = true;
						// End is reported with rate 0 because the player was paused.
						_player.FireEndReached(0);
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
