using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// This message should be sent when all currently active connections should be disconnected
    /// and ops center should return to the login screen.
    /// </summary>
    /// <remarks>
    /// This message currently acts as the exclusive event bus between the OpsCenter with Analytics
    /// and OpsCenter without modules.  It is important that this included in a mediator pattern to
    /// prevent dramatically increase coupling by using direct references.
    /// </remarks>
    public class DisconnectAllMessage : MessageBase
    {
    }
}
