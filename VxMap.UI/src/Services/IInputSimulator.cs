/*
 * Turns joystick data into simulated input; callers await the returned task.
 */
using System.Threading.Tasks;
using DataTypes.Constants;

namespace VxMap.UI.Services
{
    public interface IInputSimulator
    {
        Task MoveJoystick(JoystickData data);
    }
}
