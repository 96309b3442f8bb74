using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <inheritdoc />
    public class LaunchContentFactory : ILaunchContentFactory
    {
        public Type GenericPayloadType => typeof(LaunchContent);

        public Type GenericPayloadListType => typeof(List<LaunchContent>);

        /// <summary>A plug-in to start in a cell; an overlay plug-in starts over the cell's video.</summary>
        public object Get(PluginMetaData plugin)
        {
            if (plugin == null) return null;
            if (plugin.Type == PluginType.Overlay)
            {
                return new LaunchOverlayPlugin { PluginId = plugin.ID, PluginKey = plugin.Key, PluginArgs = plugin.Args };
            }
            return new LaunchContentPlugin { PluginId = plugin.ID, PluginKey = plugin.Key, PluginArgs = plugin.Args };
        }

        /// <summary>The bookmark's camera, paused at the bookmark's time.</summary>
        public object Get(BookmarkModel bookmark)
        {
            return bookmark == null ? null : new LaunchDataSource { DataSourceId = bookmark.DataSourceId, StartTimeUtc = bookmark.Time };
        }

        /// <summary>The cameras, live.</summary>
        public object Get(IList<ISerDataSource> dataSources)
        {
            return (dataSources ?? new List<ISerDataSource>())
                .Select(d => (LaunchContent)new LaunchDataSource { DataSourceId = d.ID, IsPlaying = true })
                .ToList();
        }
    }
}
