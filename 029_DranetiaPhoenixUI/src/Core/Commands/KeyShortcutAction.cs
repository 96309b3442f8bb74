using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// A keyboard shortcut and the action it runs.
    /// </summary>
    public class KeyShortcutAction
    {
        public KeyShortcutAction(KeyGesture gesture, ICommand command)
        {
            Gesture = gesture;
            Command = command;
        }

        public KeyGesture Gesture { get; }

        public ICommand Command { get; }

        /// <summary>Whether the pressed gesture is this shortcut's key with the same modifiers.</summary>
        public bool Matches(InputGesture gesture) =>
            gesture is KeyGesture keyGesture && keyGesture.Key == Gesture.Key && keyGesture.Modifiers == Gesture.Modifiers;

        /// <summary>Runs the action when it can run now; true when it ran.</summary>
        public bool TryExecute()
        {
            if (Command?.CanExecute(null) != true)
            {
                return false;
            }

            Command.Execute(null);
            return true;
        }
    }
}
