/*
 * Checks whether an instant lies close enough to a playback position, using a tolerance that
 * depends on play speed. It also converts play parameters into the PlayState the decoder takes.
 */
using System;
using NodaTime;

using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Extensions;
using global::Common;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
  public static class TimeExtensions
  {
    private const int HIGH_SPEED_REPLAY_OFFSET_SECONDS = 10;
    private const int LOW_SPEED_REPLAY_OFFSET_SECONDS = 5;

    public static bool IsWithinAcceptableThreshold(this Instant time, PlayParameter playParameter, IClock clock = null)
    {
      // Uses the system clock by default and compares against the playback time the parameter
      // works out for now.
      clock = clock ?? SystemClock.Instance;
      var currentPlaybackTime = playParameter.GetCurrentPlaybackTime(clock);
      return time.IsWithinAcceptableThreshold(currentPlaybackTime, playParameter.Speed);
    }

    public static bool IsWithinAcceptableThreshold(this Instant time, Instant comparisonTime, double speed)
    {
      var replayOffset = GetReplayOffset(speed);
      var difference = time - comparisonTime;
      // The boundary counts as inside. At speed 1 the tolerance is 5 s, so a difference of -4 s
      // gives true and 6 s gives false.
      return Math.Abs(difference.BclCompatibleTicks) <= replayOffset.BclCompatibleTicks;
    }

    static Duration GetReplayOffset(double speed)
    {
      // Direction does not matter: -32 and 32 both get 10 s, and any absolute speed below 32 gets
      // 5 s.
      speed = Math.Abs(speed);
      var replayOffset = speed >= 32.0 ? HIGH_SPEED_REPLAY_OFFSET_SECONDS : LOW_SPEED_REPLAY_OFFSET_SECONDS;
      return Duration.FromSeconds(replayOffset);
    }

    public static PlayState ConvertToPlayState(this IPlayParameter playParameter)
    {
      var anchorMilliSecondsSinceEpoch = playParameter.Anchor.ToMillisSinceEpoch();
      var playStateMillisSinceEpoch = playParameter.Initiated.ToMillisSinceEpoch();
      var playRate = playParameter.Speed;

      // The anchor and initiated times become milliseconds since the epoch, and the speed is
      // passed on unchanged.
      return new PlayState(anchorMilliSecondsSinceEpoch, playStateMillisSinceEpoch, playRate);
    }
  }
}
