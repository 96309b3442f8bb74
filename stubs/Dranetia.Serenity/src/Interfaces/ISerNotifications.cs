// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerNotifications : System.Collections.Generic.IEnumerable<ISerNotification>
    {

        System.Threading.Tasks.Task<ISerNotification> CreateNotification();
    }
}
