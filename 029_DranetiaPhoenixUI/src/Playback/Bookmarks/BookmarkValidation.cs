using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// Validation rules of a bookmark's fields.
    /// </summary>
    public static class BookmarkValidation
    {
    }
}
