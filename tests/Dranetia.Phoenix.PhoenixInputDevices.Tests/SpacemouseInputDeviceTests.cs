using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.InputDevices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;
using WpfUsbHidLibrary.Devices.SpacemousePro;
using Xunit;

namespace Dranetia.Phoenix.PhoenixInputDevices.Tests
{
    /// <summary>
    /// The Spacemouse device as 029's manager drives it, with a device that hands over the reports the test gives it
    /// and a manager that records the commands it gets.
    /// </summary>
    public class SpacemouseInputDeviceTests : IDisposable
    {
        private class FakeSpacemouse : ISpacemousePro
        {
            public readonly List<string> Calls = new List<string>();
            private SpacemouseData _next;

            public event Action OnConnected;
            public event Action OnDisconnected;
            public event EventHandler<DeviceDataEventArgs> DataReceived;
            public bool IsConnected { get; private set; }

            public void Connect() => Calls.Add("Connect");
            public void LedOn() => Calls.Add("LedOn");
            public void LedOff() => Calls.Add("LedOff");
            public void Rezero() => Calls.Add("Rezero");
            public SpacemouseData ProcessData(byte[] data) => _next;

            public void Send(SpacemouseData data)
            {
                _next = data;
                DataReceived?.Invoke(this, new DeviceDataEventArgs(new byte[] { (byte)data.reportType }));
            }

            public void Plug(bool connected)
            {
                IsConnected = connected;
                (connected ? OnConnected : OnDisconnected)?.Invoke();
            }
        }

        internal class RecordingManager : IInputDeviceManager, IPlaybackModeInput, INavigationModeInput, IPtzModeInput,
            IDatePickerModeInput, IDialogEnterModeInput
        {
            private readonly List<string> _calls = new List<string>();

            public string[] Calls { get { lock (_calls) return _calls.ToArray(); } }

            public void Clear() { lock (_calls) _calls.Clear(); }

            private void Add(string call) { lock (_calls) _calls.Add(call); }

            private Task AddTask(string call) { Add(call); return Task.CompletedTask; }

            public void Connected(DeviceTypeId deviceTypeId) => Add("Connected " + deviceTypeId);
            public void LoadShortcut(int shortcutNumber, GSeriesInputDeviceBase keyboardBase) => Add("Shortcut " + shortcutNumber);
            public void Disconnected(DeviceTypeId deviceTypeId) => Add("Disconnected " + deviceTypeId);
            public void ExitFullscreenOrToggleNavigationInputMode() => Add("ExitFullscreenOrToggleNavigation");
            public void TogglePtzInputMode(bool isAltHeldDown) => Add("TogglePtz " + isAltHeldDown);
            public void Snapshot() => Add("Snapshot");
            public void LoadLastViewedCamera() => Add("LastCamera");
            public void ShowHelp() => Add("Help");
            public void ToggleFullscreen() => Add("Fullscreen");
            public void LoadNextCameraInList() => Add("NextCamera");
            public void LoadPreviousCameraInList() => Add("PreviousCamera");
            public Task TogglePlayback() => AddTask("TogglePlayback");
            public void AddBookmark() => Add("Bookmark");
            public void ToggleDatePicker() => Add("DatePicker");
            public Task StepBack() => AddTask("StepBack");
            public Task StepForward() => AddTask("StepForward");
            public Task Play() => AddTask("Play");
            public Task Pause() => AddTask("Pause");
            public Task SpeedReverse(bool isShiftKeyDown, bool autoIncrement) => AddTask($"SpeedReverse {isShiftKeyDown} {autoIncrement}");
            public Task SpeedForward(bool isShiftKeyDown, bool autoIncrement) => AddTask($"SpeedForward {isShiftKeyDown} {autoIncrement}");
            public void StopSpeedAutoIncrement() => Add("StopSpeed");
            public void NavigateLeft() => Add("Left");
            public void NavigateRight() => Add("Right");
            public void NavigateUp() => Add("Up");
            public void NavigateDown() => Add("Down");
            public void NavigateStop() => Add("Stop");
            public void HandleData(int x, int y, int z, int u) => Add($"Ptz {x} {y} {z} {u}");
            public void PtzHome() => Add("Home");
            public void CloseIris() => Add("CloseIris");
            public void OpenIris() => Add("OpenIris");
            public void StopIris() => Add("StopIris");
            public void IncreaseFocus() => Add("IncreaseFocus");
            public void DecreaseFocus() => Add("DecreaseFocus");
            public void StopFocus() => Add("StopFocus");
            public void DatePickerEnter() => Add("DateEnter");
            public void DatePickerLeft() => Add("DateLeft");
            public void DatePickerRight() => Add("DateRight");
            public void DatePickerUp() => Add("DateUp");
            public void DatePickerDown() => Add("DateDown");
            public void DatePickerJumpLeft() => Add("DateJumpLeft");
            public void DatePickerJumpRight() => Add("DateJumpRight");
            public void DatePickerStop() => Add("DateStop");
            public void DialogEnter() => Add("DialogEnter");
        }

        private readonly FakeSpacemouse _spacemouse = new FakeSpacemouse();
        private readonly RecordingManager _manager = new RecordingManager();
        private readonly SpacemouseInputDevice _device;

        public SpacemouseInputDeviceTests()
        {
            _device = new SpacemouseInputDevice(_manager, _spacemouse);
        }

