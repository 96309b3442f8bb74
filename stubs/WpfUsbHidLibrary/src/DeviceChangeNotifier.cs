// Plain stand-in for WpfUsbHidLibrary's device change notifier: while it runs it tells the devices when USB HID devices
// are plugged in or out (HidSharp's device list change), so a device that wasn't attached connects when it is.
using System;
using HidSharp;

namespace WpfUsbHidLibrary
{
    public static class DeviceChangeNotifier
    {
        /// <summary>Whether it is watching for device changes (between Start and Stop).</summary>
        public static bool IsRunning { get; private set; }

        internal static event Action DevicesChanged;

        public static void Start()
        {
            if (IsRunning)
                return;
            IsRunning = true;
            DeviceList.Local.Changed += OnChanged;
        }

        public static void Stop()
        {
            IsRunning = false;
            DeviceList.Local.Changed -= OnChanged;
        }

        private static void OnChanged(object sender, DeviceListChangedEventArgs e) => DevicesChanged?.Invoke();
    }
}
