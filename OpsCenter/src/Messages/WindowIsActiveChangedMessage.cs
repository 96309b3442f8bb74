using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Tells a window (sent with its message token) whether it is to count as active again.
    /// </summary>
    public class WindowIsActiveChangedMessage : MessageBase
    {
        public bool IsActive { get; set; }
    }
}
