using System;
using System.Collections.Generic;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// Makes what is dragged out of the client's lists: the plug-ins' launch content, the same that plug-ins hand to
    /// the client, so a cell or plug-in takes a drop from either.
    /// </summary>
    public interface ILaunchContentFactory
    {
        /// <summary>The drag format of one piece of launch content.</summary>
        Type GenericPayloadType { get; }

        /// <summary>The drag format of a list of launch content.</summary>
        Type GenericPayloadListType { get; }

        object Get(PluginMetaData plugin);

        object Get(BookmarkModel bookmark);

        object Get(IList<ISerDataSource> dataSources);
    }
}
