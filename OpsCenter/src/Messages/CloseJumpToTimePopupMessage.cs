/*
 * MVVM Light message with no payload; its type alone asks for the jump-to-time popup to close.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    public class CloseJumpToTimePopupMessage : MessageBase
    {
    }
}
