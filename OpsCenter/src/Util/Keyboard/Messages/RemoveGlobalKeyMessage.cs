/*
 * Messenger message carrying one keyboard shortcut, given directly or looked up by display string
 * through the container's IKeyboardShortcutManager.
 */
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Util.Keyboard.Messages
{
    public class RemoveGlobalKeyMessage : MessageBase
    {
        public IPhxKeyboardShortcut Shortcut { get; set; }
        /// <summary>
        /// Gives an empty string rather than null when Shortcut is null, for example after a string
        /// lookup that returned null.
        /// </summary>
        public string ShortcutDisplayString { get { return Shortcut == null ? string.Empty : Shortcut.DisplayString; } }

        public RemoveGlobalKeyMessage(IPhxKeyboardShortcut shortcut)
        {
            Shortcut = shortcut;
        }

        public RemoveGlobalKeyMessage(string shortcutDisplayString)
        {
            var keyboardShortcutManager = ViewModelLocator.Container.Resolve<IKeyboardShortcutManager>();
            var shortcut = keyboardShortcutManager.GetKeyboardShortcut(shortcutDisplayString);
            Shortcut = shortcut;
        }
    }
}
