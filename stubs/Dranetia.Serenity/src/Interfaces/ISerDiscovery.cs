// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerDiscovery
    {
        System.DateTime? Initiated { get; }

        bool IsDiscovering { get; }

        bool IsInitializing { get; }

        int NumDiscovered { get; }

        int NumInitializationErrors { get; }

        int NumInitialized { get; }

        Task Trigger(bool isUpnpSelected = default, bool isOnvifSelected = default);

        /// <summary>Discovery of the given hosts only.</summary>
        Task Trigger(System.Collections.Generic.List<Dranetia.Serenity.Resources.SerDeviceSearch> hosts);
    }
}
