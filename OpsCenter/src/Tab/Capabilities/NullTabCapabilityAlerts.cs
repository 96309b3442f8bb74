/*
 * Alert capability for tabs that cannot load alerts. Loading returns an already completed task and
 * does nothing.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    public class NullTabCapabilityAlerts : NullTabCapability, ITabCapabilityAlerts
    {
        public Task LoadAlert(IAlert alert, SyncPlaybackBarViewModel syncPlaybackBarViewModel)
        {
            return Task.CompletedTask;
        }
    }
}
