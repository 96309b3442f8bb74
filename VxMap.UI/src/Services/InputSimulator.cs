using System.Threading.Tasks;
using DataTypes.Constants;
using WindowsInput;
using WindowsInput.Native;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Turns joystick directions into held arrow keys and the keypad +/- keys. It keeps one held
    /// key per axis, so each key gets exactly one KeyDown and one KeyUp.
    /// </summary>
    internal class InputSimulator : IInputSimulator
    {
        private readonly WindowsInput.InputSimulator _inputSimulator;

        public InputSimulator()
        {
            _inputSimulator = new WindowsInput.InputSimulator();
        }

        private VirtualKeyCode? _xCode;
        private VirtualKeyCode? _yCode;
        private VirtualKeyCode? _zCode;

        /// <summary>
        /// Axes are independent, so a diagonal holds an X key and a Y key together.
        /// </summary>
        public Task MoveJoystick(JoystickData data)
        {
            HandleX(data);
            HandleY(data);
            HandleZ(data);

            return Task.CompletedTask;
        }

        private void HandleX(JoystickData data)
        {
            if (data.IsRight)
            {
                // While a key is held, a change of direction on the same axis, such as right to
                // left, does not swap keys. The first key stays down until the axis returns to
                // neutral.
                if (!_xCode.HasValue)
                {
                    _xCode = VirtualKeyCode.RIGHT;
                    _inputSimulator.Keyboard.KeyDown(_xCode.Value);
                }
            }
            else if (data.IsLeft)
            {
                if (!_xCode.HasValue)
                {
                    _xCode = VirtualKeyCode.LEFT;
                    _inputSimulator.Keyboard.KeyDown(_xCode.Value);
                }
            }
            else
            {
                // The key is released only when the axis is neutral, and the held code is then
                // cleared so the next move can press again.
                if (_xCode.HasValue)
                {
                    _inputSimulator.Keyboard.KeyUp(_xCode.Value);
                    _xCode = null;
                }
            }
        }

        private void HandleY(JoystickData data)
        {
            if (data.IsUp)
            {
                if (!_yCode.HasValue)
                {
                    _yCode = VirtualKeyCode.UP;
                    _inputSimulator.Keyboard.KeyDown(_yCode.Value);
                }
            }
            else if (data.IsDown)
            {
                if (!_yCode.HasValue)
                {
                    _yCode = VirtualKeyCode.DOWN;
                    _inputSimulator.Keyboard.KeyDown(_yCode.Value);
                }
            }
            else
            {
                if (_yCode.HasValue)
                {
                    _inputSimulator.Keyboard.KeyUp(_yCode.Value);
                    _yCode = null;
                }
            }
        }

        private void HandleZ(JoystickData data)
        {
            if (data.IsZoomIn)
            {
                if (!_zCode.HasValue)
                {
                    _zCode = VirtualKeyCode.ADD;
                    _inputSimulator.Keyboard.KeyDown(_zCode.Value);
                }
            }
            else if (data.IsZoomOut)
            {
                if (!_zCode.HasValue)
                {
                    _zCode = VirtualKeyCode.SUBTRACT;
                    _inputSimulator.Keyboard.KeyDown(_zCode.Value);
                }
            }
            else
            {
                if (_zCode.HasValue)
                {
                    _inputSimulator.Keyboard.KeyUp(_zCode.Value);
                    _zCode = null;
                }
            }
        }
    }
}
