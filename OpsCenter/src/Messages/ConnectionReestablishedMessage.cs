using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Message indicates connection to server is reestablished.
    /// </summary>
    public class ConnectionReestablishedMessage : MessageBase
    {
    }
}
