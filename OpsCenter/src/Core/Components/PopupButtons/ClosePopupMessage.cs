/*
 * Empty MvvmLight message type that carries no data; receivers match on its type alone.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Core.Components.PopupButtons
{
    public class ClosePopupMessage : MessageBase
    {
        
    }
}
