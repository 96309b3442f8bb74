// Plain stand-in for WpfUsbHidLibrary's device base: a USB HID device that reports connection and input reports.
// This stand-in opens no USB device, so Connect finds none and no event is raised.
using System;
using WpfUsbHidLibrary.Devices;

namespace WpfUsbHidLibrary
{
    public interface IUsbHidDevice
    {
        event Action OnConnected;

        event Action OnDisconnected;

        event EventHandler<DeviceDataEventArgs> DataReceived;

        bool IsConnected { get; }

        void Connect();
    }

    public abstract class UsbHidDevice : IUsbHidDevice, IDisposable
    {
        public event Action OnConnected;

        public event Action OnDisconnected;

        public event EventHandler<DeviceDataEventArgs> DataReceived;

        public bool IsConnected { get; private set; }

        /// <summary>Looks for the device; with no device library behind this stand-in, none is found.</summary>
        public virtual void Connect()
        {
        }

        public virtual void Dispose()
        {
            if (IsConnected)
            {
                IsConnected = false;
                OnDisconnected?.Invoke();
            }
        }
    }
}
