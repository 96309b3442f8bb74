// Stand-in for the video server's client SDK (Dranetia.Serenity): a system's event service.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerEventManager
    {
        Task<ISerEventNotifier> GetSerEventNotifierAsync(bool includeClientEvents);
    }
}
