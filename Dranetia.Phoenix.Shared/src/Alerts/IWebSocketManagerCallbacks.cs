using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Shared.Alerts
{
    /// <summary>Told by a <see cref="WebSocketManager"/> when its event feed opens and of each event.</summary>
    public interface IWebSocketManagerCallbacks
    {
        Task WebSocketConnectionEstablished(WebSocketManager sender);

        Task WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent);
    }
}
