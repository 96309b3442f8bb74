/*
 * Message reporting the jump-to-time popup's open state; IsOpen starts as the constructor argument
 * and stays settable.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    public class JumpToTimePopupChangeMessage : MessageBase
    {
        public bool IsOpen
        {
            get; set;
        }

        public JumpToTimePopupChangeMessage(bool isOpen)
        {
            IsOpen = isOpen;
        }
    }
}
