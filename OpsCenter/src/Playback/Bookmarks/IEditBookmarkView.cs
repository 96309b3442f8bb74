/*
 * Bindable surface for the bookmark editor: permission flags, the bookmark being edited, whether
 * the editor stays open, and commands for the popup, save, delete, cancel and thumbnail load.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Commands;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Playback.Clips;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    public interface IEditBookmarkView
    {
        bool HasAddBookmarkPermission { get; set; }

        bool HasLockBookmarkPermission { get; set; }

        /// <summary>
        /// The command parameter is the ContextMenu the popup is shown from.
        /// </summary>
        IAsyncCommand<ContextMenu> ShowAddBookmarkPopupCommand { get; set; }

        IAsyncCommand SaveBookmarkCommand { get; set; }

        IAsyncCommand DeleteBookmarkCommand { get; set; }

        RelayCommand CancelBookmarkCommand { get; set; }

        IAsyncCommand LoadThumbnailCommand { get; set; }

        BookmarkModel EditBookmark { get; set; }

        bool EditBookmarkStaysOpen { get; set; }
    }
}
