using System;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary;

namespace Dranetia.Phoenix.PhoenixInputDevices.Devices
{
    /// <summary>
    /// An input device read through the USB HID library: connects the device, logs when it connects and disconnects
    /// (and tells the manager, for a device type the manager knows), follows the input mode, and lets the device go at
    /// shutdown.
    /// </summary>
    public abstract class UsbHidInputDevice : InputDevice, IDisposable
    {
        private readonly string _name;
        private readonly DeviceTypeId? _deviceTypeId;
        private IUsbHidDevice _device;

        protected UsbHidInputDevice(IInputDeviceManager deviceManager, IUsbHidDevice device, string name, DeviceTypeId? deviceTypeId = null)
            : base(deviceManager)
        {
            _name = name;
            _deviceTypeId = deviceTypeId;
            _device = device;
            _device.OnConnected += DeviceOnConnected;
            _device.OnDisconnected += DeviceOnDisconnected;
            _device.Connect();
        }

        public override void Mode(InputDeviceMode inputDeviceMode)
        {
            CurrentMode = inputDeviceMode;
        }

        public override void Shutdown()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_device == null)
            {
                return;
            }

            _device.OnConnected -= DeviceOnConnected;
            _device.OnDisconnected -= DeviceOnDisconnected;
            (_device as IDisposable)?.Dispose();
            _device = null;
        }

        private void DeviceOnConnected()
        {
            Log.Info($"{_name} connected.");
            if (_deviceTypeId.HasValue)
            {
                DeviceManager.Connected(_deviceTypeId.Value);
            }
        }

        private void DeviceOnDisconnected()
        {
            Log.Info($"{_name} disconnected.");
            if (_deviceTypeId.HasValue)
            {
                DeviceManager.Disconnected(_deviceTypeId.Value);
            }
        }
    }
}
