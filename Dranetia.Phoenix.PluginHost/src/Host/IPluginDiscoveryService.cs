using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Finds the installed plug-ins.</summary>
    public interface IPluginDiscoveryService
    {
        /// <summary>Each plug-in as it is found (those found earlier too).</summary>
        IObservable<PluginMetaData> AvailablePlugins { get; }

        /// <summary>The plug-ins found so far.</summary>
        IList<PluginMetaData> FoundPlugins { get; }

        /// <summary>Ends when every installed plug-in has been described.</summary>
        Task Discovered { get; }
    }
}
