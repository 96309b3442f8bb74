/*
 * Serializable launch content with three plugin strings. It is not a LaunchDataSource, so the
 * sequence list ignores it.
 */
using System;

namespace Mapping.DragDropSortList
{
    [Serializable]
    public class LaunchContentPlugin : LaunchContent
    {
        public string PluginArgs { get; set; }

        public string PluginId { get; set; }

        public string PluginKey { get; set; }
    }
}
