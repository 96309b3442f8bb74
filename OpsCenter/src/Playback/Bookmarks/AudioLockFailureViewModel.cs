using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// The warning shown when the audio of a locked bookmark could not be locked: the bookmark, why the lock
    /// failed, and whether to save the bookmark without locking its audio.
    /// </summary>
    public class AudioLockFailureViewModel : SeViewModelBase
    {
        private bool _saveIsChecked;

        public AudioLockFailureViewModel(BookmarkModel bookmark, string message)
        {
            Bookmark = bookmark;
            Message = message;
        }

        public BookmarkModel Bookmark { get; }

        public string Message { get; }

        /// <summary>
        /// Save the bookmark anyway, ignoring the audio lock.
        /// </summary>
        public bool SaveIsChecked
        {
            get { return _saveIsChecked; }
            set { Set(ref _saveIsChecked, value); }
        }
    }
}
