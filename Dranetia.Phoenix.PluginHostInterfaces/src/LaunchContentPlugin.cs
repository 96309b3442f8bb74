using System;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>A plug-in to start in a cell.</summary>
    [Serializable]
    public class LaunchContentPlugin : LaunchContent
    {
        public string PluginArgs { get; set; }

        public string PluginId { get; set; }

        public string PluginKey { get; set; }
    }
}
