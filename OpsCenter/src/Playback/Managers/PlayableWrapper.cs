/*
 * Presents a Tucson controller as an IPlaybackController. Every playback call is passed straight
 * to the controller's PlaybackController, which is captured once at construction. Only
 * GetActualPlaybackTime and Reset use the Tucson controller itself. GetActualPlaybackTime
 * refreshes the video information first, then reads the last frame time from the resulting video
 * detail.
 */
using System.Threading;
using System.Threading.Tasks;
using Functional.Option;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.Interfaces;
using System;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class PlayableWrapper : IPlaybackController
    {
        private readonly IPlaybackController _playbackController;
        private readonly ITucsonController _tucsonController;

        public PlayableWrapper(ITucsonController tucsonController)
        {
            // PlaybackController is read only here, so this wrapper keeps forwarding to that
            // instance even if the Tucson controller later exposes a different one; a null
            // controller argument throws at this line.
            _playbackController = tucsonController.PlaybackController;
            _tucsonController = tucsonController;
        }

        public DataTypes.Streaming.PlayParameter LastRequestedPlayParameter => _playbackController.LastRequestedPlayParameter;

        public Instant GetCurrentPlaybackTime()
        {
            return _playbackController.GetCurrentPlaybackTime();
        }

        public Task GoLive()
        {
            return _playbackController.GoLive();
        }

        public Task Pause(Instant time)
        {
            return _playbackController.Pause(time);
        }

        public Task Play(DataTypes.Streaming.PlayParameter param, bool waitForOut = false)
        {
            return _playbackController.Play(param, waitForOut);
        }

        public Task Play(Instant time, double speed = 1D, bool waitForOut = false)
        {
            return _playbackController.Play(time, speed, waitForOut);
        }

        public Task StepBackward(Instant time)
        {
            return _playbackController.StepBackward(time);
        }

        public Task StepForward(Instant time)
        {
            return _playbackController.StepForward(time);
        }

        public Task StepFrameForward()
        {
            return _playbackController.StepFrameForward();
        }

        public Task Queue(DataTypes.Streaming.PlayParameter param)
        {
            return _playbackController.Queue(param);
        }

        public Task EnterGap()
        {
            return _playbackController.EnterGap();
        }

        public Task SetLowLatencyMode(bool isLowLatency)
        {
            return _playbackController.SetLowLatencyMode(isLowLatency);
        }

        public Task ExitGap()
        {
            return _playbackController.ExitGap();
        }

        /// <summary>
        /// Returns None when no video detail is available, so callers must handle an empty option
        /// rather than expecting a time on every call.
        /// </summary>
        public async Task<Option<Instant>> GetActualPlaybackTime(CancellationToken cancellationToken)
        {
            // The refresh is awaited before GetVideoDetail is called, so the detail is read only
            // after the update has finished.
            await _tucsonController.UpdateVideoInformation(cancellationToken);
            var detailResult = _tucsonController.GetVideoDetail();
            if (detailResult != null)
            {
                return Option.Create(detailResult.LastFrameTime);
            }

            return Option<Instant>.None;
        }

        public Task Reset()
        {
            // When there is no Tucson controller the method returns an already completed
            // Task<bool> with false, seen by callers as a finished Task.
            return _tucsonController?.Reset() ?? Task.FromResult(false);
        }
    }
}
