using System;
using System.Threading;
using System.Threading.Tasks;
using Functional.Option;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Knows the installed plug-ins and starts each instance in its own plug-in host process.</summary>
    public interface IPluginFactory : IDisposable
    {
        Option<PluginMetaData> Get(string id, string key);

        Task<PluginModel> CreateNewInstance(int workspaceLayoutID, int outputWindow, BootMode mode, PluginMetaData pluginMetaData,
            string state, IPluginRequestAssistant requestAssistant, CancellationToken cancelToken);

        /// <summary>Whether a floor-map, street-map or VxMaps plug-in runs.</summary>
        bool IsMapLoaded { get; }

        bool IsStreetMapLoaded { get; }

        bool IsVxMapsLoaded { get; }
    }
}
