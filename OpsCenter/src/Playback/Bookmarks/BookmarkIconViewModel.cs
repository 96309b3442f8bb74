using System;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    public class BookmarkIconViewModel : SeViewModelBase
    {
        #region private fields

        private readonly BookmarkModel _bookmark;
        private readonly IBookmarkManager _bookmarkManager;
        private GalaSoft.MvvmLight.Command.RelayCommand _deleteBookmarkCommand;
        private GalaSoft.MvvmLight.Command.RelayCommand _editBookmarkCommand;

        private IEditBookmarkView _editBookmarkViewModel;
        private BookmarkModel _editBookmark;

        #endregion

        #region Commands

        /// <summary>
        /// Command used to show confirm delete bookmark view
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand DeleteBookmarkCommand
        {
            get { return _deleteBookmarkCommand; }
            private set { _deleteBookmarkCommand = value; }
        }


        /// <summary>
        /// Command used to show edit bookmark view
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand EditBookmarkCommand
        {
            get { return _editBookmarkCommand; }
            private set { _editBookmarkCommand = value; }
        }

        #endregion

        #region constructor

        public BookmarkIconViewModel(BookmarkModel bookmark, IBookmarkManager bookmarkManager)
        {
            _bookmark = bookmark;
            _bookmarkManager = bookmarkManager;

            // Both commands need an edit target, so they stay disabled until EditBookmarkViewModel
            // is set.
            DeleteBookmarkCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteConfirmDeleteBookmarkCommand, CanExecuteConfirmDeleteBookmarkCommand);
            EditBookmarkCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteEditBookmarkCommand, CanExecuteEditBookmarkCommand);

            //handle our own cleanup
            RequiresCleanup = false;
        }

        #endregion

        #region public properties

        public BookmarkModel Bookmark
        {
            get { return _bookmark; }
        }        

        public BookmarkModel EditBookmark
        {
            get { return _editBookmark; }
            set
            {
                if (_editBookmark != value)
                {
                    _editBookmark = value;
                    NotifyPropertyChanged(nameof(EditBookmark));
                }
            }
        }

        public IEditBookmarkView EditBookmarkViewModel
        {
            get => _editBookmarkViewModel;
            set
            {
                if (_editBookmarkViewModel != value)
                {
                    _editBookmarkViewModel = value;
                    NotifyPropertyChanged(nameof(EditBookmarkViewModel));

                    // A temporary bookmark still being edited opens its editor as soon as an edit
                    // target arrives.
                    if (Bookmark.IsTemporary && Bookmark.IsEditing)
                    {
                        Log.Debug($"Automatically displaying {Bookmark} for editing");
                        // Execute the edit bookmark command so that we can displays the edit bookmark viewer for a new bookmark
                        EditBookmarkCommand.Execute(null);
                    }
                }
            }
        }

        #endregion

        #region private helpers

        /// <summary>
        /// Determines if the bookmark can be deleted
        /// </summary>
        /// <returns>True if bookmark can be deleted</returns>
        private bool CanExecuteConfirmDeleteBookmarkCommand()
        {
            return Bookmark != null && EditBookmarkViewModel != null && Bookmark.CanDelete;
        }

        /// <summary>
        /// Show the confirm delete bookmarks view
        /// </summary>
        private void ExecuteConfirmDeleteBookmarkCommand()
        {
            // Set up the edit bookmark to show the confirmation message
            var clone = Bookmark.Clone() as BookmarkModel;
            clone.SaveResult = SaveBookmarkResultType.BookmarkNowLocked;
            clone.EditErrorMessage = PhoenixStrings.BookmarkDeletePromptMessage;
            clone.IsDeleting = true;
            clone.IsEditing = true;
            clone.IgnoreAudioLock = false;

            EditBookmarkViewModel.EditBookmark = clone;

            //Set the model for the bookmark to clone so that if the user cancels nothing was changed.
            EditBookmark = clone;
        }

        /// <summary>
        /// Determines if the bookmark can be edited
        /// </summary>
        /// <returns>True if user can edit or delete bookmarks</returns>
        private bool CanExecuteEditBookmarkCommand()
        {
            return Bookmark != null && EditBookmarkViewModel != null && Bookmark.CanEdit;
        }

        /// <summary>
        /// Displays the edit bookmark view for the bookmark
        /// </summary>
        private async void ExecuteEditBookmarkCommand()
        {
            // Resets any bookmark already being edited on the shared edit target before replacing
            // it.
            if (EditBookmarkViewModel.EditBookmark?.IsEditing ?? false)
            {
                EditBookmarkViewModel.EditBookmark.EditErrorMessage = null;
                EditBookmarkViewModel.EditBookmark.IsDeleting = false;
                EditBookmarkViewModel.EditBookmark.IgnoreAudioLock = false;
                EditBookmarkViewModel.EditBookmark.IsEditing = false;
                EditBookmarkViewModel.EditBookmark = null;
            }

            try
            {
                // load the data source asynchronously
                await _bookmarkManager.LoadDataSourceAsync(Bookmark, false);

                var clone = Bookmark.Clone() as BookmarkModel;
                clone.SaveResult = SaveBookmarkResultType.Undefined;
                clone.EditErrorMessage = null;
                clone.IsDeleting = false;
                clone.IgnoreAudioLock = false;
                clone.IsEditing = true;

                EditBookmarkViewModel.EditBookmark = clone;

                //Set the model for the bookmark to clone so that if the user cancels nothing was changed.
                EditBookmark = clone;
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        #endregion
    }
}
