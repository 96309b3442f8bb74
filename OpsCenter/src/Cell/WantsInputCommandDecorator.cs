/*
 * Wraps an async command so that each execution first tells the joystick/keyboard helper that the
 * cell wants that input, then runs the wrapped command through the base delegate.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Cell
{
  public class WantsInputCommandDecorator<T> : AsyncDelegateCommand<T>
  {
    private readonly ICellJoystickKeyboardHelper _cellJoystickKeyboardHelper;

    public WantsInputCommandDecorator(IAsyncCommand<T> decoratedCommand, ICellJoystickKeyboardHelper cellJoystickKeyboardHelper)
      : base(p => decoratedCommand.ExecuteAsync(p))
    {
      this._cellJoystickKeyboardHelper = cellJoystickKeyboardHelper;
    }

    public override Task ExecuteAsync(object parameter)
    {
      // The flag is set before the wrapped command starts, and it is set even if that command
      // later fails.
      this._cellJoystickKeyboardHelper.SetWantsJoystickOrKeyboardInput(true);
      return base.ExecuteAsync(parameter);
    }
  }
}
