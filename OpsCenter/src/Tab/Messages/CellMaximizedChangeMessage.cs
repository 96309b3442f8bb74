/*
 * Messenger payload carrying one maximized flag, fixed at construction because its setter is
 * private.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class CellMaximizedChangeMessage : MessageBase
    {
        public bool IsMaximized { get; private set; }

        public CellMaximizedChangeMessage(bool isMaximized)
        {
            IsMaximized = isMaximized;
        }
    }
}
