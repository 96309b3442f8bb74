namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Has the ability to determine if a class contains a plugin, and if so, extract it.
    /// </summary>
    public interface IPluginFinder
    {
        /// <summary>
        /// Try to extract plugin from the requested container.
        /// </summary>
        /// <typeparam name="T">The type of container to search for plugins</typeparam>
        /// <param name="pluginContainer">The container</param>
        /// <returns>The list of plugins found</returns>
        Task<IList<ICanShutdown>> ExtractPlugins<T>(T pluginContainer);

        /// <summary>
        /// Determines if any plugins are in the pluginContainer
        /// </summary>
        /// <typeparam name="T">The type of container to search for plugins</typeparam>
        /// <param name="pluginContainer">The container</param>
        /// <returns>True if parameters contain any plugins, false otherwise</returns>
        Task<bool> AnyPlugins<T>(T pluginContainer);
    }
}
