/*
 * Wraps a triggered hotkey's event arguments in a messenger message so receivers can read them.
 */
using GalaSoft.MvvmLight.Messaging;
using NHotkey;

namespace Dranetia.Phoenix.UI.Util.Keyboard.Messages
{
    public class ApplicationGlobalKeyMessage : MessageBase
    {
        public ApplicationGlobalKeyMessage(HotkeyEventArgs args)
        {
            Args = args;
        }

        public HotkeyEventArgs Args { get; set; }
    }
}
