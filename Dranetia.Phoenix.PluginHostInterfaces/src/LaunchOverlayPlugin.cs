using System;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>A plug-in drawn over a camera's video in the cell.</summary>
    [Serializable]
    public class LaunchOverlayPlugin : LaunchDataSource
    {
        public string PluginArgs { get; set; }

        public string PluginId { get; set; }

        public string PluginKey { get; set; }
    }
}
