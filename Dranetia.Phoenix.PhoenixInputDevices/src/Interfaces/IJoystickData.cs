namespace Dranetia.Phoenix.PhoenixInputDevices.Interfaces
{
    /// <summary>
    /// One report of a joystick-like device: its buttons and its axes (X, Y, Z and, where the device has it, U),
    /// read against the device's own range with the shared dead zone.
    /// </summary>
    public interface IJoystickData
    {
        uint Buttons { get; set; }

        int X { get; set; }
        int Y { get; set; }
        int Z { get; set; }
        int U { get; set; }

        bool HasU { get; }
        int MaximumU { get; }

        /// <summary>True when every axis is inside the dead zone.</summary>
        bool IsZero { get; }

        bool IsFilteredXBelowMidpoint();
        bool IsFilteredXAboveMidpoint();
        bool IsFilteredXEqualToMidpoint();
        bool IsFilteredYBelowMidpoint();
        bool IsFilteredYAboveMidpoint();
        bool IsFilteredYEqualToMidpoint();
        bool IsFilteredZBelowMidpoint();
        bool IsFilteredZAboveMidpoint();
        bool IsFilteredZEqualToMidpoint();

        int ConvertJoystickXValueToCameraValue(int minimum, int maximum);
        int ConvertJoystickYValueToCameraValue(int minimum, int maximum);
        int ConvertJoystickZValueToCameraValue(int minimum, int maximum);
        int ConvertJoystickUValueToCameraValue(int minimum, int maximum);
    }
}
