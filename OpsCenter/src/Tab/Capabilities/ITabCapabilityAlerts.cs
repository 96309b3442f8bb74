/*
 * Declares an optional tab capability with one asynchronous operation, which loads an alert
 * together with a given sync playback bar view model.
 */
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Provides alert-related operation.
    /// </summary>
    public interface ITabCapabilityAlerts : ITabCapability
    {
        System.Threading.Tasks.Task LoadAlert(IAlert alert, SyncPlaybackBarViewModel syncPlaybackBarViewModel);
    }
}
