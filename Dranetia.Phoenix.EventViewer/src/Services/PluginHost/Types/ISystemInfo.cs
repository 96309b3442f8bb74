namespace Dranetia.Phoenix.EventViewer.Services.PluginHost.Types
{
    /// <summary>
    /// A connected system seen from the host; AuthToken and BaseURI belong together and must come
    /// from the same entry.
    /// </summary>
    internal interface ISystemInfo
    {
        /// <summary>
        /// Auth token for this host/system combination
        /// </summary>
        string AuthToken { get; }

        /// <summary>
        /// Base URI for this host/system combination
        /// </summary>
        string BaseURI { get; }

        /// <summary>
        /// GUID for this system
        /// </summary>
        string Id { get; }

        /// <summary>
        /// User-assigned friendly name for this system on the host
        /// </summary>
        string Name { get; }
    }
}
