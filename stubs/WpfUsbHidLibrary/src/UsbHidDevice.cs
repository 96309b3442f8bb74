// Plain stand-in for WpfUsbHidLibrary's device base: a USB HID device that reports connection and input reports.
// It hands the device on to HidSharp: Connect finds the device by vendor and product id, opens it, raises OnConnected
// and then DataReceived for each input report read, and OnDisconnected when the device goes.
using System;
using System.Linq;
using System.Threading;
using HidSharp;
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
        private HidStream _stream;

        protected UsbHidDevice(int vendorId, int productId)
        {
            VendorId = vendorId;
            ProductId = productId;
        }

        public event Action OnConnected;

        public event Action OnDisconnected;

        public event EventHandler<DeviceDataEventArgs> DataReceived;

        public bool IsConnected { get; private set; }

        public int VendorId { get; }

        public int ProductId { get; }

        /// <summary>Looks for the device among the attached HID devices and, once found, reads it until it goes.</summary>
        public virtual void Connect()
        {
            DeviceChangeNotifier.DevicesChanged -= OnDevicesChanged;
            DeviceChangeNotifier.DevicesChanged += OnDevicesChanged;
            if (IsConnected)
                return;
            var device = DeviceList.Local.GetHidDevices().FirstOrDefault(IsThisDevice);
            if (device == null || !device.TryOpen(out var stream))
                return;
            _stream = stream;
            _stream.ReadTimeout = Timeout.Infinite;
            IsConnected = true;
            OnConnected?.Invoke();
            new Thread(() => Read(stream, device.GetMaxInputReportLength())) { IsBackground = true, Name = GetType().Name }.Start();
        }

        /// <summary>Whether an attached HID device is this one.</summary>
        protected virtual bool IsThisDevice(HidDevice device) => device.VendorID == VendorId && device.ProductID == ProductId;

        public virtual void Dispose()
        {
            DeviceChangeNotifier.DevicesChanged -= OnDevicesChanged;
            var stream = _stream;
            _stream = null;
            stream?.Dispose();
            Disconnected();
        }

        private void OnDevicesChanged()
        {
            if (!IsConnected)
                Connect();
        }

        private void Read(HidStream stream, int reportLength)
        {
            var buffer = new byte[Math.Max(reportLength, 1)];
            try
            {
                while (true)
                {
                    var count = stream.Read(buffer, 0, buffer.Length);
                    if (count <= 0)
                        break;
                    DataReceived?.Invoke(this, new DeviceDataEventArgs(buffer.Take(count).ToArray()));
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is TimeoutException)
            {
                // The device was unplugged, or let go at Dispose.
            }
            if (ReferenceEquals(_stream, stream))
            {
                _stream = null;
                stream.Dispose();
            }
            Disconnected();
        }

        private void Disconnected()
        {
            lock (this)
            {
                if (!IsConnected)
                    return;
                IsConnected = false;
            }
            OnDisconnected?.Invoke();
        }
    }
}
