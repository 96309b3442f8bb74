/*
 * Drives adding, editing, deleting and cancelling one bookmark at a time for an edit-bookmark view
 * model. The constructor builds the commands, hands them to the view model and listens for its
 * EditBookmark changes. On each change the helper moves its PropertyChanged subscription to the
 * new bookmark and refreshes the add and lock permissions from the bookmark manager. Save sends
 * never-saved bookmarks through an add path and saved ones through an edit path. Either path may
 * first create an audio lock bookmark, and on failure a modal dialog asks whether to go on without
 * it. Subclasses supply the add popup and the handling of temporary bookmarks, and Dispose removes
 * both subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Playback.Managers;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity;
using Dranetia.Phoenix.Common.Resources;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.ComponentModel.DataAnnotations;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// Base class for helpers that add, edit and delete bookmarks.
    /// </summary>
    public abstract class EditBookmarkHelperBase : IDisposable
    {
        #region Fields

        /// <summary>
        /// Every backend call here goes through the manager: adding, editing and deleting bookmarks
        /// and audio locks, permission queries, data source loading and thumbnails.
        /// </summary>
        protected readonly IBookmarkManager _bookmarkManager;
        /// <summary>
        /// Holds the bookmark under edit in EditBookmark plus the permission flags; setting
        /// EditBookmark to null is how a successful save, delete or cancel ends editing.
        /// </summary>
        protected readonly IEditBookmarkView _viewModel;
        private readonly IAsyncCommand<ContextMenu> _showAddBookmarkPopupCommand;
        private readonly IAsyncCommand _deleteBookmarkCommand;
        private readonly RelayCommand _cancelBookmarkCommand;
        private readonly IAsyncCommand _loadThumbnailCommand;
        protected readonly IAsyncCommand _saveBookmarkCommand;
        /// <summary>
        /// Kept so the PropertyChanged handler can be removed when EditBookmark changes or on
        /// Dispose; otherwise a replaced bookmark would keep calling into this helper.
        /// </summary>
        protected BookmarkModel _watchedEditBookmark;

        #endregion Fields

        #region Constructors and Destructors

        ///<summary>
        /// Constructor.
        ///</summary>
        ///<param name="bookmarkManager">The bookmark manager.</param>
        ///<param name="editBookmarkViewModel">The edit bookmark view model.</param>
        public EditBookmarkHelperBase(IBookmarkManager bookmarkManager, IEditBookmarkView editBookmarkViewModel)
        {
            _bookmarkManager = bookmarkManager;
            _viewModel = editBookmarkViewModel;
            // Each command pairs an execute method with a virtual CanExecute predicate, so
            // subclasses can change the gating without rebuilding commands.
            _showAddBookmarkPopupCommand = new AsyncDelegateCommand<ContextMenu>(ExecuteShowAddBookmarkPopupCommand, CanExecuteShowAddBookmarkPopupCommand);
            _saveBookmarkCommand = new AsyncDelegateCommand(ExecuteSaveBookmarkCommand, CanExecuteSaveBookmarkCommand);
            _deleteBookmarkCommand = new AsyncDelegateCommand(ExecuteDeleteBookmarkCommand, CanExecuteDeleteBookmarkCommand);
            _cancelBookmarkCommand = new RelayCommand(ExecuteCancelBookmarkCommand, CanExecuteCancelBookmarkCommand);
            // No CanExecute predicate is given, so thumbnail loading is never disabled.
            _loadThumbnailCommand = new AsyncDelegateCommand(LoadThumbnailAsync);

            // The view binds to the commands through the view model, so they must be assigned
            // there before the view uses them.
            _viewModel.ShowAddBookmarkPopupCommand = _showAddBookmarkPopupCommand;
            _viewModel.SaveBookmarkCommand = _saveBookmarkCommand;
            _viewModel.DeleteBookmarkCommand = _deleteBookmarkCommand;
            _viewModel.CancelBookmarkCommand = _cancelBookmarkCommand;
            _viewModel.LoadThumbnailCommand = _loadThumbnailCommand;

            // PropertyChanged is reached only through SeViewModelBase; with any other view model
            // no bookmark gets watched and the cancel command's state is not refreshed on
            // EditBookmark changes.
            if (_viewModel is SeViewModelBase viewModel)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Detaches from the watched bookmark and the view model; the field is nulled, so a second
        /// call only repeats the harmless view model unsubscribe.
        /// </summary>
        public void Dispose()
        {
            if (_watchedEditBookmark != null)
            {
                _watchedEditBookmark.PropertyChanged -= EditBookmark_PropertyChanged;
                _watchedEditBookmark = null;
            }
            if (_viewModel is SeViewModelBase viewModel)
            {
                viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
        }
        #endregion Public Methods and Operators

        #region Methods

        protected abstract Task ExecuteShowAddBookmarkPopupCommand(ContextMenu contextMenu);

        /// <summary>
        /// Temporary bookmarks are new bookmarks not yet saved; RemoveTemporaryBookmarks is called
        /// after one is saved, deleted or cancelled.
        /// </summary>
        protected abstract void AddTemporaryBookmark(BookmarkModel bookmark);

        protected abstract void RemoveTemporaryBookmarks();

        protected virtual bool CanExecuteShowAddBookmarkPopupCommand(ContextMenu contextMenu)
        {
            return _viewModel.HasAddBookmarkPermission;
        }

        protected virtual bool CanExecuteSaveBookmarkCommand()
        {
            // Shares the static rule with other callers; a null view model makes the rule return
            // false.
            return CanSaveBookmarkHelper(_viewModel, _viewModel?.EditBookmark);
        }

        protected virtual async Task ExecuteSaveBookmarkCommand()
        {
            var bookmark = _viewModel.EditBookmark;

            // Pending is set before validation so the view shows a save in progress; a validation
            // failure puts it back to Undefined.
            bookmark.SaveResult = SaveBookmarkResultType.Pending;

            // DataAnnotations reports success as ValidationResult.Success; any other result
            // carries the message shown to the user and no request is sent.
            System.ComponentModel.DataAnnotations.ValidationResult valid = bookmark.Validate();
            if (valid != System.ComponentModel.DataAnnotations.ValidationResult.Success)
            {
                bookmark.SaveResult = SaveBookmarkResultType.Undefined;
                bookmark.EditErrorMessage = valid.ErrorMessage;
                return;
            }

            // IsTemporary picks the path: a bookmark never saved is added, a saved one is edited.
            if (bookmark.IsTemporary)
            {
                await SaveNewBookmarkAsync(bookmark);
            }
            else
            {
                await SaveExistingBookmarkAsync(bookmark);
            }
        }

        protected virtual bool CanExecuteDeleteBookmarkCommand()
        {
            return _viewModel.EditBookmark?.CanDelete ?? false;
        }

        protected virtual async Task ExecuteDeleteBookmarkCommand()
        {
            var bookmark = _viewModel.EditBookmark;
            bookmark.EditErrorMessage = null;
            bookmark.SaveResult = SaveBookmarkResultType.Pending;

            // A temporary bookmark exists only locally, so deleting it just drops it. Clearing
            // EditBookmark first lets ViewModel_PropertyChanged detach the bookmark's handler, so
            // the IsEditing change below does not run the cancel path.
            if (bookmark.IsTemporary)
            {
                _viewModel.EditBookmark = null;
                bookmark.IsEditing = false;
                bookmark.IsDeleting = false;
                bookmark.IgnoreAudioLock = false;
                RemoveTemporaryBookmarks();
            }
            else
            {
                // Audio locks tied to the bookmark are removed first; if that fails the bookmark
                // itself is kept and LockAudioFailed is reported.
                if (!await _bookmarkManager.DeleteAudioLocksAsync(bookmark))
                {
                    bookmark.SaveResult = SaveBookmarkResultType.LockAudioFailed;
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkDeleteLockAudioFailed;
                    return;
                }

                if (await _bookmarkManager.DeleteBookmarkAsync(bookmark))
                {
                    // The handler is still attached while these flags reset, so an IsEditing
                    // change event here runs ExecuteCancelBookmarkCommand before SaveResult is
                    // set; Success is written after that.
                    bookmark.IsEditing = false;
                    bookmark.IsDeleting = false;
                    bookmark.IgnoreAudioLock = false;
                    bookmark.SaveResult = SaveBookmarkResultType.Success;
                    _viewModel.EditBookmark = null;
                }
                else
                {
                    bookmark.SaveResult = SaveBookmarkResultType.Fail;
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkDeleteFailedMessage;
                    Log.Warn("Failed to delete bookmark.");
                }
            }
        }

        protected virtual bool CanExecuteCancelBookmarkCommand()
        {
            // Enabled whenever a bookmark is under edit; ViewModel_PropertyChanged raises
            // CanExecuteChanged when EditBookmark changes.
            return _viewModel.EditBookmark != null;
        }

        protected virtual void ExecuteCancelBookmarkCommand()
        {
            BookmarkModel bookmark = _viewModel.EditBookmark;
            // Also reached from EditBookmark_PropertyChanged when a bookmark's IsEditing turns
            // false, not only through the cancel command.
            Log.Debug($"{bookmark?.DisplayName}");

            bookmark.IsEditing = false;
            bookmark.IsDeleting = false;
            bookmark.IgnoreAudioLock = false;
            bookmark.SaveResult = SaveBookmarkResultType.Undefined;
            bookmark.EditErrorMessage = null;

            if (bookmark.IsTemporary)
            {
                RemoveTemporaryBookmarks();
            }
            else
            {
                // restore original bookmark values
                bookmark.Name = bookmark.SerBookmark.Name;
                // Name and description come back from SerBookmark, the last saved state, and the
                // lock is rebuilt from its stored lock at the bookmark's time, discarding pending
                // lock edits.
                bookmark.Description = bookmark.SerBookmark.Description;
                bookmark.Lock = new BookmarkLockModel(bookmark.Time, bookmark.SerBookmark.Lock);
            }

            // Clearing EditBookmark makes ViewModel_PropertyChanged detach this bookmark and
            // refresh the cancel command.
            _viewModel.EditBookmark = null;
        }

        private async Task SaveNewBookmarkAsync(BookmarkModel bookmark)
        {
            // An audio lock is attempted only for a locked bookmark with audio the user has not
            // chosen to save without. If the user chose to ignore the lock, this step is skipped
            // and the bookmark is still saved in the same call.
            if (bookmark.HasAudio && bookmark.IsLocked && !bookmark.IgnoreAudioLock)
            {
                try
                {
                    // save associated audio lock immediately
                    BookmarkModel audioLock = bookmark.NewAudioLock();
                    // The audio lock is added before the bookmark so that, if the bookmark save
                    // fails, the lock can be deleted again further down.
                    audioLock.SaveResult = await _bookmarkManager.SendAddBookmarkRequest(audioLock);
                    if (audioLock.SaveResult == SaveBookmarkResultType.Success)
                    {
                        bookmark.AudioBookmark = audioLock;
                    }
                    else
                    {
                        Log.Debug($"Failed to lock associated audio: {audioLock.SaveResult}");
                        // The dialog returns true when the user chooses to continue without the
                        // audio lock; in that case the code falls through to saving the bookmark.
                        bookmark.IgnoreAudioLock = ShowAudioLockFailureDialog(_viewModel, audioLock.SaveResult);
                        if (!bookmark.IgnoreAudioLock)
                        {
                            if (audioLock.SaveResult == SaveBookmarkResultType.LockNotSupported)
                            {
                                bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockNotSupported;
                            }
                            else if (audioLock.SaveResult == SaveBookmarkResultType.NotProcessable)
                            {
                                bookmark.EditErrorMessage = PhoenixStrings.BookmarkAudioLockNotProcessable;
                            }
                            else
                            {
                                bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockAudioFailed;
                            }
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception aborts the save without showing the dialog and leaves
                    // IgnoreAudioLock unchanged.
                    Log.DebugException(ex);
                    // assume it failed
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockAudioFailed;
                    return;
                }
            }

            // The manager's result is stored on the bookmark so the view can show it and the
            // switch below can pick a message.
            bookmark.SaveResult = await _bookmarkManager.SendAddBookmarkRequest(bookmark);

            if (bookmark.SaveResult == SaveBookmarkResultType.Success)
            {
                bookmark.EditErrorMessage = null;
                bookmark.IgnoreAudioLock = false;
                // EditBookmark is cleared before IsEditing so the bookmark's handler is already
                // detached and the cancel path does not restore old values. The message goes to
                // MvvmLight's default messenger for any listeners.
                _viewModel.EditBookmark = null;
                bookmark.IsEditing = false;
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new Messages.DialogEnterMessage(false));
                RemoveTemporaryBookmarks();
            }
            else
            {
                Log.Warn($"Failed to save bookmark: {bookmark.SaveResult}");
                switch (bookmark.SaveResult)
                {
                    case SaveBookmarkResultType.LockNotSupported:
                        bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockNotSupported;
                        break;
                    case SaveBookmarkResultType.NotProcessable:
                        // For the bookmark itself NotProcessable uses the bookmark lock message,
                        // not the audio lock variant used above.
                        bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockNotProcessable;
                        break;
                    case SaveBookmarkResultType.NoClipsAvailable:
                        bookmark.EditErrorMessage = PhoenixStrings.BookmarkSaveFailedNoClips;
                        break;
                    case SaveBookmarkResultType.NoPermission:
                        bookmark.EditErrorMessage = string.Format(PhoenixStrings.BookmarkSaveFailedNoPermission, _bookmarkManager.UserName);
                        break;
                    case SaveBookmarkResultType.Fail:
                    default:
                        bookmark.EditErrorMessage = PhoenixStrings.BookmarkSaveFailedMessage;
                        break;
                }
                // Rolls back the audio lock created for this failed save; if that delete fails,
                // AudioBookmark stays set and only a warning is logged.
                if (bookmark.AudioBookmark != null)
                {
                    if (await _bookmarkManager.DeleteBookmarkAsync(bookmark.AudioBookmark))
                    {
                        bookmark.AudioBookmark = null;
                    }
                    else
                    {
                        Log.Warn("Failed to delete locked audio bookmark.");
                    }
                }
            }
        }

        private async Task SaveExistingBookmarkAsync(BookmarkModel bookmark)
        {
            // Audio lock changes go first; a false result ends the edit here with EditErrorMessage
            // already set.
            if (!await SaveAudioLockForBookmarkAsync(bookmark))
                return;

            bookmark.SaveResult = await _bookmarkManager.EditBookmarkAsync(bookmark);

            switch (bookmark.SaveResult)
            {
                case SaveBookmarkResultType.Success:
                    // Same ordering as the add path: EditBookmark is cleared before IsEditing so
                    // the cancel path is not triggered.
                    _viewModel.EditBookmark = null;
                    bookmark.EditErrorMessage = null;
                    bookmark.IgnoreAudioLock = false;
                    bookmark.IsEditing = false;
                    break;
                case SaveBookmarkResultType.LockNotSupported:
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockNotSupported;
                    break;
                case SaveBookmarkResultType.NoClipsAvailable:
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkSaveFailedNoClips;
                    break;
                case SaveBookmarkResultType.NoPermission:
                    bookmark.EditErrorMessage = string.Format(PhoenixStrings.BookmarkSaveFailedNoPermission, _bookmarkManager.UserName);
                    break;
                // Unlike the add path, NotProcessable has no case here and gets the generic save
                // failure message.
                default:
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkSaveFailedMessage;
                    Log.Warn("Failed to save bookmark.");
                    break;
            }
        }

        /// <returns>true if no failure occurred while saving or deleting the audio lock.</returns>
        private async Task<bool> SaveAudioLockForBookmarkAsync(BookmarkModel bookmark)
        {
            // Starts true, so a bookmark with no audio, no lock change or an ignored lock passes
            // straight through.
            bool returnValue = true;

            // Work happens only when the lock state changed. Example: unlocked to locked creates a
            // new audio lock and deletes nothing; locked to unlocked with an AudioBookmark clears
            // it and deletes the old locks.
            if (bookmark.HasAudio && bookmark.Lock.IsDirty && !bookmark.IgnoreAudioLock)
            {
                // Computed before the branch below sets AudioBookmark to null, which would
                // otherwise hide the existing lock that needs deleting.
                bool deleteAudioLock = bookmark.Lock.WasLocked && bookmark.AudioBookmark != null;

                if (bookmark.IsLocked)
                {
                    try
                    {
                        // save associated audio lock immediately
                        var audioLock = bookmark.NewAudioLock();
                        audioLock.SaveResult = await _bookmarkManager.SendAddBookmarkRequest(audioLock);
                        if (audioLock.SaveResult == SaveBookmarkResultType.Success)
                        {
                            bookmark.AudioBookmark = audioLock;
                        }
                        else
                        {
                            Log.Debug($"Failed to lock associated audio: {audioLock.SaveResult}");
                            returnValue = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                        returnValue = false;
                    }
                }
                else
                {
                    bookmark.AudioBookmark = null;
                }

                // Old locks are deleted only after a new lock (if any) succeeded, so a failed add
                // leaves the previous lock in place.
                if (returnValue && deleteAudioLock)
                {
                    if (!await _bookmarkManager.DeleteAudioLocksAsync(bookmark, true))
                    {
                        returnValue = false;
                    }
                }

                if (!returnValue)
                {
                    // AudioBookmark is not replaced by a failed add, so the result shown is the
                    // earlier lock's result or null; null gives the generic lock failure text here
                    // and below.
                    bookmark.IgnoreAudioLock = ShowAudioLockFailureDialog(_viewModel, bookmark.AudioBookmark?.SaveResult);

                    if (!bookmark.IgnoreAudioLock)
                    {
                        if (bookmark.AudioBookmark?.SaveResult == SaveBookmarkResultType.LockNotSupported)
                        {
                            bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockNotSupported;
                        }
                        else if (bookmark.AudioBookmark?.SaveResult == SaveBookmarkResultType.NotProcessable)
                        {
                            bookmark.EditErrorMessage = PhoenixStrings.BookmarkAudioLockNotProcessable;
                        }
                        else
                        {
                            bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockAudioFailed;
                        }
                        // Even when the user chooses to ignore the lock, false is returned and
                        // this save stops; IgnoreAudioLock is now true, so the next save skips the
                        // audio step and sends the edit.
                        return returnValue;
                    }
                    bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockAudioFailed;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only changed flags are written, and CanExecuteChanged is raised once at the end if
        /// either changed. If a query throws, the exception is logged and flags already changed
        /// still trigger the refresh.
        /// </summary>
        protected async Task SetHasBookmarkPermissionsAsync(string systemId = null)
        {
            bool anyChanged = false;
            try
            {
                var hasAddBookmarkPermission = await _bookmarkManager.GetHasAddBookmarkPermissionAsync(true, systemId);
                if (hasAddBookmarkPermission != _viewModel.HasAddBookmarkPermission)
                {
                    _viewModel.HasAddBookmarkPermission = hasAddBookmarkPermission;
                    anyChanged = true;
                }

                hasAddBookmarkPermission = await _bookmarkManager.GetHasLockBookmarkPermissionAsync(true, systemId);
                if (hasAddBookmarkPermission != _viewModel.HasLockBookmarkPermission)
                {
                    _viewModel.HasLockBookmarkPermission = hasAddBookmarkPermission;
                    // The watched bookmark got its lock permission when it was attached, so it has
                    // to be updated here as well.
                    if (_watchedEditBookmark != null)
                    {
                        _watchedEditBookmark.HasLockPermission = _viewModel.HasLockBookmarkPermission;
                    }
                    anyChanged = true;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            if (anyChanged)
            {
                _showAddBookmarkPopupCommand.RaiseCanExecuteChanged();
                _saveBookmarkCommand.RaiseCanExecuteChanged();
            }
        }

        protected virtual async Task<BookmarkModel> CreateNewBookmarkAsync(ISerDataSource dataSource, DateTime time)
        {
            // The time is stored as UTC, and the bookmark starts in editing state with the current
            // lock permission.
            var bookmark = new BookmarkModel(dataSource, time.ToUniversalTime(), _viewModel.HasLockBookmarkPermission)
            {
                IsDeleting = false,
                IsEditing = true,
                EditErrorMessage = null
            };

            await _bookmarkManager.LoadDataSourceAsync(bookmark);

            // Permissions are queried for the bookmark's SystemId after its data source has been
            // loaded.
            await SetHasBookmarkPermissionsAsync(bookmark.SystemId);

            return bookmark;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the bookmark under edit matters here; other view model properties
            // are ignored.
            if (string.Equals(e.PropertyName, nameof(IEditBookmarkView.EditBookmark)))
            {
                if (_watchedEditBookmark != null)
                {
                    _watchedEditBookmark.PropertyChanged -= EditBookmark_PropertyChanged;
                    _watchedEditBookmark = null;
                }

                // MvvmLight 5's RelayCommand is told; the CommandManager does not ask it again.
                _cancelBookmarkCommand.RaiseCanExecuteChanged();

                if (sender is IEditBookmarkView view && view.EditBookmark != null)
                {
                    _watchedEditBookmark = view.EditBookmark;
                    _watchedEditBookmark.HasLockPermission = view.HasLockBookmarkPermission;

                    _watchedEditBookmark.PropertyChanged += EditBookmark_PropertyChanged;

                    // Started without being awaited because this event handler is synchronous; the
                    // permission result arrives later and updates the flags and commands.
                    SetHasBookmarkPermissionsAsync(view.EditBookmark.SystemId).RunAsync();
                }
            }
        }

        protected void EditBookmark_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A bookmark leaving edit mode from outside, for example from the view, is treated as
            // a cancel, restoring saved values and clearing EditBookmark.
            if (e.PropertyName == nameof(BookmarkModel.IsEditing))
            {
                var bookmark = (BookmarkModel)sender;
                if (!bookmark.IsEditing)
                {
                    ExecuteCancelBookmarkCommand();
                }
            }
            else if (e.PropertyName == nameof(BookmarkModel.HasErrors))
            {
                var bookmark = (BookmarkModel)sender;
                _saveBookmarkCommand.RaiseCanExecuteChanged();

                // The error text is cleared only when validation passes, no delete is running and
                // the last result is Success or Undefined, so server failure messages stay visible
                // while the user keeps editing.
                if (!bookmark.HasErrors && !bookmark.IsDeleting && (bookmark.SaveResult == SaveBookmarkResultType.Success || bookmark.SaveResult == SaveBookmarkResultType.Undefined))
                    bookmark.EditErrorMessage = null;
            }
            else if (e.PropertyName == nameof(BookmarkModel.IsDirty))
            {
                var bookmark = (BookmarkModel)sender;
                _saveBookmarkCommand.RaiseCanExecuteChanged();
            }
            else if (e.PropertyName == nameof(BookmarkModel.Time))
            {
                var bookmark = (BookmarkModel)sender;
                Log.Debug($"Time = {bookmark.Time}");

                // Moving the bookmark's time reloads its thumbnail; the task is not awaited, so
                // this handler returns at once.
                LoadThumbnailAsync().RunAsync();
            }
        }

        protected bool IsWithinLiveThreshold(DateTime positionUtc)
        {
            // Example: a position 10 seconds old gives 10 <= 15, so true; 20 seconds old gives
            // false; a future position gives a negative span and so true.
            return (DateTime.UtcNow - positionUtc) <= _LIVE_THRESHOLD;
        }

        protected virtual Task<BitmapSource> LoadThumbnailAsync()
        {
            // Asks the manager for the thumbnail of whatever bookmark is under edit when the call
            // runs.
            return _bookmarkManager.GetBookmarkThumbnailAsync(_viewModel.EditBookmark);
        }

        #endregion Methods

        #region Static

        /// <returns><see langword="true"/> if authorized to save, <see langword="false"/> otherwise.</returns>
        public static bool CanSaveBookmarkHelper(IEditBookmarkView viewModel, BookmarkModel bookmark)
        {
            // A save needs a view model with add permission and a bookmark with unsaved changes;
            // any missing piece gives false before the other checks.
            if (viewModel == null
                || !viewModel.HasAddBookmarkPermission
                || bookmark == null
                || !bookmark.IsDirty)
            {
                return false;
            }

            if (!viewModel.HasLockBookmarkPermission)
            {
                // Without lock permission, a bookmark that is or was locked cannot be saved.
                // Example: renaming a locked bookmark gives false, because IsLocked is true even
                // though the lock did not change.
                if (bookmark.IsLocked || bookmark.Lock.WasLocked)
                {
                    Log.Debug($"HasLockBookmarkPermission={viewModel.HasLockBookmarkPermission}, IsLocked={bookmark.IsLocked}, WasLocked={bookmark.Lock.WasLocked}");
                    return false;
                }
            }

            if (bookmark.HasErrors)
            {
                Log.Debug($"HasErrors={bookmark.HasErrors}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pops up the audio lock failed warning dialog.
        /// </summary>
        /// <param name="editBookmarkView">View containing the Edit Bookmark on which things are being run.</param>
        /// <param name="saveResult">Result of the failed audio lock save, if any.</param>
        /// <returns>true when audio lock should be ignored.</returns>
        public static bool ShowAudioLockFailureDialog(IEditBookmarkView editBookmarkView, SaveBookmarkResultType? saveResult)
        {
            // Defaults to true, so if showing the dialog throws, the caller goes on without the
            // audio lock.
            var result = true;
            try
            {
                var message = PhoenixStrings.BookmarkLockAudioFailed;
                if (saveResult != null)
                {
                    if (saveResult.Value == SaveBookmarkResultType.NotProcessable)
                    {
                        message = PhoenixStrings.BookmarkAudioLockNotProcessable;
                    }
                    else if (saveResult.Value == SaveBookmarkResultType.LockNotSupported)
                    {
                        message = PhoenixStrings.BookmarkLockNotSupported;
                    }
                }

                var viewModel = new AudioLockFailureViewModel(editBookmarkView.EditBookmark, message);
                var view = new AudioLockFailureView { DataContext = viewModel, Topmost = true };
                // Keeps the edit bookmark view open while the modal dialog runs; the finally block
                // resets it even when the dialog throws.
                editBookmarkView.EditBookmarkStaysOpen = true;
                viewModel.SaveIsChecked = true;
                // ShowDialog returns a nullable bool; null counts as true, meaning ignore the
                // audio lock.
                result = view.ShowDialog() ?? true;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                editBookmarkView.EditBookmarkStaysOpen = false;
            }
            return result;
        }

        /// <summary>
        /// Used by IsWithinLiveThreshold; being static and not readonly, one assignment changes it
        /// for every helper.
        /// </summary>
        protected static TimeSpan _LIVE_THRESHOLD = new TimeSpan(0, 0, 15); // 15 seconds
        #endregion Static
    }
}
