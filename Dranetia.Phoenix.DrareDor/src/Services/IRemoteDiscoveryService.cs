using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Disposable; callers should dispose it when done with discovery.
    /// </summary>
    public interface IRemoteDiscoveryService : IDisposable
    {
        /// <summary>
        /// Returns a snapshot of what the discovery service knows about the couplers 
        /// and devices it's currently aware of at the time of calling.
        /// </summary>
        Task<DiscoverModel> GetDiscoverModel(bool allowCache = false);   

        /// <summary>
        /// Subscribe to changes to discovered couplers and devices
        /// </summary>
        void SubscribeToDiscoverChanges(IWantDiscoveryUpdates observer);

        /// <summary>
        /// Stop subscribing to changes to discovered couplers and devices
        /// </summary>
        void UnsubscribeToDiscoverChanges(IWantDiscoveryUpdates observer);

        /// <summary>
        /// Task for the connection to the discovery service; await it before use.
        /// </summary>
        Task ConnectingTask { get; }
    }
}
