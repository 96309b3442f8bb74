/*
 * Data-source launch content with plugin strings added. As a LaunchDataSource, the sequence list
 * accepts it.
 */
using System;

namespace Mapping.DragDropSortList
{
    [Serializable]
    public class LaunchOverlayPlugin : LaunchDataSource
    {
        public string PluginArgs { get; set; }

        public string PluginId { get; set; }

        public string PluginKey { get; set; }
    }
}
