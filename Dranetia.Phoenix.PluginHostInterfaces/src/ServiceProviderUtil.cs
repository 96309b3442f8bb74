using System;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    public static class ServiceProviderUtil
    {
        /// <summary>
        /// The host's service of type T, or null when the host has none (or no host is given).
        /// </summary>
        public static T GetService<T>(this IServiceProvider provider) where T : class
        {
            return provider?.GetService(typeof(T)) as T;
        }
    }
}
