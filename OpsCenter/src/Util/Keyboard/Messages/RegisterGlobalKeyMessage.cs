/*
 * Messenger message carrying a keyboard shortcut and a handler type. It can be built from a
 * shortcut object or from a display string.
 */
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Util.Keyboard.Messages
{
    public class RegisterGlobalKeyMessage : MessageBase
    {
        public IPhxKeyboardShortcut Shortcut { get; set; }
        public HandlerType Type { get; set; }

        public RegisterGlobalKeyMessage(IPhxKeyboardShortcut shortcut, HandlerType type)
        {
            Shortcut = shortcut;
            Type = type;
        }

        public RegisterGlobalKeyMessage(string shortcutDisplayString, HandlerType type)
        {
            // The container must already hold an IKeyboardShortcutManager when this runs. Whatever
            // GetKeyboardShortcut returns for the string, null included, is stored without a
            // check.
            var keyboardShortcutManager = ViewModelLocator.Container.Resolve<IKeyboardShortcutManager>();
            var shortcut = keyboardShortcutManager.GetKeyboardShortcut(shortcutDisplayString);
            Shortcut = shortcut;
            Type = type;
        }
    }
}
