using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// A command that a window's key bindings call: KeyBindingCommandUtil.BindAll binds it to each of its gestures.
    /// </summary>
    public interface IKeyBindingCommand : ICommand
    {
        /// <summary>The key gestures that run the command where it is bound.</summary>
        InputGestureCollection InputGestures { get; }

        /// <summary>The parameter a binding of the gesture on the target hands to the command.</summary>
        object ParameterFor(InputGesture gesture, UIElement target);
    }

    /// <summary>
    /// A command that a window's key bindings call (VCR keys, PTZ activation, escape, global shortcuts).
    /// </summary>
    public class KeyBindingCommand : RelayCommand, IKeyBindingCommand
    {
        public KeyBindingCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }

        public InputGestureCollection InputGestures { get; } = new InputGestureCollection();

        public object ParameterFor(InputGesture gesture, UIElement target) => null;
    }

    /// <summary>
    /// A key binding command that takes the binding's parameter: the gesture itself, or the element it is bound on.
    /// </summary>
    public class KeyBindingCommand<T> : RelayCommand<T>, IKeyBindingCommand
    {
        public KeyBindingCommand(Action<T> execute, Func<T, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }

        public InputGestureCollection InputGestures { get; } = new InputGestureCollection();

        public object ParameterFor(InputGesture gesture, UIElement target) =>
            gesture is T ? gesture : target is T ? (object)target : default(T);
    }
}
