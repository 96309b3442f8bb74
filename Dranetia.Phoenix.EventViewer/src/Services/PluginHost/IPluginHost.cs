using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Phoenix.EventViewer.Services.PluginHost.Types;

namespace Dranetia.Phoenix.EventViewer.Services.PluginHost
{
    /// <summary>
    /// IPluginHost Interface
    /// </summary>
    internal interface IPluginHost
    {
        /// <summary>
        /// Hands this service the SDK host it wraps; AuthToken holds the host's default token until
        /// a system is selected.
        /// </summary>
        void SetHost(IHost host);

        /// <summary>
        /// The Dranetia host auth token as implemented by the plugin SDK
        /// A default (first) token is provided during initialization.
        /// A token for the selected Dranetia system is retrieved from
        /// GetConnectedSystems() and set when SelectedSystem is changed.
        /// </summary>
        string AuthToken { get; }

        /// <summary>
        /// Base URI of the currently selected system.
        /// This value is set when retrieving connected systems.
        /// </summary>
        string BaseUri { get; }

        /// <summary>
        /// Requests a list of all Dranetia server systems connected to
        /// the common Dranetia host.
        /// </summary>
        Task<List<ISystemInfo>> GetConnectedSystems();

        /// <summary>
        /// Undocumented call to preload streams for responsive viewing by the
        /// user.
        /// </summary>
        void InitiateStreams(List<string> cameraList);

        /// <summary>
        /// Asks the host to close this plugin; it returns void, so nothing can be awaited for the
        /// close to finish.
        /// </summary>
        void RequestClose();

        void Register();
    }
}
