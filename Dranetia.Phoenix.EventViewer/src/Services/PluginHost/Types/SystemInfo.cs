/*
 * Adapts the plugin library's SystemInfo to ISystemInfo, reading each property from the wrapped
 * instance on every access, so values follow that instance.
 */
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Dranetia.Phoenix.EventViewer.Services.PluginHost.Types
{
    internal class SystemInfo : ISystemInfo
    {
        private readonly Dranetia.Phoenix.PluginHostInterfaces.SystemInfo _pluginSysInfo;

        /// <summary>
        /// The argument is not checked; a null one fails only when a property is read.
        /// </summary>
        public SystemInfo(Dranetia.Phoenix.PluginHostInterfaces.SystemInfo pluginSysInfo)
        {
            _pluginSysInfo = pluginSysInfo;
        }

        #region Properties

        public string AuthToken => _pluginSysInfo.AuthToken;
        public string BaseURI => _pluginSysInfo.BaseURI;
        public string Id => _pluginSysInfo.Id;
        public string Name => _pluginSysInfo.Name;

        #endregion Properties
    }
}
