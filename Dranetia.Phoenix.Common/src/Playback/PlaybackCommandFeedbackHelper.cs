using System;

namespace Dranetia.Phoenix.Common.Playback
{
    /// <summary>
    /// Picks the feedback icon for a jump or a change of playback speed.
    /// </summary>
    public static class PlaybackCommandFeedbackHelper
    {
        /// <summary>
        /// The jump icon nearest to the jump: 30 seconds, a minute, 30 minutes or an hour, back for a negative number.
        /// </summary>
        public static PlaybackCommandFeedback CalculateJumpCommand(double seconds)
        {
            var size = Math.Abs(seconds);
            if (size == 0)
            {
                return PlaybackCommandFeedback.None;
            }
            var back = seconds < 0;
            if (size < 60)
            {
                return back ? PlaybackCommandFeedback.JumpBack_Thirty_Seconds : PlaybackCommandFeedback.JumpForward_Thirty_Seconds;
            }
            if (size < 30 * 60)
            {
                return back ? PlaybackCommandFeedback.JumpBack_Minute : PlaybackCommandFeedback.JumpForward_Minute;
            }
            if (size < 60 * 60)
            {
                return back ? PlaybackCommandFeedback.JumpBack_Thirty_Minutes : PlaybackCommandFeedback.JumpForward_Thirty_Minutes;
            }
            return back ? PlaybackCommandFeedback.JumpBack_Hour : PlaybackCommandFeedback.JumpForward_Hour;
        }

        /// <summary>
        /// The icon of a playback speed: 1 plays, 0 pauses, other speeds show fast forward (1/8 to 128) or fast reverse
        /// (-1 to -128) rounded to the nearest power of two.
        /// </summary>
        public static PlaybackCommandFeedback CalculatePlayCommand(double speed)
        {
            if (speed == 0)
            {
                return PlaybackCommandFeedback.Pause;
            }
            if (speed == 1)
            {
                return PlaybackCommandFeedback.Play;
            }
            var exponent = (int)Math.Round(Math.Log(Math.Abs(speed), 2));
            if (speed > 0)
            {
                switch (Math.Max(-3, Math.Min(7, exponent)))
                {
                    case -3: return PlaybackCommandFeedback.FastForward1_8;
                    case -2: return PlaybackCommandFeedback.FastForward1_4;
                    case -1: return PlaybackCommandFeedback.FastForward1_2;
                    case 0: return PlaybackCommandFeedback.Play;
                    case 1: return PlaybackCommandFeedback.FastForward2;
                    case 2: return PlaybackCommandFeedback.FastForward4;
                    case 3: return PlaybackCommandFeedback.FastForward8;
                    case 4: return PlaybackCommandFeedback.FastForward16;
                    case 5: return PlaybackCommandFeedback.FastForward32;
                    case 6: return PlaybackCommandFeedback.FastForward64;
                    default: return PlaybackCommandFeedback.FastForward128;
                }
            }
            switch (Math.Max(0, Math.Min(7, exponent)))
            {
                case 0: return PlaybackCommandFeedback.FastReverse;
                case 1: return PlaybackCommandFeedback.FastReverse2;
                case 2: return PlaybackCommandFeedback.FastReverse4;
                case 3: return PlaybackCommandFeedback.FastReverse8;
                case 4: return PlaybackCommandFeedback.FastReverse16;
                case 5: return PlaybackCommandFeedback.FastReverse32;
                case 6: return PlaybackCommandFeedback.FastReverse64;
                default: return PlaybackCommandFeedback.FastReverse128;
            }
        }
    }
}
