using System;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Describes what events to include in a tour when considering recordings, alerts, or other conditions.
    /// </summary>
    public enum EventsToIncludeMode
    {
        /// <summary>
        /// When a data source is streaming and alert or recording occurs, Immersion will display that data source.
        /// Enum value is the default setting.
        /// </summary>
        ALERT_BASED,
        /// <summary>
        /// A hand selected tour of alerts.
        /// </summary>
        SELECTED
    }
}
