/*
 * Lets callers set whether the wrapped video cell wants joystick or keyboard input, by writing the
 * flag straight onto the cell view model; it keeps no state besides that cell reference.
 */
#region

using Dranetia.Phoenix.UI.ViewModel;

#endregion

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellJoystickKeyboardHelper : ICellJoystickKeyboardHelper
    {
        public CellJoystickKeyboardHelper(VideoCellViewModelBase videoCellViewModel)
        {
            VideoCellViewModel = videoCellViewModel;
        }

        public VideoCellViewModelBase VideoCellViewModel { get; private set; }

        public void SetWantsJoystickOrKeyboardInput(bool wantsJoystickOrKeyboardInput)
        {
            VideoCellViewModel.WantsJoystickOrKeyboardInput = wantsJoystickOrKeyboardInput;
        }
    }
}
