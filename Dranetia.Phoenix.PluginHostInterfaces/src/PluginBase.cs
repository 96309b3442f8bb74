using System.Windows;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>
    /// Base of every plug-in class that the host loads: it names the plug-in and creates its
    /// control. A plug-in's constructor takes the IHost.
    /// </summary>
    public abstract class PluginBase
    {
        public abstract string Name { get; }

        public abstract string Description { get; }

        public abstract string Version { get; }

        public abstract string PluginID { get; }

        public abstract bool IsOverlay { get; }

        public abstract string GetPluginKey();

        public abstract FrameworkElement CreateControl();

        public abstract void Shutdown();
    }
}
