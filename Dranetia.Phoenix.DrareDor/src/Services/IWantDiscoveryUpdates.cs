/*
 * Callback contract for objects told when device discovery starts, changes status, finishes
 * scanning, and initializes.
 */
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public interface IWantDiscoveryUpdates
    {
        void OnDiscoveryStatusChange(DiscoverModel model);
        void OnDiscoveryStarted();
        void OnDiscoveryScanCompleted();
        void OnInitializationStarted();
        void OnInitializationCompleted();
    }
}
