/*
 * Pairs a video playback controller with an audio player so each transport command reaches both,
 * with audio following only at normal speed. Video is the reference: its last requested play
 * parameter is exposed as this controller's own and reused when audio resumes after a gap.
 * Combined commands start both operations together via Task.WhenAll, so the returned task ends
 * when both end and faults if either does. Low-latency mode and queueing concern video alone.
 */
using System;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	public class AudioVideoPlaybackController : PlaybackController
	{
		private readonly IPlaybackController _videoPlaybackController;
		private readonly IAudioPlayer _audioPlayer;

		public AudioVideoPlaybackController(IPlaybackController videoPlaybackController, IAudioPlayer audioPlayer, IClock clock)
			: base(clock)
		{
			if (videoPlaybackController == null)
			{
				throw new ArgumentNullException(nameof(videoPlaybackController));
			}

			if (audioPlayer == null)
			{
				throw new ArgumentNullException(nameof(audioPlayer));
			}

			_videoPlaybackController = videoPlaybackController;
			_audioPlayer = audioPlayer;
		}

		public override PlayParameter LastRequestedPlayParameter => _videoPlaybackController.LastRequestedPlayParameter;

		public override Task Play(PlayParameter param, bool waitForOut = false)
		{
			// At speed 1.0 audio plays with the same parameter; any other speed, such as 2.0 or
			// -1.0, pauses audio instead.
			return Task.WhenAll(
				_videoPlaybackController.Play(param, waitForOut),
				param.Speed == 1d ? _audioPlayer.Play(param) : _audioPlayer.Pause());
		}

		public override Task SetLowLatencyMode(bool isLowLatency)
		{
			return _videoPlaybackController.SetLowLatencyMode(isLowLatency);
		}

		public override Task Pause(Instant time)
		{
			return Task.WhenAll(
				_videoPlaybackController.Pause(time),
				_audioPlayer.Pause());
		}

		/// <summary>
		/// Each time or frame step pauses audio while video moves.
		/// </summary>
		public override Task StepForward(Instant time)
		{
			return Task.WhenAll(
				_videoPlaybackController.StepForward(time),
				_audioPlayer.Pause());
		}

		public override Task StepFrameForward()
		{
			return Task.WhenAll(
				_videoPlaybackController.StepFrameForward(),
				_audioPlayer.Pause());
		}

		public override Task StepBackward(Instant time)
		{
			return Task.WhenAll(
				_videoPlaybackController.StepBackward(time),
				_audioPlayer.Pause());
		}

		public override Task EnterGap()
		{
			// Entering a gap stops audio; ExitGap resumes it only when video was last asked for
			// speed 1.
			return Task.WhenAll(
				_videoPlaybackController.EnterGap(),
				_audioPlayer.Stop());
		}

		public override Task ExitGap()
		{
			return Task.WhenAll(_videoPlaybackController.ExitGap(), ExitAudioGap());
		}

		private Task ExitAudioGap()
		{
			if (_videoPlaybackController.LastRequestedPlayParameter.Speed == 1)
			{
				return _audioPlayer.Play(_videoPlaybackController.LastRequestedPlayParameter);
			}

			return Task.FromResult(new System.Reactive.Unit());
		}

		public override Task Queue(PlayParameter param)
		{
			return _videoPlaybackController.Queue(param);
		}
	}
}
