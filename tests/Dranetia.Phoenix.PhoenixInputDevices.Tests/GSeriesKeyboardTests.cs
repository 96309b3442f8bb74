using System;
using System.Linq;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.InputDevices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;
using Xunit;

namespace Dranetia.Phoenix.PhoenixInputDevices.Tests
{
    /// <summary>A G key pressed on a G-series keyboard loads the shortcut of its number, once per press.</summary>
    public class GSeriesKeyboardTests
    {
        private class FakeKeyboard : IG710Keyboard
        {
            public event Action OnConnected;
            public event Action OnDisconnected;
            public event EventHandler<DeviceDataEventArgs> DataReceived;
            public bool IsConnected => false;
            public void Connect() { }
            public void Report(params byte[] data) => DataReceived?.Invoke(this, new DeviceDataEventArgs(data));
        }

        [Fact]
        public void AGKeyPressLoadsItsShortcutOnceUntilReleased()
        {
            var manager = new SpacemouseInputDeviceTests.RecordingManager();
            var keyboard = new FakeKeyboard();
            var device = new G710InputDevice(manager, keyboard);

            keyboard.Report(3, 0x04);
            keyboard.Report(3, 0x04);
            keyboard.Report(3, 0x00);
            keyboard.Report(1, 0x20);
            keyboard.Report(3, 0x20);

            Assert.Equal(new[] { "Shortcut 3", "Shortcut 6" }, manager.Calls.Where(c => c.StartsWith("Shortcut")));
            device.Shutdown();
        }
    }
}
