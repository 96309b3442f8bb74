using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Informs the application when a call to load bookmarks is complete
    /// </summary>
    public class BookmarksLoadedMessage : MessageBase
    {
    }
}
