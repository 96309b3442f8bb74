using System;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Serenity.Interfaces.Custom;
using NodaTime;

namespace Dranetia.Phoenix.UI.Util
{
    public static class SerPlaybackStateExtensions
    {
        /// <summary>
        /// This will take a playback state and adjust any times in the state based on the elapsed time from the playback state to now.
        /// <para>eg. A playback state saved 10 seconds ago will be adjusted by 10 seconds (all the times in the playback state will be moved 10 seconds ahead).</para>
        /// </summary>
        /// <param name="playbackState">The playback state to adjust.</param>
        /// <param name="clock">A clock from which the elapsed time can be found.</param>
        /// <returns>
        /// Returns a new instance of the playback state adjusted to find the approriate times the playback state (bookmark) was published.
        /// <para>Returns null if there is no PlayParamenter in the playback state or the adjusted timestamp reaches now.</para>
        /// </returns>
        public static ISerPlaybackState AdjustForElapsedTime(this ISerPlaybackState playbackState, IClock clock)
        {
            if (playbackState == null)
            {
                throw new ArgumentNullException("playbackState");
            }

            if (playbackState.PlayParameter == null)
            {
                return null;
            }

            var result = (ISerPlaybackState)playbackState.Clone();

            // If there is no PlayParameter or the playback state is a live source, no adjusting needed.
            if (playbackState.PlayParameter == null || playbackState.PlayParameter.IsLive())
            {
                return result;
            }

            // Find the difference in time from current playback time and the playback state time.
            var playbackStateTime = Instant.FromDateTimeUtc(result.Timestamp);
            var currentTime = result.PlayParameter.GetCurrentPlaybackTime(clock);
            // Example: a state stamped 10:00:00 whose play parameter gives 10:00:10 now is shifted
            // by 10 seconds, including StartRange and EndRange.
            var timeSpan = (currentTime - playbackStateTime).ToTimeSpan();

            result.Timestamp = playbackState.Timestamp + timeSpan;
            result.StartRange += timeSpan;
            result.EndRange += timeSpan;

            // Do not return a bookmark set to go to now.
            if (currentTime >= clock.GetCurrentInstant())
            {
                return null;
            }

            return result;
        }
    }
}
