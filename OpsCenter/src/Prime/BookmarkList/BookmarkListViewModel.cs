/*
 * Keeps a bookmark list for the UI over the bookmark manager's shared collection and lets the user
 * filter, edit, lock, delete and drag its entries. Two collection views wrap that one collection:
 * a base view that drops audio bookmarks, and a second view that applies the base view plus text,
 * date, tag and lock filters, sorted by data source name. Filter setters queue refreshes on a
 * shared action delayer with a 333 ms delay. A tag change first resolves matching data source IDs
 * and then refreshes the view. Editing and single deletes work on a clone held in EditBookmark,
 * which the save, delete and cancel commands act on, and audio locks are handled before the main
 * bookmark is saved or deleted. Messenger messages drive tag reloads, permission checks and setup
 * of the current filter at login.
 */
#region -=<Imports>=-

using System.ComponentModel;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Phoenix.Interfaces.Streaming;
using System.Reactive.Concurrency;
using System;
using PCDT = Dranetia.Phoenix.Common.Threading;

#endregion

namespace Dranetia.Phoenix.UI.Prime.BookmarkList
{
  /// <summary>
  /// Serves as the list's drag source through CanStartDrag, GetDragObject, GetDragObjectType and
  /// DragCompleted. It also passes itself as the edit view to the EditBookmarkHelperBase helpers
  /// used for save checks and the audio-lock failure dialog.
  /// </summary>
  public class BookmarkListViewModel : SeViewModelBase, IDragSource, IEditBookmarkView, IMissionControlRefresh
  {
    #region Commands

    /// <summary>
    /// Every command is created in the constructor. Edit, confirm delete, save, refresh and
    /// multi-delete also take a CanExecute delegate, which reads permissions, the selection,
    /// EditBookmark or the manager's loading state.
    /// </summary>
    public RelayCommand<MouseEventArgs> BookmarkListPreviewMouseDblClkCommand { get; private set; }
    public RelayCommand<SelectionChangedEventArgs> BookmarkListSelectionChangedCommand { get; }
    public RelayCommand<DragEventArgs> BookmarkListDropCommand { get; }
    public RelayCommand<DragEventArgs> BookmarkListDragEnterCommand { get; }
    public RelayCommand<DragEventArgs> BookmarkListDragLeaveCommand { get; }
    public IAsyncCommand<ContextMenu> ShowAddBookmarkPopupCommand { get; set; }
    public IAsyncCommand EditBookmarkCommand { get; private set; }
    public RelayCommand ConfirmDeleteBookmarkCommand { get; private set; }
    public IAsyncCommand SaveBookmarkCommand { get; set; }
    public IAsyncCommand DeleteBookmarkCommand { get; set; }
    public RelayCommand CancelBookmarkCommand { get; set; }
    public IAsyncCommand LoadThumbnailCommand { get; set; }
    public RelayCommand ClearAllFiltersCommand { get; }
    public ICommand RefreshCommand { get; }
    public IAsyncCommand DeleteBookmarksCommand { get; }

    #endregion

    private static readonly DateTime _FILTER_NORMALIZED_START_DATE = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
    private static readonly DateTime _FILTER_NORMALIZED_END_DATE = new DateTime(2000, 1, 1, 23, 59, 59, DateTimeKind.Local);
    /// <summary>
    /// Delay handed to the action delayer. Plain filter refreshes and tag lookups both go through
    /// that same delayer.
    /// </summary>
    private static readonly TimeSpan FILTER_DELAY = TimeSpan.FromMilliseconds(333);

    // Dependencies
    private readonly IWorkspaceManager _workspaceManager;
    private readonly ILaunchContentFactory _launchContentFactory;
    private readonly ISecurityManager _securityManager;
    private readonly IMessenger _messenger;
    private readonly IGlobalWindowManager _globalWindowManager;

    /// <summary>
    /// While true, FilterCollection skips its refresh. ClearAllFilters sets it only while it resets
    /// the filters and clears it in a finally block.
    /// </summary>
    private bool _deferRefresh;
    /// <summary>
    /// Shared by FilterCollectionDelayed and SelectedTagsChanged, so queued filter work from both
    /// paths runs through one object.
    /// </summary>
    private readonly PCDT.IActionDelayer _filterDelayer;

    /// <summary>
    /// Backs Bookmarks, the view without audio bookmarks. OnFilter calls PassesFilter on it, so it
    /// acts as the first layer of BookmarksView's filter.
    /// </summary>
    private CollectionView _bookmarksNoAudio;
    private bool _isDeleteInProgress;
    private bool _hasAddBookmarkPermission;
    private BookmarkModel _selectedItem;
    private bool _isDropTarget;
    private string _loadingText;
    private BookmarkModel _editBookmark;
    private bool _hasLockBookmarkPermission;
    private bool _editBookmarkStaysOpen;
    private CollectionView _bookmarksView;
    private string _filterText;
    private DateTimeRangeNullable _dateTimeFilter;
    private ISerSavedFilter _currentFilter;
    private IEnumerable<CollapsedOCCTagsModel> _tags;
    /// <summary>
    /// Owned here. Its CollectionChanged handler is attached in the constructor and detached in
    /// Cleanup before the collection is cleared, so that final Clear queues no tag lookup.
    /// </summary>
    private readonly ObservableCollection<object> _selectedTags;
    /// <summary>
    /// Data source IDs returned for the currently selected tags. SelectedTagsChanged refills it,
    /// and OnFilter reads it only while at least one tag is selected.
    /// </summary>
    private IList<string> _tagFilteredDataSources = new List<string>();
    /// <summary>
    /// True from the moment a tag change queues its lookup until that queued action starts running.
    /// </summary>
    private bool _tagLookupPending;
    /// <summary>
    /// Null means no lock filter. OnFilter rejects a bookmark only when this is true and the
    /// bookmark is unlocked, so false keeps every bookmark.
    /// </summary>
    private bool? _isLocked;

