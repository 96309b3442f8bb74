using System;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;

namespace Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick
{
    /// <summary>
    /// Joystick data over a device's axis ranges. A value counts as at the midpoint while it stays within
    /// <see cref="Slice"/> (a fraction of the half range) of it; that dead zone is shared by all joystick data.
    /// </summary>
    public abstract class JoystickDataBase : IJoystickData
    {
        /// <summary>The dead zone as a fraction of each axis's half range (0.1 = 10 %).</summary>
        public static double Slice { get; set; }

        public uint Buttons { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
        public int U { get; set; }

        public abstract int MinimumX { get; }
        public abstract int MaximumX { get; }
        public abstract int MinimumY { get; }
        public abstract int MaximumY { get; }
        public abstract int MinimumZ { get; }
        public abstract int MaximumZ { get; }
        public abstract int MinimumU { get; }
        public abstract int MaximumU { get; }
        public abstract bool HasU { get; }

        public bool IsZero => IsFilteredXEqualToMidpoint() && IsFilteredYEqualToMidpoint() && IsFilteredZEqualToMidpoint()
                              && (!HasU || Compare(U, MinimumU, MaximumU) == 0);

        public bool IsFilteredXBelowMidpoint() => Compare(X, MinimumX, MaximumX) < 0;
        public bool IsFilteredXAboveMidpoint() => Compare(X, MinimumX, MaximumX) > 0;
        public bool IsFilteredXEqualToMidpoint() => Compare(X, MinimumX, MaximumX) == 0;
        public bool IsFilteredYBelowMidpoint() => Compare(Y, MinimumY, MaximumY) < 0;
        public bool IsFilteredYAboveMidpoint() => Compare(Y, MinimumY, MaximumY) > 0;
        public bool IsFilteredYEqualToMidpoint() => Compare(Y, MinimumY, MaximumY) == 0;
        public bool IsFilteredZBelowMidpoint() => Compare(Z, MinimumZ, MaximumZ) < 0;
        public bool IsFilteredZAboveMidpoint() => Compare(Z, MinimumZ, MaximumZ) > 0;
        public bool IsFilteredZEqualToMidpoint() => Compare(Z, MinimumZ, MaximumZ) == 0;

        public int ConvertJoystickXValueToCameraValue(int minimum, int maximum) => ToCamera(X, MinimumX, MaximumX, minimum, maximum);
        public int ConvertJoystickYValueToCameraValue(int minimum, int maximum) => ToCamera(Y, MinimumY, MaximumY, minimum, maximum);
        public int ConvertJoystickZValueToCameraValue(int minimum, int maximum) => ToCamera(Z, MinimumZ, MaximumZ, minimum, maximum);
        public int ConvertJoystickUValueToCameraValue(int minimum, int maximum) => ToCamera(U, MinimumU, MaximumU, minimum, maximum);

        /// <summary>
        /// Maps a value from the joystick's range onto the camera's, linearly, clamped to the ends and rounded
        /// toward zero.
        /// </summary>
        public static int ConvertJoystickValueToCameraValue(int value, int joystickMinimum, int joystickMaximum, int cameraMinimum, int cameraMaximum)
        {
            if (joystickMaximum == joystickMinimum)
            {
                return cameraMinimum;
            }
            double clamped = Math.Max(joystickMinimum, Math.Min(joystickMaximum, value));
            double camera = cameraMinimum + (clamped - joystickMinimum) * (cameraMaximum - cameraMinimum) / (joystickMaximum - joystickMinimum);
            return (int)camera;
        }

        /// <summary>-1, 0 or 1: below, within the dead zone around, or above the axis's midpoint.</summary>
        private static int Compare(int value, int minimum, int maximum)
        {
            double midpoint = (minimum + maximum) / 2.0;
            double deadZone = Slice * (maximum - minimum) / 2.0;
            if (value < midpoint - deadZone)
            {
                return -1;
            }
            return value > midpoint + deadZone ? 1 : 0;
        }

        /// <summary>Inside the dead zone the camera gets its midpoint (no motion).</summary>
        private static int ToCamera(int value, int minimum, int maximum, int cameraMinimum, int cameraMaximum)
        {
            return Compare(value, minimum, maximum) == 0
                ? (cameraMinimum + cameraMaximum) / 2
                : ConvertJoystickValueToCameraValue(value, minimum, maximum, cameraMinimum, cameraMaximum);
        }
    }
}
