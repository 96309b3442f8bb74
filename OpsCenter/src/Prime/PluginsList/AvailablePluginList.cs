using System;
using System.Collections.ObjectModel;
using System.Windows;
using Dranetia.Phoenix.PluginHost.Host;

namespace Dranetia.Phoenix.UI.Prime.PluginsList
{
    /// <summary>The installed plug-ins, shown in the plug-in lists; the discovery service adds each as it finds it.</summary>
    public class AvailablePluginList
    {
        public AvailablePluginList(IPluginDiscoveryService discoveryService)
        {
            discoveryService.AvailablePlugins.Subscribe(plugin =>
            {
                var dispatcher = Application.Current?.Dispatcher;
                if (dispatcher == null || dispatcher.CheckAccess()) AvailablePlugins.Add(plugin);
                else dispatcher.InvokeAsync(() => AvailablePlugins.Add(plugin));
            });
        }

        public ObservableCollection<PluginMetaData> AvailablePlugins { get; } = new ObservableCollection<PluginMetaData>();
    }
}
