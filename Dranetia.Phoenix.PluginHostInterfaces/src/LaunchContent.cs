using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>
    /// Something a plug-in asks the host to show in its cells; ReservedParams carry host-specific extras.
    /// </summary>
    [Serializable]
    public abstract class LaunchContent
    {
        public IDictionary<string, string> ReservedParams { get; set; }
    }
}
