// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerDiscovery
    {
        object Initiated { get; }

        bool IsDiscovering { get; }

        bool IsInitializing { get; }

        object NumDiscovered { get; }

        object NumInitializationErrors { get; }

        object NumInitialized { get; }

        Task Trigger(bool isUpnpSelected = default, bool isOnvifSelected = default);
    }
}
