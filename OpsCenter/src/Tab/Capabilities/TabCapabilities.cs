using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Defines the capabilities of Tabs in Phoenix.
    /// </summary>
    public abstract class TabCapabilities
    {
        /// <summary>
        /// Each capability area is supplied by the caller and exposed unchanged; a tab that lacks
        /// an area can pass one of the null capabilities, which report IsSupported as false.
        /// </summary>
        public TabCapabilities(ITabCapabilitySyncPlayback syncPlayback, 
            ITabCapabilityPtz ptz, 
            ITabCapabilityPlayback playback,
            ITabCapabilityNavigation navigation,
            ITabCapabilityCells cells,
            ITabCapabilityPlugins plugins,
            ITabCapabilityAlerts alerts)
        {
            this.SyncPlayback = syncPlayback;
            this.Ptz = ptz;
            this.Playback = playback;
            this.Navigation = navigation;
            this.Cells = cells;
            this.Plugins = plugins;
            this.Alerts = alerts;
        }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to Synchronized Playback
        /// </summary>
        public ITabCapabilitySyncPlayback SyncPlayback { get; }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to interacting with the
        /// PTZ cameras in each cell.
        /// </summary>
        public ITabCapabilityPtz Ptz { get; }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to Playback to produce.
        /// </summary>
        public ITabCapabilityPlayback Playback { get; }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to navigation between cells, zones, and
        /// maximization and un-maximization of cells.
        /// </summary>
        public ITabCapabilityNavigation Navigation { get; }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to the cells that are in the Tab.
        /// </summary>
        public ITabCapabilityCells Cells { get; }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to plugins.
        /// </summary>
        public ITabCapabilityPlugins Plugins { get; }

        /// <summary>
        /// Gets the capabilities of the Tab when it comes down to Loading an Alert.
        /// </summary>
        public ITabCapabilityAlerts Alerts { get; }
    }

    /// <summary>
    /// Base class for a null Tab capability
    /// </summary>
    public abstract class NullTabCapability : ITabCapability
    {
        /// <summary>
        /// Protected so that only concrete null capabilities for a specific area can be created.
        /// </summary>
        protected NullTabCapability(){}

        /// <summary>
        /// A Null Capability is always not supported.
        /// </summary>
        public bool IsSupported => false;
    }
}
