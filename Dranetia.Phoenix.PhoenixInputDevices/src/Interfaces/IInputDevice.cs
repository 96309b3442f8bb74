namespace Dranetia.Phoenix.PhoenixInputDevices.Interfaces
{
    /// <summary>An input device that the input-device manager drives.</summary>
    public interface IInputDevice
    {
        /// <summary>Switches the device to a mode (LEDs, dead zone, rates).</summary>
        void Mode(InputDeviceMode inputDeviceMode);

        void ModeInfo(InputDeviceModeInfo inputDeviceModeInfo);

        /// <summary>Lets go of the device for good.</summary>
        void Shutdown();
    }
}
