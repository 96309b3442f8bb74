/*
 * Defines the fixed playback speed multipliers, negative for reverse and positive for forward, and
 * the ordered list used to check whether a speed is one of them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.UI.Cell.Playback
{
    /// <summary>
    /// Standardized set of playback speeds for use throughout the Playback codebase.
    /// </summary>
    public class PlaybackSpeeds
    {
        public const double REVERSE_128X = -128.0;
        public const double REVERSE_64X = -64.0;
        public const double REVERSE_32X = -32.0;
        public const double REVERSE_16X = -16.0;
        public const double REVERSE_8X = -8.0;
        public const double REVERSE_4X = -4.0;
        public const double REVERSE_2X = -2.0;
        public const double REVERSE_1X = -1.0;

        /// <summary>
        /// These fractions are exact in binary floating point, so 1.0/8.0 is exactly 0.125 and
        /// compares equal to it.
        /// </summary>
        public const double FORWARD_EIGHTH = 1.0/8.0;
        public const double FORWARD_QUARTER = 1.0/4.0;
        public const double FORWARD_HALF = 1.0/2.0;
        public const double FORWARD_1X = 1.0;
        public const double FORWARD_2X = 2.0;
        public const double FORWARD_4X = 4.0;
        public const double FORWARD_8X = 8.0;
        public const double FORWARD_16X = 16.0;
        public const double FORWARD_32X = 32.0;
        public const double FORWARD_64X = 64.0;
        public const double FORWARD_128X = 128.0;

        /// <summary>
        /// Zero is not in Speeds, so IsLegitimateSpeed(STOP) is false.
        /// </summary>
        public const double STOP = 0;

        /// <summary>
        /// The fractional one is the slowest forward entry, 0.125, while FIRST_FORWARD_SPEED is 1.0
        /// and FIRST_REVERSE_SPEED is -1.0.
        /// </summary>
        public const double FIRST_FORWARD_SPEED = FORWARD_1X;
        public const double FIRST_FRACTIONAL_FORWARD_SPEED = FORWARD_EIGHTH;
        public const double FIRST_REVERSE_SPEED = REVERSE_1X;

        /// <summary>
        /// Nineteen entries in ascending order, eight reverse then eleven forward, with nothing
        /// between -1 and 1/8.
        /// </summary>
        public static readonly ReadOnlyCollection<double> Speeds = new ReadOnlyCollection<double>(
            new List<double>
            {
                REVERSE_128X,
                REVERSE_64X,
                REVERSE_32X,
                REVERSE_16X,
                REVERSE_8X,
                REVERSE_4X,
                REVERSE_2X,
                REVERSE_1X,
                
                FORWARD_EIGHTH,
                FORWARD_QUARTER,
                FORWARD_HALF,
                FORWARD_1X,
                FORWARD_2X,
                FORWARD_4X,
                FORWARD_8X,
                FORWARD_16X,
                FORWARD_32X,
                FORWARD_64X,
                FORWARD_128X
            });

        public static bool IsLegitimateSpeed(double speed)
        {
            // Uses exact equality, so 4.0 passes while 3.0, or a computed value one rounding step
            // away from a listed speed, does not.
            return Speeds.Contains(speed);
        }
    }
}
