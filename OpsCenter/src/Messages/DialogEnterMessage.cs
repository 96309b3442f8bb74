using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Broadcast message to enable enter keypress to open dialog
    /// </summary>
    public class DialogEnterMessage : MessageBase
    {
        /// <summary>
        /// True when the dialog is open, false when it closes.
        /// </summary>
        public bool IsOpen
        {
            get;
            set;
        }

        public DialogEnterMessage(bool isOpen)
        {
            IsOpen = isOpen;
        }
    }
}
