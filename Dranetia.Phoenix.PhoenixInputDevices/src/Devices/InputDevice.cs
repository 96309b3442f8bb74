using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;

namespace Dranetia.Phoenix.PhoenixInputDevices.Devices
{
    /// <summary>
    /// Base of the input devices: keeps the manager and the current mode, and hands out the manager's mode inputs
    /// (the manager that hosts the devices takes every mode's input).
    /// </summary>
    public abstract class InputDevice : IInputDevice
    {
        protected InputDevice(IInputDeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
        }

        public IInputDeviceManager DeviceManager { get; }

        public InputDeviceMode CurrentMode { get; protected set; } = InputDeviceMode.NavigationMode;

        public InputDeviceModeInfo CurrentModeInfo { get; protected set; }

        public abstract void Mode(InputDeviceMode inputDeviceMode);

        public virtual void ModeInfo(InputDeviceModeInfo inputDeviceModeInfo)
        {
            CurrentModeInfo = inputDeviceModeInfo;
        }

        public abstract void Shutdown();

        public bool IsCurrentModeAPtzMode()
        {
            return CurrentMode == InputDeviceMode.PtzMode || CurrentMode == InputDeviceMode.DigitalPtzMode;
        }

        protected IPlaybackModeInput GetPlaybackModeInput() => (IPlaybackModeInput)DeviceManager;

        protected INavigationModeInput GetNavigationModeInput() => (INavigationModeInput)DeviceManager;

        protected IPtzModeInput GetPtzModeInput() => (IPtzModeInput)DeviceManager;

        protected IDatePickerModeInput GetDatePickerModeInput() => (IDatePickerModeInput)DeviceManager;

        protected IDialogEnterModeInput GetDialogEnterModeInput() => (IDialogEnterModeInput)DeviceManager;
    }
}
