using System.Threading.Tasks;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.Interfaces
{
    /// <summary>The application commands that an input device's buttons and knob give, whatever the mode.</summary>
    public interface IInputDeviceManager
    {
        void Connected(DeviceTypeId deviceTypeId);

        void Disconnected(DeviceTypeId deviceTypeId);

        /// <summary>A G key of a G-series keyboard was pressed: the shortcut of its number.</summary>
        void LoadShortcut(int shortcutNumber, GSeriesInputDeviceBase keyboardBase);

        /// <summary>Leaves full screen, or else switches navigation input on or off.</summary>
        void ExitFullscreenOrToggleNavigationInputMode();

        /// <summary>Switches PTZ input on the selected cell on or off (digital PTZ when Alt is held).</summary>
        void TogglePtzInputMode(bool isAltHeldDown);

        void Snapshot();

        void LoadLastViewedCamera();

        void ShowHelp();

        void ToggleFullscreen();

        void LoadNextCameraInList();

        void LoadPreviousCameraInList();

        Task TogglePlayback();

        void AddBookmark();

        void ToggleDatePicker();
    }
}
