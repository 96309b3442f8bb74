using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Something that provides Monitor configurations <see cref="Monitor"/>
    /// </summary>
    public interface IMonitorProvider
    {
        /// <summary>
        /// Provide an enumerable collection of monitors.
        /// </summary>
        /// <returns>an enumerable collection of monitors</returns>
        IEnumerable<Monitor> GetMonitors();
    }
}
