using System.Threading.Tasks;

namespace Dranetia.Phoenix.PhoenixInputDevices.Interfaces
{
    /// <summary>What a device drives in playback mode.</summary>
    public interface IPlaybackModeInput
    {
        Task StepBack();

        Task StepForward();

        Task Play();

        Task Pause();

        /// <summary>Steps the reverse speed; with <paramref name="autoIncrement"/> it keeps stepping until stopped.</summary>
        Task SpeedReverse(bool isShiftKeyDown, bool autoIncrement);

        /// <summary>Steps the forward speed; with <paramref name="autoIncrement"/> it keeps stepping until stopped.</summary>
        Task SpeedForward(bool isShiftKeyDown, bool autoIncrement);

        void StopSpeedAutoIncrement();
    }

    /// <summary>What a device drives in navigation mode.</summary>
    public interface INavigationModeInput
    {
        void NavigateLeft();

        void NavigateRight();

        void NavigateUp();

        void NavigateDown();

        void NavigateStop();
    }

    /// <summary>What a device drives in the PTZ modes.</summary>
    public interface IPtzModeInput
    {
        /// <summary>Moves the camera: pan, tilt, zoom and pedestal, each from -1000 to 1000.</summary>
        void HandleData(int x, int y, int z, int u);

        void PtzHome();

        void CloseIris();

        void OpenIris();

        void StopIris();

        void IncreaseFocus();

        void DecreaseFocus();

        void StopFocus();
    }

    /// <summary>What a device drives while the date picker is open.</summary>
    public interface IDatePickerModeInput
    {
        void DatePickerEnter();

        void DatePickerLeft();

        void DatePickerRight();

        void DatePickerUp();

        void DatePickerDown();

        void DatePickerJumpLeft();

        void DatePickerJumpRight();

        void DatePickerStop();
    }

    /// <summary>What a device drives while a dialog waits for enter.</summary>
    public interface IDialogEnterModeInput
    {
        void DialogEnter();
    }

    /// <summary>The cell call-up mode of the input-device host; no device of this library calls into it.</summary>
    public interface IAssignDataSourceModeInput
    {
    }
}