        private void Press(params uint[] buttons)
        {
            var data = new SpacemouseData { reportType = ReportType.Buttons };
            data.PressedKeys.AddRange(buttons.Select(b => (Keys)b));
            _spacemouse.Send(data);
        }

        private void Knob(int x, int y, int z, int? push = null)
        {
            if (push.HasValue)
            {
                _spacemouse.Send(new SpacemouseData { reportType = ReportType.Translation, updown = push.Value });
            }
            _spacemouse.Send(new SpacemouseData { reportType = ReportType.Rotation, rotationX = x, rotationY = y, Z = z });
        }

        [Fact]
        public void ADeviceThatIsNotAttachedStaysNotConnected()
        {
            var manager = new RecordingManager();
            var spacemouse = new SpacemousePro();
            var device = new SpacemouseInputDevice(manager, spacemouse);
            try
            {
                Assert.False(spacemouse.IsConnected);
                Assert.DoesNotContain(manager.Calls, c => c.StartsWith("Connected"));
            }
            finally
            {
                device.Shutdown();
            }
        }

        [Fact]
        public void ConnectingLightsOffAndRezeroesAndModesSwitchTheLed()
        {
            Assert.Equal(new[] { "Connect" }, _spacemouse.Calls);
            _spacemouse.Plug(true);
            _spacemouse.Plug(false);
            Assert.Equal(new[] { "Connect", "LedOff", "Rezero" }, _spacemouse.Calls);
            Assert.Equal(new[] { "Connected SPACEMOUSE", "Disconnected SPACEMOUSE" }, _manager.Calls);

            _device.Mode(InputDeviceMode.PtzMode);
            _device.Mode(InputDeviceMode.PtzMode);
            _device.Mode(InputDeviceMode.PlaybackMode);
            Assert.Equal(new[] { "LedOn", "LedOff" }, _spacemouse.Calls.Skip(3));
        }

        [Fact]
        public void ButtonsGiveTheAppCommandsOfTheMode()
        {
            Press(0x800);
            Press(0x400, 0x2, 0x1, 0x4000, 0x8, 0x4, 0x100, 0x200, 0x2000, 0x1000);
            Assert.Equal(new[] { "TogglePtz False", "Snapshot", "LastCamera", "Help", "Fullscreen", "NextCamera", "TogglePlayback", "Bookmark", "DatePicker" },
                _manager.Calls);

            // Home, iris and focus only in PTZ; Escape (close iris) going up gives the iris stop.
            _manager.Clear();
            _device.Mode(InputDeviceMode.DigitalPtzMode);
            Press(0x1000, (uint)Keys.Escape, (uint)Keys.Shift);
            Press();
            Assert.Equal(new[] { "Home", "CloseIris", "IncreaseFocus", "StopIris", "StopFocus" }, _manager.Calls);

            // The date picker and dialogs take the PTZ button as enter, and nothing else.
            _manager.Clear();
            _device.Mode(InputDeviceMode.DatePickerMode);
            Press(0x400);
            Press(0x800);
            _device.Mode(InputDeviceMode.DialogEnterMode);
            Press(0x800);
            Assert.Equal(new[] { "DateEnter", "DialogEnter" }, _manager.Calls);
        }

        [Fact]
        public void KnobMovesNavigatePlaybackAndDatePickerOnlyWhenLeavingOrReachingRest()
        {
            Knob(-300, 0, 0);
            Knob(-320, 0, 0);
            Knob(0, 0, 0);
            Knob(0, 300, 0);
            Assert.Equal(new[] { "Left", "Stop", "Down" }, _manager.Calls);

            _manager.Clear();
            _device.Mode(InputDeviceMode.PlaybackMode);
            Knob(0, 0, 0);
            Knob(300, -300, -300);
            Knob(0, 0, 0);
            // Navigation left the knob off rest, so coming back to rest first stops the speed change.
            Assert.Equal(new[] { "StopSpeed", "StepForward", "Play", "SpeedReverse False True", "StopSpeed" }, _manager.Calls);

            _manager.Clear();
            _device.Mode(InputDeviceMode.DatePickerMode);
            Knob(-300, 0, 300);
            Assert.Equal(new[] { "DateLeft", "DateJumpRight" }, _manager.Calls);
        }

        [Fact]
        public void PushingTheKnobDownFiresOnceUntilItIsLetGo()
        {
            Knob(0, 0, 0, push: 340);
            Knob(0, 0, 0, push: 345);
            Knob(0, 0, 0, push: 0);
            Knob(0, 0, 0, push: 340);
            Assert.Equal(2, _manager.Calls.Count(c => c == "ExitFullscreenOrToggleNavigation"));
            Assert.Equal("ExitFullscreenOrToggleNavigation", _manager.Calls.Last());
        }

        [Fact]
        public void PtzMotionGoesThroughTheLoopScaledToTheCameraRange()
        {
            _device.Mode(InputDeviceMode.PtzMode);
            Knob(350, -175, 0);
            WaitFor("Ptz 1000 -500 0 0");
            Knob(0, 0, 0);
            WaitFor("Ptz 0 0 0 0");
        }

        private void WaitFor(string call)
        {
            for (int i = 0; i < 100 && !_manager.Calls.Contains(call); i++)
            {
                Thread.Sleep(20);
            }
            Assert.Contains(call, _manager.Calls);
        }

        public void Dispose()
        {
            _device.Shutdown();
        }
    }
}
