using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Finds the installed plug-ins.</summary>
    public interface IPluginDiscoveryService
    {
        /// <summary>Each plug-in as it is found (those found earlier too).</summary>
        IObservable<PluginMetaData> AvailablePlugins { get; }

        /// <summary>The plug-ins found so far.</summary>
        IList<PluginMetaData> FoundPlugins { get; }
    }
}
