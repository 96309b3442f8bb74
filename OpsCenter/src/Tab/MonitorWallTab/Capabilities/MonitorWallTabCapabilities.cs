/*
 * Builds the capability set for a monitor wall tab entirely from null implementations, so sync
 * playback, PTZ, playback, navigation, cells, plugins and alerts all use their Null variants. Each
 * tab gets fresh instances of all seven.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab.Capabilities
{
    public class MonitorWallTabCapabilities : TabCapabilities
    {
        public MonitorWallTabCapabilities(MonitorWallTabViewModel tabViewModel)
            : base(new NullTabCapabilitySyncPlayback(),
                   new NullTabCapabilityPtz(),
                   new NullTabCapabilityPlayback(),
                   new NullTabCapabilityNavigation(),
                   new NullTabCapabilityCells(),
                   new NullTabCapabilityPlugins(),
                   new NullTabCapabilityAlerts())
        {
        }
    }
}
