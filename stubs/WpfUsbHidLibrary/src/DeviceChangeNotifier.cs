// Plain stand-in for WpfUsbHidLibrary's device change notifier: it watches for USB devices being plugged in or out
// while it runs. No device is attached here, so it never sees a change.
namespace WpfUsbHidLibrary
{
    public static class DeviceChangeNotifier
    {
        /// <summary>Whether it is watching for device changes (between Start and Stop).</summary>
        public static bool IsRunning { get; private set; }

        public static void Start() => IsRunning = true;

        public static void Stop() => IsRunning = false;
    }
}
