using System;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// A command that a window's key bindings call (VCR keys, PTZ activation, escape, global shortcuts).
    /// </summary>
    public class KeyBindingCommand : RelayCommand
    {
        public KeyBindingCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }

    /// <summary>
    /// A key binding command that takes the binding's parameter.
    /// </summary>
    public class KeyBindingCommand<T> : RelayCommand<T>
    {
        public KeyBindingCommand(Action<T> execute, Func<T, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