    /// <summary>
    /// BookmarkManager is assigned first because the calendar handler, the synchronization call and
    /// InitializeBookmarksView all read it or its Bookmarks collection.
    /// </summary>
    public BookmarkListViewModel(IBookmarkManager bookmarkManager, 
      IWorkspaceManager workspaceManager,
      ILaunchContentFactory launchContentFactory, 
      ISecurityManager securityManager, IMessenger messenger, PCDT.ISchedulerFactory scheduler,
      IGlobalWindowManager globalWindowManager)
    {
      BookmarkManager = bookmarkManager;
      _workspaceManager = workspaceManager;
      _launchContentFactory = launchContentFactory;
      _securityManager = securityManager;
      _messenger = messenger;
      _globalWindowManager = globalWindowManager;

      // Created once. Every filter refresh and tag lookup in this class is queued through it with
      // FILTER_DELAY.
      _filterDelayer = scheduler.GetActionDelayer(FILTER_DELAY, false, true);

      BookmarkListPreviewMouseDblClkCommand = new RelayCommand<MouseEventArgs>(ExecuteBookmarkListPreviewMouseDblClkCommand);
      BookmarkListSelectionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(BookmarkList_SelectionChanged);
      BookmarkListDropCommand = new RelayCommand<DragEventArgs>(BookmarkList_Drop);
      BookmarkListDragEnterCommand = new RelayCommand<DragEventArgs>(BookmarkList_DragEnter);
      BookmarkListDragLeaveCommand = new RelayCommand<DragEventArgs>(BookmarkList_DragLeave);
      EditBookmarkCommand = new AsyncDelegateCommand<IList<object>>(BookmarkList_EditBookmark, BookmarkList_CanEditBookmark);
      ConfirmDeleteBookmarkCommand = new RelayCommand(BookmarkList_ConfirmDeleteBookmark, BookmarkList_CanDeleteBookmark);
      SaveBookmarkCommand = new AsyncDelegateCommand(BookmarkList_SaveEditedBookmark, BookmarkList_CanSaveEditedBookmark);
      DeleteBookmarkCommand = new AsyncDelegateCommand(BookmarkList_DeleteBookmark);
      CancelBookmarkCommand = new RelayCommand(BookmarkList_CancelEditedBookmark);
      LoadThumbnailCommand = new AsyncDelegateCommand(BookmarkList_LoadThumbnailAsync);
      ClearAllFiltersCommand = new RelayCommand(BookmarkList_ClearAllFilters);
      RefreshCommand = new RelayCommand(ExecuteRefreshCommand, CanExecuteRefreshCommand);
      DeleteBookmarksCommand = new AsyncDelegateCommand<IList<object>>(ExecuteDeleteBookmarksCommand, CanExecuteDeleteBookmarksCommand);

      _selectedTags = new ObservableCollection<object>();
      // Any add, remove or clear on SelectedTags, including the Clear in ClearAllFilters, queues a
      // tag lookup through SelectedTagsChanged.
      _selectedTags.CollectionChanged += SelectedTagsChanged;

      // All four registrations are keyed on this instance, so the single Unregister(this) call in
      // Cleanup removes them together.
      _messenger.Register<UserLoginMessage>(this, OnUserLoggedIn);
      _messenger.Register<RefreshTagsMessage>(this, RefreshTagsMessageReceived);
      _messenger.Register<SystemConnectionChangedMessage>(this, OnSystemConnectionsChanged);
      _messenger.Register<BookmarksLoadedMessage>(this, BookmarksLoadedMessageReceived);

      // A day picked on the calendar filters the list to that day; clearing the pick clears the date filter.
      Calendar.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == nameof(BookmarkListCalendarViewModel.SelectedDate))
        {
          var day = Calendar.SelectedDate;
          // A picked day D becomes D 00:00:00 through D 23:59:59.9999999, one tick before the next
          // midnight, so the whole day is inside the range. Setting the property queues a delayed
          // refresh.
          DateTimeFilter = day.HasValue ? new DateTimeRangeNullable(day.Value.Date, day.Value.Date.AddDays(1).AddTicks(-1)) : null;
        }
      };

