using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// The lock (protection) of a bookmark.
    /// </summary>
    public class BookmarkLockModel : SeObservableObject
    {
    }
}
