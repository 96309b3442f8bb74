using System;
using System.Collections.Generic;
using System.Windows.Input;
using static Dranetia.Phoenix.UI.Messages.KeyMessageBase;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// A keyboard shortcut and the action it runs.
    /// </summary>
    public class KeyShortcutAction
    {
        public KeyShortcutAction(KeyGesture gesture, ICommand command, KeyPressType pressType = KeyPressType.Unspecified)
        {
            Gesture = gesture;
            Command = command;
            PressType = pressType;
        }

        public KeyGesture Gesture { get; }

        public ICommand Command { get; }

        /// <summary>The key's press or release this shortcut runs on; Unspecified runs on either.</summary>
        public KeyPressType PressType { get; }

        /// <summary>Whether the pressed gesture is this shortcut's key with the same modifiers (and press or release).</summary>
        public bool Matches(InputGesture gesture, KeyPressType pressType = KeyPressType.Unspecified) =>
            gesture is KeyGesture keyGesture && keyGesture.Key == Gesture.Key && keyGesture.Modifiers == Gesture.Modifiers
            && (PressType == KeyPressType.Unspecified || PressType == pressType);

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
