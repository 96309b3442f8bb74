using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// A bookmark on a data source's recording.
    /// </summary>
    public interface IBookmark
    {
    }
}