      // BookmarkManager refills its list from its throttle thread, under the list's lock.
      BindingOperations.EnableCollectionSynchronization(BookmarkManager.Bookmarks,
        ((SynchronizedObservableCollection<BookmarkModel>)BookmarkManager.Bookmarks).SynchronizeRoot);
      // Both views are built only after synchronization has been enabled for the collection they
      // wrap.
      InitializeBookmarksView();
    }

    /// <summary>The calendar above the list (its picked day is the date filter).</summary>
    public BookmarkListCalendarViewModel Calendar { get; } = new BookmarkListCalendarViewModel();

    /// <summary>
    /// View of the manager's Bookmarks that hides audio bookmarks. InitializeBookmarksView replaces
    /// it, and OnFilter depends on it being set.
    /// </summary>
    public CollectionView Bookmarks
    {
      get
      {
        return _bookmarksNoAudio;
      }
      set
      {
        Set(ref _bookmarksNoAudio, value);
      }
    }

    public IBookmarkManager BookmarkManager { get; }

    /// <summary>
    /// Refreshed from the manager whenever system connections change. BookmarkList_CanEditBookmark
    /// requires it.
    /// </summary>
    public bool HasAddBookmarkPermission
    {
      get
      {
        return _hasAddBookmarkPermission;
      }
      set
      {
        if (_hasAddBookmarkPermission != value)
        {
          _hasAddBookmarkPermission = value;
          NotifyPropertyChanged("HasAddBookmarkPermission");
        }
      }
    }

    /// <summary>
    /// Compares by reference, so assigning a different object that holds the same data still raises
    /// the change notification.
    /// </summary>
    public BookmarkModel SelectedItem
    {
      get
      {
        return _selectedItem;
      }
      set
      {
        if (!ReferenceEquals(_selectedItem, value))
        {
          _selectedItem = value;
          NotifyPropertyChanged("SelectedItem");
        }
      }
    }

    public bool IsDropTarget
    {
      get
      {
        return _isDropTarget;
      }
      set
      {
        Set(ref _isDropTarget, value);
      }
    }

    public string LoadingText
    {
      get
      {
        return _loadingText;
      }
      set
      {
        Set(ref _loadingText, value);
      }
    }

    /// <summary>
    /// Holds the clone currently being edited or awaiting delete confirmation, and is null when no
    /// edit is open. The debug log runs only when Set reports an actual change.
    /// </summary>
    public BookmarkModel EditBookmark
    {
      get
      {
        return _editBookmark;
      }
      set
      {
        if (Set(ref _editBookmark, value))
        {
          Log.Debug(string.Format("EditBookmark={0}", _editBookmark?.DisplayName));
        }
      }
    }

    public bool HasLockBookmarkPermission
    {
      get
      {
        return _hasLockBookmarkPermission;
      }
      set
      {
        Set(ref _hasLockBookmarkPermission, value);
      }
    }

    public bool EditBookmarkStaysOpen
    {
      get
      {
        return _editBookmarkStaysOpen;
      }
      set
      {
        Set(ref _editBookmarkStaysOpen, value);
      }
    }

    /// <summary>
    /// The fully filtered view: the non-audio base plus the date, tag, lock and text filters,
    /// sorted ascending by DataSourceName. Cleanup sets it to null, and FilterCollection checks for
    /// that.
    /// </summary>
    public CollectionView BookmarksView
    {
      get { return _bookmarksView; }
      private set { Set(ref _bookmarksView, value); }
    }

    /// <summary>
    /// A change queues a delayed refresh. Matching is a case-insensitive substring test against
    /// DisplayName, Description and DataSourceNumber.
    /// </summary>
    public string FilterText
    {
      get { return _filterText; }
      set 
      { 
        if (Set(ref _filterText, value))
        {
          FilterCollectionDelayed();
        }
      }
    }

    public DateTimeRangeNullable DateTimeFilter
    {
      get { return _dateTimeFilter; }
      set
      {
        if (Set(ref _dateTimeFilter, value)) 
        {
          FilterCollectionDelayed(); 
        }
      }
    }

    /// <summary>
    /// Setting this does not refresh the view. It is applied to the filter properties only by
    /// InitCurrentFilter.
    /// </summary>
    public ISerSavedFilter CurrentFilter
    {
      get { return _currentFilter; }
      set
      {
        Set(ref _currentFilter, value);
      }
    }

    public IEnumerable<CollapsedOCCTagsModel> Tags
    {
      get { return _tags; }
      private set { Set(ref _tags, value); }
    }

    public ObservableCollection<object> SelectedTags
    {
      get { return _selectedTags; }
    }

    public bool? IsLocked
    {
      get { return _isLocked; }
      set { if (Set(ref _isLocked, value)) { FilterCollectionDelayed(); } }
    }

    private bool CanExecuteRefreshCommand()
    {
      return !BookmarkManager.IsLoading;
    }

    /// <summary>
    /// LoadBookmarks is called synchronously, so LoadingText is non-null only for the duration of
    /// that call. The IsLoading check repeats the CanExecute test in case the command is invoked
    /// directly.
    /// </summary>
    private void ExecuteRefreshCommand()
    {
      if (!BookmarkManager.IsLoading)
      {
        LoadingText = PhoenixStrings.LoadingText;
        BookmarkManager.LoadBookmarks();
        LoadingText = null;
      }
    }

    private void ExecuteBookmarkListPreviewMouseDblClkCommand(MouseEventArgs e)
    {
      // Ignores Ctrl+double-click, events whose Source is not a DataGrid, and clicks whose
      // original element sits inside a ScrollBar, such as double-clicking the scroll arrows.
      if (Keyboard.Modifiers != ModifierKeys.Control && e.Source is DataGrid && ((DependencyObject)e.OriginalSource).FindVisualParent<ScrollBar>() == null)
      {
        if (SelectedItem != null)
        {
          _workspaceManager.LoadCellSourceInNextAvailableCell(SelectedItem, LaunchContentSourceTriggerType.MOUSE_DOUBLE_CLICK);
        }
      }
    }

    private void BookmarkList_SelectionChanged(SelectionChangedEventArgs e)
    {
    }

    /// <summary>
    /// Needs add permission, a selected item whose CanEdit is true, and exactly one item in the
    /// argument. For example, with two rows selected the count is 2 and the result is false.
    /// </summary>
    private bool BookmarkList_CanEditBookmark(IList<object> arg)
    {
      bool result = false;
      if (HasAddBookmarkPermission && SelectedItem != null && SelectedItem.CanEdit)
      {
        result = (arg?.Count ?? 0) == 1;
      }
      return result;
    }

    /// <summary>
    /// Closes any open edit first, loads the data source for SelectedItem, and then edits the
    /// object returned by SelectedItem.Clone() rather than the list item. The flags are reset so
    /// the edit starts with no error message and with the audio-lock step enabled.
    /// </summary>
    private async Task BookmarkList_EditBookmark(IList<object> arg)
    {
      if (EditBookmark != null)
      {
        BookmarkList_CancelEditedBookmark();
      }
      await BookmarkManager.LoadDataSourceAsync(SelectedItem);
      var bookmarkToEdit = SelectedItem.Clone() as BookmarkModel;
      bookmarkToEdit.SaveResult = SaveBookmarkResultType.CompleteSuccessful;
      bookmarkToEdit.EditErrorMessage = null;
      bookmarkToEdit.IsDeleting = false;
      bookmarkToEdit.IsEditing = true;
      bookmarkToEdit.IgnoreAudioLock = false;
      EditBookmark = bookmarkToEdit;
    }

    private bool BookmarkList_CanDeleteBookmark()
    {
      return SelectedItem?.CanDelete ?? false;
    }

    /// <summary>
    /// Opens the clone in deleting mode, with the prompt text placed in EditErrorMessage. Nothing
    /// is deleted here; deletion happens in BookmarkList_DeleteBookmark once DeleteBookmarkCommand
    /// runs.
    /// </summary>
    private void BookmarkList_ConfirmDeleteBookmark()
    {
      if (EditBookmark != null)
      {
        BookmarkList_CancelEditedBookmark();
      }
      var bookmarkForDelete = SelectedItem.Clone() as BookmarkModel;
      bookmarkForDelete.SaveResult = SaveBookmarkResultType.Queued;
      bookmarkForDelete.EditErrorMessage = PhoenixStrings.BookmarkDeletePromptMessage;
      bookmarkForDelete.IsDeleting = true;
      bookmarkForDelete.IsEditing = true;
      bookmarkForDelete.IgnoreAudioLock = false;
      EditBookmark = bookmarkForDelete;
    }

    private bool BookmarkList_CanSaveEditedBookmark()
    {
      return EditBookmarkHelperBase.CanSaveBookmarkHelper(this, EditBookmark);
    }

    /// <summary>
    /// Runs in this order: validate, save the audio lock, then save the bookmark itself. A
    /// validation failure stops with InvalidBookmark, and an audio-lock failure stops before the
    /// main save.
    /// </summary>
    private async Task BookmarkList_SaveEditedBookmark()
    {
      var bookmark = EditBookmark;
      bookmark.SaveResult = SaveBookmarkResultType.Queued;

      var result = bookmark.Validate();
      if (result != System.ComponentModel.DataAnnotations.ValidationResult.Success)
      {
        bookmark.SaveResult = SaveBookmarkResultType.InvalidBookmark;
        bookmark.EditErrorMessage = result.ErrorMessage;
        Log.Debug(bookmark.EditErrorMessage);
        return;
      }

      if (!await SaveAudioLockForBookmarkAsync(bookmark))
      {
        // Do not attempt to save bookmark if we were unable to save the audio bookmark or the request was denied.
        return;
      }

      var saveResult = SaveBookmarkResultType.Queued;
      try
      {
        saveResult = await BookmarkManager.EditBookmarkAsync(bookmark);
        if (saveResult == SaveBookmarkResultType.CompleteSuccessful)
        {
          bookmark.SaveResult = SaveBookmarkResultType.CompleteSuccessful;
          bookmark.EditErrorMessage = null;
          bookmark.IsEditing = false;
          bookmark.IgnoreAudioLock = false;
          // The clone is cleared only if it is still the open edit, since another edit may have
          // replaced EditBookmark during the await.
          if (ReferenceEquals(EditBookmark, bookmark))
          {
            EditBookmark = null;
          }
          return;
        }
      }
      catch (Exception exception)
      {
        Log.DebugException(exception);
        saveResult = SaveBookmarkResultType.Failed;
      }

      // Reached for a non-successful result or an exception. For example, a thrown call becomes
      // Failed. The explicit notification lets the view re-read the clone, whose inner properties
      // changed while the EditBookmark reference did not.
      bookmark.SaveResult = saveResult;
      bookmark.EditErrorMessage = PhoenixStrings.BookmarkSaveFailedMessage;
      Log.Warn("Failed to save bookmark.");
      NotifyPropertyChanged("EditBookmark");
    }

    /// <summary>
    /// Acts only when the bookmark has audio, has a Lock that is dirty, and IgnoreAudioLock is
    /// false. Locking adds a new audio bookmark, while unlocking drops the reference to the
    /// existing one. Returns false on any failure, even when the user chose to ignore it.
    /// </summary>
    private async Task<bool> SaveAudioLockForBookmarkAsync(BookmarkModel bookmark)
    {
      bool success = true;
      var deleteAudioLock = false;

      // Determine if or how we need to save the audio bookmark
      if (bookmark.HasAudio && bookmark.Lock != null && bookmark.Lock.IsDirty && !bookmark.IgnoreAudioLock)
      {
        // Captured before AudioBookmark is replaced or cleared below, so it reflects the state on
        // entry: the bookmark was locked and had an audio bookmark.
        deleteAudioLock = bookmark.Lock.WasLocked && bookmark.AudioBookmark != null;

        try
        {
          if (bookmark.IsLocked)
          {
            // We are adding a new audio bookmark for a locked AV bookmark
            var audioBookmark = bookmark.NewAudioLock();
            audioBookmark.SaveResult = await BookmarkManager.SendAddBookmarkRequest(audioBookmark);
            if (audioBookmark.SaveResult == SaveBookmarkResultType.CompleteSuccessful)
            {
              bookmark.AudioBookmark = audioBookmark;
            }
            else
            {
              Log.Debug(string.Format("Failed to lock associated audio: {0}", audioBookmark.SaveResult));
              success = false;
            }
          }
          else
          {
            // We are not locked so remove reference original audio bookmark. We are no longer locked so
            // we should never overwrite this update when saving the AV bookmark.
            bookmark.AudioBookmark = null;
          }
        }
        catch (Exception exception)
        {
          Log.DebugException(exception);
          success = false;
        }

        // Delete any audio locks for this bookmark.
        if (success && deleteAudioLock)
        {
          // Runs only after a successful add or unlock. It removes the older audio locks and skips
          // the bookmark's current audio bookmark.
          success = await BookmarkManager.DeleteAudioLocksAsync(bookmark, skipExistingAudioBookmark: true);
        }
      }

      if (!success)
      {
        // The dialog's answer is stored in IgnoreAudioLock. On the next save, the lock block is
        // then skipped entirely because that flag is true.
        bookmark.IgnoreAudioLock = EditBookmarkHelperBase.ShowAudioLockFailureDialog(this, bookmark.AudioBookmark?.SaveResult);
        if (!bookmark.IgnoreAudioLock)
        {
          // When the user did not choose to ignore the failure, the message is picked from the
          // audio bookmark's save result: not supported, not processable, or a general lock
          // failure.
          if (bookmark.AudioBookmark?.SaveResult == SaveBookmarkResultType.ChildQueryNotSupported)
          {
            bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockNotSupported;
          }
          else if (bookmark.AudioBookmark?.SaveResult == SaveBookmarkResultType.ChildQueryFailed)
          {
            bookmark.EditErrorMessage = PhoenixStrings.BookmarkAudioLockNotProcessable;
          }
          else
          {
            bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockAudioFailed;
          }
          return success;
        }

        bookmark.EditErrorMessage = PhoenixStrings.BookmarkLockAudioFailed;
      }

      return success;
    }

    /// <summary>
    /// Audio locks are deleted first; if that fails, the bookmark itself is left in place with
    /// AudioLockDeleteFailed. bookmarkRef keeps the object being deleted so its flags are reset on
    /// that object after the await.
    /// </summary>
    private async Task BookmarkList_DeleteBookmark()
    {
      if (!await BookmarkManager.DeleteAudioLocksAsync(EditBookmark))
      {
        EditBookmark.SaveResult = SaveBookmarkResultType.AudioLockDeleteFailed;
        EditBookmark.EditErrorMessage = PhoenixStrings.BookmarkDeleteLockAudioFailed;
        return;
      }

      EditBookmark.SaveResult = SaveBookmarkResultType.Queued;
      var bookmarkRef = EditBookmark;

      if (await BookmarkManager.DeleteBookmarkAsync(EditBookmark))
      {
        bookmarkRef.SaveResult = SaveBookmarkResultType.CompleteSuccessful;
        bookmarkRef.IsEditing = false;
        bookmarkRef.IsDeleting = false;
        bookmarkRef.IgnoreAudioLock = false;
        EditBookmark = null;
      }
      else
      {
        EditBookmark.SaveResult = SaveBookmarkResultType.Failed;
        EditBookmark.EditErrorMessage = PhoenixStrings.BookmarkDeleteFailedMessage;
        NotifyPropertyChanged("EditBookmark");
      }
    }

    /// <summary>
    /// Per-item state for the multi-delete. It starts as Queued, DeleteBookmark writes the final
    /// result, and anything other than CompleteSuccessful counts as failed.
    /// </summary>
    private class DeleteBookmarkModelRequest
    {
      public BookmarkModel Bookmark { get; }
      public SaveBookmarkResultType Result { get; set; } = SaveBookmarkResultType.Queued;

      public DeleteBookmarkModelRequest(BookmarkModel bookmark)
      {
        Bookmark = bookmark;
      }
    }

    /// <summary>
    /// Clears the edit flags on the clone before dropping it, so an object still bound in the UI
    /// does not stay in editing or deleting mode.
    /// </summary>
    private void BookmarkList_CancelEditedBookmark()
    {
      // if we're editing a bookmark and switch modes this will ensure any editing UI states are cleared.
      if (EditBookmark != null)
      {
        EditBookmark.IsEditing = false;
        EditBookmark.IsDeleting = false;
        EditBookmark.IgnoreAudioLock = false;
        EditBookmark = null;
      }
    }

    private Task<System.Windows.Media.Imaging.BitmapSource> BookmarkList_LoadThumbnailAsync()
    {
      return BookmarkManager.GetBookmarkThumbnailAsync(EditBookmark);
    }

    /// <summary>
    /// Each of the four resets would otherwise refresh on its own. SelectedTags.Clear sets
    /// _tagLookupPending, so the later IsLocked setter and the final call requeue the tag lookup
    /// instead of a plain refresh. The finally block resets the flag and queues a refresh even if a
    /// setter throws.
    /// </summary>
    private void BookmarkList_ClearAllFilters() 
    {
      try
      {
        _deferRefresh = true;
        FilterText = null;
        DateTimeFilter = null;
        SelectedTags.Clear();
        IsLocked = null; 
      }
      finally
      {
        _deferRefresh = false;
        FilterCollectionDelayed();
      }
    }

    /// <summary>
    /// Both views wrap the same list. Bookmarks is built first because OnFilter consults it.
    /// Calling this again replaces both views.
    /// </summary>
    public void InitializeBookmarksView()
    {
      Bookmarks =
        new ListCollectionView((IList)BookmarkManager.Bookmarks);
      Bookmarks.Filter = new Predicate<object>(NonAudioFilterPredicate);

      BookmarksView =
        new ListCollectionView((IList)BookmarkManager.Bookmarks);
      BookmarksView.Filter = new Predicate<object>(OnFilter);
      BookmarksView.SortDescriptions.Add(new SortDescription("DataSourceName", ListSortDirection.Ascending));
    }

    /// <summary>
    /// Raising Bookmarks makes bindings re-read the view. The filter setup then runs once per login
    /// message.
    /// </summary>
    private void OnUserLoggedIn(UserLoginMessage obj)
    {
      NotifyPropertyChanged("Bookmarks");
      InitCurrentFilter();
    }

    /// <summary>
    /// Unregisters every message handler. Nulling BookmarksView makes any filter action still
    /// queued skip its refresh, and the tag handler is detached before the Clear so no new lookup
    /// is queued.
    /// </summary>
    public override void Cleanup()
    {
      _messenger.Unregister(this);
      BookmarksView = null;
      _selectedTags.CollectionChanged -= SelectedTagsChanged;
      _selectedTags.Clear();
      Tags = null;
      base.Cleanup();
    }

    /// <summary>
    /// sets the current filter properties to equal the current filter in the filter dropdown
    /// </summary>
    private void InitCurrentFilter()
    {
      // On the first login an empty SerSavedFilter is created; on later logins the existing filter
      // is passed to SetFilterProperties.
      if (CurrentFilter != null)
      {
        SetFilterProperties(CurrentFilter);
      }
      else
      {
        CurrentFilter = new SerSavedFilter();
      }
    }

    private void UpdateCurrentFilter()
    {
    }

    private void SetFilterProperties(ISerSavedFilter filter)
    {
    }
    /// <summary>
    /// Rejects anything that is not a BookmarkModel, as well as audio bookmarks.
    /// </summary>
    private bool NonAudioFilterPredicate(object item)
    {
      BookmarkModel bookmark = item as BookmarkModel;

      if (bookmark == null)
      {
        return false;
      }

      if (bookmark.IsAudio)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Checks run from cheapest to most expensive: type, non-audio base, date range, tag match,
    /// lock, then text. For example, with IsLocked true, an unlocked bookmark fails before the text
    /// search. A date range is applied only when it is non-null and IsValid.
    /// </summary>
    private bool OnFilter(object item)
    {
      BookmarkModel bookmark = item as BookmarkModel;

      if (bookmark == null)
      {
        return false;
      }

      if (!Bookmarks.PassesFilter(bookmark))
      {
        return false;
      }

      if (DateTimeFilter != null && DateTimeFilter.IsValid && !DateTimeFilter.IsWithinRange(bookmark.Time))
      {
        return false;
      }

      if (SelectedTags.Count > 0 && !_tagFilteredDataSources.Contains(bookmark.DataSourceId))
      {
        return false;
      }

      if (IsLocked.HasValue)
      {
        if(IsLocked.Value && !bookmark.IsLocked)
        {
          return false;
        }
      }

      return
        FilterText.IsNullOrEmpty() ||
        BookmarkContainsFilterText(bookmark, _filterText, StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Returns on the first match. A non-string field is matched on its text form: a
    /// DataSourceNumber of 1204 matches a filter of "20" through ToString.
    /// </summary>
    private bool BookmarkContainsFilterText(BookmarkModel obj, string filterString, StringComparison comparisonType)
    {
      if (!string.IsNullOrEmpty(obj.DisplayName) && (obj.DisplayName.IndexOf(_filterText, comparisonType) >= 0))
      {
        return true;
      }

      if (!string.IsNullOrEmpty(obj.Description) && (obj.Description.IndexOf(_filterText, comparisonType) >= 0))
      {
        return true;
      }

      //any property that is not a string needs to be treated differently
      if (obj.DataSourceNumber.HasValue)
      {
        if (obj.DataSourceNumber.Value.ToString().IndexOf(_filterText, comparisonType) >= 0)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Runs on the delayer's schedule. The checks make it do nothing after Cleanup or while
    /// ClearAllFilters is resetting values.
    /// </summary>
    private void FilterCollection()
    {
      if (BookmarksView != null && !_deferRefresh)
      {
        BookmarksView.Refresh();
        UpdateCurrentFilter();
      }
    }

    private void FilterCollectionDelayed()
    {
      // A queued tag lookup also refreshes the view, so it is queued again rather than replaced.
      if (_tagLookupPending)
      {
        // Null event args are passed here because SelectedTagsChanged does not read them.
        SelectedTagsChanged(this, null);
        return;
      }
      _filterDelayer.Execute(FilterCollection);
    }

    /// <summary>
    /// Builds a new TagsProvider on every call and replaces Tags with the result.
    /// </summary>
    private async Task RefreshTags()
    {
      Tags = await new TagsProvider().GetTags(_securityManager);
    }

    private void SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Set before queuing so that filter changes arriving meanwhile requeue this lookup instead
      // of a plain refresh.
      _tagLookupPending = true;
      _filterDelayer.Execute(async () =>
      {
        _tagLookupPending = false;
        // Cleared each time. With no tags selected the list stays empty, and OnFilter ignores it
        // because SelectedTags.Count is 0.
        _tagFilteredDataSources.Clear();

        if (SelectedTags.Count > 0)
        {
          // Tags are passed to the repository as their ToString values.
          var dataSources = await _securityManager.Repository.GetDataSourcesByTagAsync(SelectedTags.Select(t => t.ToString()).ToList());
          _tagFilteredDataSources.AddRange(dataSources.Select(ds => ds.ID));
        }

        FilterCollection();
      });
    }
    /// <summary>
    /// Accepts dragged BookmarkModel data or valid launch content with a Copy effect and lights the
    /// drop highlight; anything else gets None. Either way the event is marked handled.
    /// </summary>
    private void BookmarkList_DragEnter(DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(BookmarkModel)) || e.IsValidLaunchContent())
      {
        IsDropTarget = true;
        e.Effects = DragDropEffects.Copy;
        e.Handled = true;
      }
      else
      {
        IsDropTarget = false;
        e.Effects = DragDropEffects.None;
        e.Handled = true;
      }
    }

    private void BookmarkList_DragLeave(DragEventArgs e)
    {
      if (IsDropTarget)
      {
        IsDropTarget = false;
        e.Handled = true;
      }
    }

    /// <summary>
    /// A drop only clears the highlight and the cursor override; no item is added to the list here.
    /// When the drag was not accepted, the effect is set to None.
    /// </summary>
    private void BookmarkList_Drop(DragEventArgs e)
    {
      if (IsDropTarget)
      {
        IsDropTarget = false;
        e.Handled = true;
        CursorHelper.OverrideCursor(null);
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Only a DataGrid with a BookmarkModel selected can start a drag. That bookmark is stored as
    /// the drag context on the source element.
    /// </summary>
    public bool CanStartDrag(FrameworkElement source)
    {
      var dataGrid = source as DataGrid;
      if (dataGrid != null && dataGrid.SelectedItem is BookmarkModel)
      {
        var bookmark = dataGrid.SelectedItem as BookmarkModel;
        DragHelper.SetDragContext(source, bookmark);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Turns the selected bookmark into launch content through the factory, or returns null when no
    /// bookmark is selected.
    /// </summary>
    public object GetDragObject(FrameworkElement source)
    {
      var dataGrid = source as DataGrid;
      if (dataGrid == null || !(dataGrid.SelectedItem is BookmarkModel))
      {
        return null;
      }
      return _launchContentFactory.Get(dataGrid.SelectedItem as BookmarkModel);
    }

    public Type GetDragObjectType()
    {
      return _launchContentFactory.GenericPayloadType;
    }

    /// <summary>
    /// A payload that cannot be read, or one without data sources, ends the method after logging. A
    /// new tab window opens only when no target accepted the drop and no edit is open.
    /// </summary>
    public void DragCompleted(DragDropEffects result, IDataObject dragObject, Rect newDropWindowCoords)
    {
      DropPayload dropPayload = null;
      try
      {
        dropPayload = dragObject.GetDropPayload();
      }
      catch (Exception exception)
      {
        Log.DebugException(exception);
        return;
      }

      if (!dropPayload.DataSources.Any())
      {
        Log.Debug("Null LaunchDataSource");
        return;
      }

      if (result == DragDropEffects.None && EditBookmark == null)
      {
        // Open a new window as we dropped on the desktop outside the app
        _messenger.Send(new NewTabWindowMessage
        {
          Placement = newDropWindowCoords,
          LaunchContents = dropPayload.DataSources,
          SourceTrigger = LaunchContentSourceTriggerType.DRAG_AND_DROP
        });
      }
    }

    /// <summary>
    /// Starts the tag reload without awaiting it.
    /// </summary>
    private void RefreshTagsMessageReceived(RefreshTagsMessage obj)
    {
      RefreshTags().RunAsync();
    }

    /// <summary>
    /// Runs as async void, so both permission lookups are wrapped and their errors only logged. If
    /// the first lookup throws, the lock permission keeps its old value.
    /// </summary>
    private async void OnSystemConnectionsChanged(SystemConnectionChangedMessage obj)
    {
      try
      {
        HasAddBookmarkPermission = await BookmarkManager.GetHasAddBookmarkPermissionAsync();
        HasLockBookmarkPermission = await BookmarkManager.GetHasLockBookmarkPermissionAsync();
      }
      catch (Exception e)
      {
        Log.WarnException(e);
      }
    }

    private void BookmarksLoadedMessageReceived(BookmarksLoadedMessage msg)
    {
      RefreshTags().RunAsync();
    }

    /// <summary>
    /// One item defers to the single-delete check on SelectedItem. More than one item is always
    /// allowed here, because each item's CanDelete is checked later. Null or empty gives false.
    /// </summary>
    private bool CanExecuteDeleteBookmarksCommand(IList<object> arg)
    {
      var argSize = arg?.Count ?? 0;
      return argSize == 1 ? ConfirmDeleteBookmarkCommand.CanExecute(null) : argSize > 1;
    }

    private async Task ExecuteDeleteBookmarksCommand(IList<object> arg)
    {
      // With a single item, the confirm-delete path opens the inline delete prompt instead of a
      // dialog.
      if (arg.Count == 1)
      {
        ConfirmDeleteBookmarkCommand.ExecuteIfCan(null);
        return;
      }

      var bookmarkModels = arg.OfType<BookmarkModel>();
      var invalidBookmarkModels = bookmarkModels.Where(bm => !bm.CanDelete).ToList();
      var deleteBookmarkRequests = bookmarkModels.Where(bm => bm.CanDelete).Select(bm => new DeleteBookmarkModelRequest(bm)).ToList();
      if (deleteBookmarkRequests.Count == 0 && invalidBookmarkModels.Count == 0)
      {
        Log.Warn("The list does not contain any BookmarkModels.");
        return;
      }

      // When every item is forbidden, only an information dialog is shown.
      if (deleteBookmarkRequests.Count == 0 && invalidBookmarkModels.Count > 0)
      {
        var invalidDialog = new ConfirmationDialogViewModel(PhoenixStrings.DeleteBookmarksConfirmationTitle, PhoenixStrings.DeleteBookmarksNotAuthorizedMessage, new DialogButtonDefault());
        _globalWindowManager.ShowConfirmationDialog(invalidDialog);
        return;
      }

      if (invalidBookmarkModels.Count > 0)
      {
        // For example, if five bookmarks are selected and two are not deletable, this logs "2/5"
        // and the confirmation then asks about 3.
        Log.Info($"{invalidBookmarkModels.Count}/{bookmarkModels.Count()} bookmark(s) were ignored because the user does not have authorization to delete them.");
      }

      var dialog = new ConfirmationDialogViewModel(PhoenixStrings.DeleteBookmarksConfirmationTitle, string.Format(PhoenixStrings.DeleteBookmarksConfirmationMessage, deleteBookmarkRequests.Count),
        new DialogButtonModel(PhoenixStrings.OkButton), new DialogButtonDefaultCancel());
      if (_globalWindowManager.ShowConfirmationDialog(dialog) == true)
      {
        try
        {
          IsDeleteInProgress = true;
          try
          {
            // Runs up to 16 deletions at a time. Each request records its own result, so the
            // failures are counted afterwards from the requests.
            await deleteBookmarkRequests.ParallelForEachAsync(DeleteBookmark, 16);
          }
          finally
          {
            IsDeleteInProgress = false;
          }
          var failed = deleteBookmarkRequests.Where(r => r.Result != SaveBookmarkResultType.CompleteSuccessful).ToList();
          if (failed.Count > 0)
          {
            var failedDialog = new ConfirmationDialogViewModel(PhoenixStrings.DeleteBookmarksConfirmationTitle,
              string.Format(PhoenixStrings.DeleteBookmarksFailedMessage, failed.Count, deleteBookmarkRequests.Count),
              new DialogButtonDefault());
            _globalWindowManager.ShowConfirmationDialog(failedDialog);
          }
        }
        catch (Exception exception)
        {
          var failedDialog = new ConfirmationDialogViewModel(PhoenixStrings.DeleteBookmarksConfirmationTitle, string.Format(PhoenixStrings.DeleteBookmarksErrorMessage), new DialogButtonDefault());
          Log.WarnException(exception);
          _globalWindowManager.ShowConfirmationDialog(failedDialog);
        }
      }
    }

    /// <summary>
    /// Any change raises CanExecuteChanged on DeleteBookmarksCommand.
    /// </summary>
    public bool IsDeleteInProgress
    {
      get
      {
        return _isDeleteInProgress;
      }
      set
      {
        if (Set(ref _isDeleteInProgress, value))
        {
          DeleteBookmarksCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Checks CanDelete again for each item, marking Forbidden when it fails. Audio locks are
    /// deleted before the bookmark, and a lock failure leaves the bookmark in place with
    /// AudioLockDeleteFailed.
    /// </summary>
    private async Task DeleteBookmark(DeleteBookmarkModelRequest deleteRequest)
    {
      if (!deleteRequest.Bookmark.CanDelete)
      {
        deleteRequest.Result = SaveBookmarkResultType.Forbidden;
        return;
      }
      if (await BookmarkManager.DeleteAudioLocksAsync(deleteRequest.Bookmark))
      {
        if (await BookmarkManager.DeleteBookmarkAsync(deleteRequest.Bookmark))
        {
          deleteRequest.Result = SaveBookmarkResultType.CompleteSuccessful;
        }
        else
        {
          deleteRequest.Result = SaveBookmarkResultType.Failed;
        }
      }
      else
      {
        deleteRequest.Result = SaveBookmarkResultType.AudioLockDeleteFailed;
      }
    }
  }
}
