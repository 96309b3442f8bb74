/*
 * Backs an investigation tab: a grid of up to nine cells, of which only the current layout's share
 * is visible, plus a timeline of those cells, trimmed export clips and bookmarks, all driven by
 * one sync playback manager. The constructor builds the ExportClipHelper and ClipBookmarkHelper
 * first, because most clip and mouse commands are bound straight to their methods, then pads the
 * tab definition to nine cells so every drop index up to eight names a real cell. Source drops
 * flow from the grid or timeline through HandleSourceListDrop, which marks each target in a status
 * list, picks the next cell with GetNextDropCellIndex and then loads the marked cells. Mouse enter
 * and leave commands set hover flags that UpdateClipTrimCursor reads to choose a cursor. Clip
 * edits, name changes and DisplayName changes feed CheckIsDirty, SaveStatus and the tab definition
 * that is written on save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback.Notification;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// Tab view model that is also the drag source for timeline rows and the edit view that
    /// ClipBookmarkHelper receives as its second constructor argument.
    /// </summary>
    public class InvestigationTabViewModel : TabViewModel, IDragSource, IEditBookmarkView
    {
        /// <summary>
        /// One hour: the timeline span used by ReallyJumpToTime and the default range in
        /// InitSyncPlaybackState.
        /// </summary>
        private static readonly TimeSpan DEFAULT_TIMELINE_DURATION = new TimeSpan(1, 0, 0);
        /// <summary>
        /// Half of DEFAULT_TIMELINE_DURATION, used to centre a one-hour window on a timestamp, for
        /// example 14:00 gives 13:30 to 14:30.
        /// </summary>
        private static readonly TimeSpan DEFAULT_TIMELINE_DURATION_HALF = new TimeSpan(0, 30, 0);

        /// <summary>
        /// Holds most of the export clip command and mouse logic; the constructor binds commands
        /// and the ClipAdded and ClipFailed messages directly to its methods.
        /// </summary>
        protected readonly ExportClipHelper _exportClipHelper;
        protected readonly ClipBookmarkHelper _clipBookmarkHelper;
        private readonly ISecurityManager _securityManager;
        private readonly IPluginFactory _pluginManager;
        private readonly INavigationManager _navigationManager;
        private readonly IClipManager _clipManager;

        /// <summary>
        /// The hover flags below are set by the mouse enter and leave commands and read only by
        /// UpdateClipTrimCursor, which checks them in a fixed order of precedence.
        /// </summary>
        private bool _isMouseOverTimelineControl;
        private bool _isMouseOverClipLeftThumb;
        private bool _isMouseOverASelectedClip;
        private bool _isMouseOverClipDropdown;
        private bool _isMouseOverClipRightThumb;
        private bool _isMouseOverTimelineScrubber;
        private bool _isMouseOverTimelineThumb;
        private string _investigationName;
        private bool _investigationNameIsInEditMode;

        /// <summary>
        /// Sorts cell view models by grid index in CalculateDropIndex, so rows are tested from top
        /// to bottom.
        /// </summary>
        private CellIndexComparer _cellIndexComparer = new CellIndexComparer();

        private bool _isTimelineDropTarget;

        /// <summary>
        /// Total cell count for every investigation, visible plus overflow; indices at or past the
        /// layout's visible count up to eight are overflow cells that exist only in
        /// TabDefinition.Tab.Cells.
        /// </summary>
        private static readonly int MAX_INVESTIGATION_CELL_COUNT = 9;

        private bool _isTimelineScrubbing;

        private ExportViewModel _exportViewModel;
        private TrimmedClipModel _selectedTimelineClip;
        private ClipTrimMode _toggledClipTrimMode;
        private ClipTrimMode _currentClipTrimMode;
        private bool _userIsAddingExportClip;
        private bool _userIsModifyingExportClip;
        private bool _userCanExport;
        private bool _userIsRetrimmingExportClip;
        private bool _userIsPreviewingExportClip;
        private bool _clipsLoaded;

        private SyncPlaybackNotificationModel _exportPlaylistNotification;
        /// <summary>
        /// Clips the user trimmed in this tab; every change is mirrored into
        /// TabDefinition.TrimmedClips by TrimmedClips_CollectionChanged.
        /// </summary>
        private ObservableCollection<TrimmedClipModel> _trimmedClips = new ObservableCollection<TrimmedClipModel>();
        /// <summary>
        /// Export playlist clips followed by the trimmed clips, filled in
        /// LoadTabDefinitionContentAsync; selection flags and the initial playback time are taken
        /// from this list.
        /// </summary>
        private IRangedObservableCollection<TrimmedClipModel> _allTimelineClips = new RangedObservableCollection<TrimmedClipModel>();

        /// <summary>
        /// Grid index of the cell that a timeline drop would land on, or -1 when no timeline drop
        /// is pending.
        /// </summary>
        private int _timelineDropIndex = -1;
        private bool _userCanChangeRange = true;
        private bool _hasAddBookmarkPermission;
        private bool _hasDeleteBookmarkPermission;
        private bool _hasLockBookmarkPermission;
        private BookmarkModel _editBookmark;
        private bool _editBookmarkStaysOpen;
        private ClipDetailsViewModel _clipDetailsViewModel;

        public InvestigationTabViewModel(
            ViewModelContext viewModelContext,
            ExportViewModel exportViewModel,
            InvestigationTabEnvironment tabEnvironment)
            : base(viewModelContext, tabEnvironment, null)
        {
            // The helper gets this view model so its command handlers can read and set the clip
            // editing state defined here.
            _exportClipHelper = new ExportClipHelper(
                this,
                tabEnvironment.GlobalWindowManager,
                tabEnvironment.SecurityManager,
                tabEnvironment.ClipManager,
                tabEnvironment.Dispatcher);
            _clipBookmarkHelper = new ClipBookmarkHelper(tabEnvironment.BookmarkManager, this);
            _securityManager = tabEnvironment.SecurityManager;
            _pluginManager = tabEnvironment.PluginFactory;
            _navigationManager = tabEnvironment.NavigationManager;
            _clipManager = tabEnvironment.ClipManager;
            _exportViewModel = exportViewModel;

            // set up commands
            TimelineDropCommand = new RelayCommand<DragEventArgs>(ExecuteTimelineDropCommand);
            TimelineDragEnterCommand = new RelayCommand<DragEventArgs>(ExecuteTimelineDragEnterCommand);
            TimelineDragOverCommand = new RelayCommand<DragEventArgs>(ExecuteTimelineDragOverCommand);
            TimelineDragLeaveCommand = new RelayCommand<DragEventArgs>(ExecuteTimelineDragLeaveCommand);

            AddExportClipCommand = new RelayCommand<TrimmedClipModel>(
                _exportClipHelper.ExecuteAddExportClipCommand, _exportClipHelper.CanExecuteAddExportClipCommand);
            ModifyExportClipCommand = new RelayCommand<TrimmedClipModel>(
                _exportClipHelper.ExecuteModifyExportClipCommand, _exportClipHelper.CanExecuteModifyExportClipCommand);
            DeleteExportClipCommand = new RelayCommand<TrimmedClipModel>(
                _exportClipHelper.ExecuteDeleteExportClipCommand, _exportClipHelper.CanExecuteDeleteExportClipCommand);
            AddExportClipToPlaylistCommand = new RelayCommand<TrimmedClipModel>(
                _exportClipHelper.ExecuteAddExportClipToPlaylistCommand,
                _exportClipHelper.CanExecuteAddExportClipToPlaylistCommand);
            AddClipToDefaultStorageCommand = new RelayCommand<TrimmedClipModel>(
                _exportClipHelper.ExecuteAddClipToDefaultStorageCommand,
                _exportClipHelper.CanExecuteAddClipToDefaultStorageCommand);
            TimelineMouseMoveCommand = new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteTimelineMouseMoveCommand);
            TimelineMouseLeaveCommand = new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteTimelineMouseLeaveCommand);
            ClipTrimAreaMouseMoveCommand = new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteClipTrimAreaMouseMoveCommand);
            ClipTrimAreaMouseLeaveCommand = new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteClipTrimAreaMouseLeaveCommand);
            TimelineMouseDownCommand = new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteTimelineMouseDownCommand);
            ExportClipPreviewMouseDownCommand =
                new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteExportClipPreviewMouseDownCommand);
            ExportClipMouseDownCommand =
                new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteExportClipMouseDownCommand);
            ExportClipMouseMoveCommand =
                new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteExportClipMouseMoveCommand);
            ExportClipMouseUpCommand =
                new RelayCommand<MouseButtonEventArgs>(_exportClipHelper.ExecuteExportClipMouseUpCommand);
            ExportClipDragStartCommand = new RelayCommand<DragStartedEventArgs>(_exportClipHelper.ExecuteExportClipDragStartCommand);
            ExportClipDragDeltaCommand = new RelayCommand<DragDeltaEventArgs>(_exportClipHelper.ExecuteExportClipDragDeltaCommand);
            ExportClipDragStopCommand = new RelayCommand<DragCompletedEventArgs>(_exportClipHelper.ExecuteExportClipDragStopCommand);
            TimelineClipsCellMouseMoveCommand =
                new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteTimelineClipsCellMouseMoveCommand);
            TimelineClipsCellMouseLeaveCommand =
                new RelayCommand<MouseEventArgs>(_exportClipHelper.ExecuteTimelineClipsCellMouseLeaveCommand);
            ExportClipLoadedCommand = new RelayCommand<object>(_exportClipHelper.ExecuteExportClipLoadedCommand);
            QuickExportCommand = new RelayCommand<object>(_exportClipHelper.ExecuteQuickExportCommand,
                _exportClipHelper.CanExecuteQuickExportCommand);
            SaveInvestigationCommand = new RelayCommand(ExecuteSaveInvestigationCommand);
            MouseEnterTimelineScrubberCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterTimelineScrubberCommand);
            MouseLeaveTimelineScrubberCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveTimelineScrubberCommand);


            MouseEnterClipDropdownCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterClipDropdownCommand);
            MouseLeaveClipDropdownCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveClipDropdownCommand);
            MouseEnterTimelineThumbCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterTimelineThumbCommand);
            MouseLeaveTimelineThumbCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveTimelineThumbCommand);
            MouseEnterTimelineControlCommand = new RelayCommand<MouseEventArgs>(ExecuteTimelineCellMouseEnterCommand);
            MouseLeaveTimelineControlCommand = new RelayCommand<MouseEventArgs>(ExecuteTimelineCellMouseLeaveCommand);
            MouseEnterClipLeftThumbCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterClipLeftThumbCommand);
            MouseLeaveClipLeftThumbCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveClipLeftThumbCommand);
            MouseEnterClipRightThumbCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterClipRightThumbCommand);
            MouseLeaveClipRightThumbCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveClipRightThumbCommand);
            MouseEnterClipCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseEnterClipCommand);
            MouseLeaveClipCommand = new RelayCommand<MouseEventArgs>(ExecuteMouseLeaveClipCommand);
            // Reading ClipDetailsViewModel here runs its lazy getter, so the details view model is
            // created during construction and exists from then on.
            ShowClipDetailsCommand = new RelayCommand<System.Windows.Controls.ContextMenu>(ClipDetailsViewModel.ExecuteShowClipDetailsCommand);


            // These three subscriptions are removed in Cleanup in the same pairing, so every added
            // handler has a matching removal.
            PropertyChanged += InvestigationTabViewModel_PropertyChanged;
            TrimmedClips.CollectionChanged += TrimmedClips_CollectionChanged;
            CurrentSyncPlaybackManager.DateTimeRangeChangedEvent += CurrentSyncPlaybackManager_DateTimeRangeChangedEvent;

            Messenger.Register<UpdateExportClipSerDataMessage>(
                this, UpdateExportClipSerDataMessageReceived);

            Messenger.Register<ClipAddedMessage>(this, _exportClipHelper.ClipAddedMessageReceived);
            Messenger.Register<ClipFailedMessage>(this, _exportClipHelper.ClipFailedMessageReceived);

            // Ensure all investigation layouts have the highest possible number of cells.
            if (TabDefinition != null && TabDefinition.Tab != null)
            {
                while (TabDefinition.Tab.Cells.Count < MAX_INVESTIGATION_CELL_COUNT)
                {
                    TabDefinition.Tab.Cells.Add(WorkspaceManager.CreateCell());
                }
            }

            // An export view model with no owning tab is claimed by this tab; one already bound to
            // another tab is left alone.
            if (ExportViewModel != null && ExportViewModel.TabViewModel == null)
            {
                ExportViewModel.TabViewModel = this;
            }

            // The permission check is started and not awaited, so UserCanExport stays false until
            // HasAddExportPermission answers.
            Common.Extensions.TaskExtensions.RunAsync(SetExportPermissionAsync());
            // Set false here and true only at the end of LoadTabDefinitionContentAsync, once saved
            // clips are in the lists.
            ClipsLoaded = false;
        }

        #region Cursor-setting Commands
        /// <summary>
        /// Every enter and leave command below records one hover flag and then recomputes the
        /// cursor from all flags, so the order in which enter and leave events arrive decides the
        /// final cursor.
        /// </summary>
        private void ExecuteTimelineCellMouseEnterCommand(MouseEventArgs obj)
        {
            _isMouseOverTimelineControl = true;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteTimelineCellMouseLeaveCommand(MouseEventArgs obj)
        {
            _isMouseOverTimelineControl = false;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseLeaveClipLeftThumbCommand(MouseEventArgs obj)
        {
            _isMouseOverClipLeftThumb = false;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseEnterClipLeftThumbCommand(MouseEventArgs obj)
        {
            _isMouseOverClipLeftThumb = true;
            UpdateClipTrimCursor(obj);
        }

        /// <summary>
        /// The flag is first cleared and then set only when the element's DataContext is a
        /// TrimmedClipModel already selected in the timeline, so hovering an unselected clip shows
        /// no grab or scale cursor.
        /// </summary>
        private void ExecuteMouseEnterClipCommand(MouseEventArgs e)
        {
            _isMouseOverASelectedClip = false;

            var selected = (e.Source as FrameworkElement);
            if (selected != null)
            {
                var clip = selected.DataContext as TrimmedClipModel;
                if (clip != null && clip.IsSelectedInTimeline)
                {
                    _isMouseOverASelectedClip = true;
                }
            }

            UpdateClipTrimCursor(e);
        }

        private void ExecuteMouseLeaveClipCommand(MouseEventArgs obj)
        {
            _isMouseOverASelectedClip = false;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseEnterClipDropdownCommand(MouseEventArgs obj)
        {
            _isMouseOverClipDropdown = true;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseLeaveClipDropdownCommand(MouseEventArgs obj)
        {
            _isMouseOverClipDropdown = false;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseLeaveClipRightThumbCommand(MouseEventArgs obj)
        {
            _isMouseOverClipRightThumb = false;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseEnterClipRightThumbCommand(MouseEventArgs obj)
        {
            _isMouseOverClipRightThumb = true;
            UpdateClipTrimCursor(obj);
        }

        /// <summary>
        /// The scrubber flag is only recorded; UpdateClipTrimCursor does not read it, so no cursor
        /// change follows.
        /// </summary>
        private void ExecuteMouseLeaveTimelineScrubberCommand(MouseEventArgs obj)
        {
            _isMouseOverTimelineScrubber = false;
        }

        private void ExecuteMouseEnterTimelineScrubberCommand(MouseEventArgs obj)
        {
            _isMouseOverTimelineScrubber = true;
        }

        private void ExecuteMouseEnterTimelineThumbCommand(MouseEventArgs obj)
        {
            _isMouseOverTimelineThumb = true;
            UpdateClipTrimCursor(obj);
        }

        private void ExecuteMouseLeaveTimelineThumbCommand(MouseEventArgs obj)
        {
            _isMouseOverTimelineThumb = false;
            UpdateClipTrimCursor(obj);
        }
        #endregion // Cursor-setting Commands

        /// <summary>
        /// Awaiting an empty callback at Background priority lets the dispatcher finish any queued
        /// work of higher priority, such as layout and rendering, before the base load starts.
        /// </summary>
        protected override async Task LoadTabAsyncInternal(CancellationToken cancellationToken)
        {
            await Dispatcher.InvokeAsync(() =>
            {
            }, System.Windows.Threading.DispatcherPriority.Background);


            await base.LoadTabAsyncInternal(cancellationToken);
        }

        public override async Task UnloadTabAsync()
        {
            await base.UnloadTabAsync();
        }

        /// <summary>
        /// Order matters: the export view model is cleaned first, then clearing
        /// SelectedTimelineClip also resets the adding and modifying flags and deselects every
        /// timeline clip, and only after the event handlers are removed are the playback manager
        /// and bookmark helper disposed before the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            Log.Debug(DisplayName);

            ExportViewModel.Cleanup();
            SelectedTimelineClip = null;
            PropertyChanged -= InvestigationTabViewModel_PropertyChanged;
            TrimmedClips.CollectionChanged -= TrimmedClips_CollectionChanged;
            CurrentSyncPlaybackManager.DateTimeRangeChangedEvent -= CurrentSyncPlaybackManager_DateTimeRangeChangedEvent;

            CurrentSyncPlaybackManager?.Dispose();
            _clipBookmarkHelper.Dispose();

            base.Cleanup();
        }

        /// <summary>
        /// Gets or sets the name of the investigation.
        /// </summary>
        /// <value>The name of the investigation.</value>
        public string InvestigationName
        {
            // Outside edit mode an empty name falls back to DisplayName and is cached in the
            // field; in edit mode the empty value is returned as is, so the textbox can be cleared
            // while typing.
            get
            {
                if (!InvestigationNameIsInEditMode && string.IsNullOrEmpty(_investigationName))
                {
                    _investigationName = DisplayName;
                }

                return _investigationName;
            }
            // Only leading white space is removed, because an empty trim array makes TrimStart
            // strip white space; trailing spaces stay until ValidateOnSave trims the whole name.
            set
            {
                if (_investigationName != value)
                {
                    _investigationName = value.TrimStart(new char[] { });
                    NotifyPropertyChanged("InvestigationName");
                }
            }
        }

        /// <summary>
        /// When true, the tab displays a textbox for setting InvestigationName.
        /// </summary>
        public bool InvestigationNameIsInEditMode
        {
            // Bound by the view to switch between showing the name and showing a textbox for
            // InvestigationName.
            get { return _investigationNameIsInEditMode; }
            set
            {
                Set(ref _investigationNameIsInEditMode, value);
            }
        }

        /// <summary>
        /// Name used for a tab that has not yet been given one.
        /// </summary>
        protected override string GetDefaultName()
        {
            return PhoenixStrings.TabUntitledInvestigationLabel;
        }

        /// <summary>
        /// True while a drag that the timeline accepts is over it; it blocks the export cursor in
        /// UpdateClipTrimCursor, and the timeline drop handlers reset it together with
        /// TimelineDropIndex.
        /// </summary>
        public bool IsTimelineDropTarget
        {
            get { return _isTimelineDropTarget; }
            set
            {
                Set(ref _isTimelineDropTarget, value);
            }
        }

        public int TimelineDropIndex
        {
            get { return _timelineDropIndex; }
            // Changes only log here; InvestigationTabViewModel_PropertyChanged reacts to the
            // raised change by updating each cell's IsDropTarget flag.
            set
            {
                if (Set(ref _timelineDropIndex, value))
                {
                    Log.Debug($"{value}");
                }
            }
        }

        public override ObservableCollection<ISerCellGridDefinition> Layouts
        {
            // Only investigation layouts are offered, matching the checks in IsAllowedLayoutById
            // and the increase and decrease methods.
            get { return LayoutManager.InvestigationLayouts; }
        }

        public string TimelineSourceSummary
        {
            // Counts cells that are not EmptyCellViewModel, for example three video cells and one
            // empty cell give "3 " followed by the localized label; AddCellViewModel and
            // RemoveCellViewModelAt raise the change.
            get
            {
                var sourceCount = CellViewModels.Count(t => t.GetType() != typeof(EmptyCellViewModel));
                return $"{sourceCount} {PhoenixStrings.TimelineControlSourceSummary}";
            }
        }

        public bool IsTimelineScrubbing
        {
            get { return _isTimelineScrubbing; }
            set
            {
                Set(ref _isTimelineScrubbing, value);
            }
        }

        public ExportViewModel ExportViewModel
        {
            get { return _exportViewModel; }
            set
            {
                _exportViewModel = value;
                NotifyPropertyChanged("ExportViewModel");
            }
        }

        public ObservableCollection<TrimmedClipModel> TrimmedClips
        {
            get { return _trimmedClips; }
            private set
            {
                if (_trimmedClips != value)
                {
                    _trimmedClips = value;
                    NotifyPropertyChanged("TrimmedClips");
                }
            }
        }

        public IRangedObservableCollection<TrimmedClipModel> AllTimelineClips
        {
            get { return _allTimelineClips; }
            private set
            {
                if (_allTimelineClips != value)
                {
                    _allTimelineClips = value;
                    NotifyPropertyChanged("AllTimelineClips");
                }
            }
        }

        /// <summary>
        /// Selecting a clip from the timeline: the setter keeps exactly one IsSelectedInTimeline
        /// flag in AllTimelineClips in step with this value.
        /// </summary>
        public TrimmedClipModel SelectedTimelineClip
        {
            get { return _selectedTimelineClip; }
            set
            {
                // A new selection always ends any add or modify gesture in progress, even when the
                // new value is null.
                if (_selectedTimelineClip != value)
                {
                    _selectedTimelineClip = value;
                    NotifyPropertyChanged("SelectedTimelineClip");

                    // Kill change clip
                    UserIsAddingExportClip = false;
                    UserIsModifyingExportClip = false;
                }

                // This loop runs even when the value did not change, so every set re-synchronizes
                // the flags; setting null clears them all.
                foreach (var trimmedClipModel in AllTimelineClips)
                {
                    if (trimmedClipModel != null)
                    {
                        if (trimmedClipModel == value)
                        {
                            trimmedClipModel.IsSelectedInTimeline = true;
                        }
                        else
                        {
                            trimmedClipModel.IsSelectedInTimeline = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any change recomputes the cursor with no mouse arguments, so a Move mode shows the open
        /// grabber rather than the pressed one.
        /// </summary>
        public ClipTrimMode ToggledClipTrimMode
        {
            get { return _toggledClipTrimMode; }
            set
            {
                if (_toggledClipTrimMode != value)
                {
                    _toggledClipTrimMode = value;
                    NotifyPropertyChanged("ToggledClipTrimMode");

                    UpdateClipTrimCursor(null);
                }
            }
        }

        /// <summary>
        /// Read by UpdateClipTrimCursor's final switch and by CanStartDrag, which allows row
        /// dragging only in Normal mode.
        /// </summary>
        public ClipTrimMode CurrentClipTrimMode
        {
            get { return _currentClipTrimMode; }
            set
            {
                if (_currentClipTrimMode != value)
                {
                    _currentClipTrimMode = value;
                    NotifyPropertyChanged("CurrentClipTrimMode");

                    UpdateClipTrimCursor(null);
                }
            }
        }

        /// <summary>
        /// When true, UpdateClipTrimCursor skips its mode-based cursors and CanStartDrag refuses
        /// row drags.
        /// </summary>
        public bool UserIsAddingExportClip
        {
            get { return _userIsAddingExportClip; }
            set
            {
                if (_userIsAddingExportClip != value)
                {
                    _userIsAddingExportClip = value;
                    NotifyPropertyChanged("UserIsAddingExportClip");
                }
            }
        }

        public bool UserIsModifyingExportClip
        {
            get { return _userIsModifyingExportClip; }
            set
            {
                if (_userIsModifyingExportClip != value)
                {
                    _userIsModifyingExportClip = value;
                    NotifyPropertyChanged("UserIsModifyingExportClip");
                }
            }
        }

        /// <summary>
        /// Set once by SetExportPermissionAsync; without it UpdateClipTrimCursor never reaches the
        /// trim mode cursors.
        /// </summary>
        public bool UserCanExport
        {
            get { return _userCanExport; }
            set
            {
                if (_userCanExport != value)
                {
                    _userCanExport = value;
                    NotifyPropertyChanged("UserCanExport");
                }
            }
        }

        public bool UserIsRetrimmingExportClip
        {
            get { return _userIsRetrimmingExportClip; }
            set
            {
                if (_userIsRetrimmingExportClip != value)
                {
                    _userIsRetrimmingExportClip = value;
                    NotifyPropertyChanged("UserIsRetrimmingExportClip");
                }
            }
        }

        public bool UserIsPreviewingExportClip
        {
            get { return _userIsPreviewingExportClip; }
            set
            {
                if (_userIsPreviewingExportClip != value)
                {
                    _userIsPreviewingExportClip = value;
                    NotifyPropertyChanged("UserIsPreviewingExportClip");
                }
            }
        }

        public bool UserCanChangeRange
        {
            get { return _userCanChangeRange; }
            set
            {
                if (_userCanChangeRange != value)
                {
                    _userCanChangeRange = value;
                    NotifyPropertyChanged("UserCanChangeRange");
                }
            }
        }

        /// <summary>
        /// Set false in the constructor and true after LoadTabDefinitionContentAsync has filled the
        /// clip lists.
        /// </summary>
        public bool ClipsLoaded
        {
            get { return _clipsLoaded; }
            set
            {
                Set(ref _clipsLoaded, value);
            }
        }

        /// <summary>
        /// Both layout steps look up the neighbouring layout by the current layout's ID within the
        /// investigation layouts only.
        /// </summary>
        public override void DecreaseLayout()
        {
            CurrentLayout = LayoutManager.GetDecreasingLayoutForInvestigation(CurrentLayout.ID);
        }

        public override void IncreaseLayout()
        {
            CurrentLayout = LayoutManager.GetIncreasingLayoutForInvestigation(CurrentLayout.ID);
        }

        /// <summary>
        /// Accepts an ID only when some investigation layout has it, so general tab layouts are
        /// refused here.
        /// </summary>
        protected override bool IsAllowedLayoutById(string ID)
        {
            return LayoutManager.InvestigationLayouts.Any(g => g.ID.Equals(ID));
        }

        public RelayCommand<DragEventArgs> DropCommand { get; private set; }
        public RelayCommand<DragEventArgs> DragEnterCommand { get; private set; }
        public RelayCommand<DragEventArgs> DragLeaveCommand { get; private set; }
        public RelayCommand<DragEventArgs> TimelineDropCommand { get; private set; }
        public RelayCommand<DragEventArgs> TimelineDragEnterCommand { get; private set; }
        public RelayCommand<DragEventArgs> TimelineDragOverCommand { get; private set; }
        public RelayCommand<DragEventArgs> TimelineDragLeaveCommand { get; private set; }

        public RelayCommand<TrimmedClipModel> AddExportClipCommand { get; private set; }
        public RelayCommand<TrimmedClipModel> ModifyExportClipCommand { get; private set; }
        public RelayCommand<TrimmedClipModel> DeleteExportClipCommand { get; private set; }
        public RelayCommand<TrimmedClipModel> AddExportClipToPlaylistCommand { get; private set; }
        public RelayCommand<TrimmedClipModel> AddClipToDefaultStorageCommand { get; private set; }
        public RelayCommand<MouseEventArgs> TimelineMouseMoveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> TimelineMouseLeaveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> ClipTrimAreaMouseMoveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> ClipTrimAreaMouseLeaveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> TimelineMouseDownCommand { get; private set; }
        public RelayCommand<MouseEventArgs> ExportClipPreviewMouseDownCommand { get; private set; }
        public RelayCommand<MouseEventArgs> ExportClipMouseDownCommand { get; private set; }
        public RelayCommand<MouseEventArgs> ExportClipMouseMoveCommand { get; private set; }
        public RelayCommand<MouseButtonEventArgs> ExportClipMouseUpCommand { get; private set; }
        public RelayCommand<DragStartedEventArgs> ExportClipDragStartCommand { get; private set; }
        public RelayCommand<DragDeltaEventArgs> ExportClipDragDeltaCommand { get; private set; }
        public RelayCommand<DragCompletedEventArgs> ExportClipDragStopCommand { get; private set; }
        public RelayCommand<MouseEventArgs> TimelineClipsCellMouseMoveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> TimelineClipsCellMouseLeaveCommand { get; private set; }
        public RelayCommand<object> ExportClipLoadedCommand { get; set; }
        public RelayCommand SaveInvestigationCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterClipDropdownCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveClipDropdownCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterTimelineControlCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveTimelineControlCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterTimelineThumbCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveTimelineThumbCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterClipLeftThumbCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveClipLeftThumbCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterClipRightThumbCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveClipRightThumbCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterClipCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveClipCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseEnterTimelineScrubberCommand { get; private set; }
        public RelayCommand<MouseEventArgs> MouseLeaveTimelineScrubberCommand { get; private set; }

        public IAsyncCommand<ContextMenu> ShowAddBookmarkPopupCommand { get; set; }
        public IAsyncCommand SaveBookmarkCommand { get; set; }
        public IAsyncCommand DeleteBookmarkCommand { get; set; }
        public RelayCommand CancelBookmarkCommand { get; set; }
        public IAsyncCommand LoadThumbnailCommand { get; set; }

        public RelayCommand<object> QuickExportCommand { get; set; }

        /// <summary>
        /// Gets or sets the show clip details command.
        /// </summary>
        /// <value>The show clip details command.</value>
        public RelayCommand<System.Windows.Controls.ContextMenu> ShowClipDetailsCommand { get; set; }

        /// <summary>
        /// When a visible video cell already shows the bookmark's source, the two cases below keep
        /// the tab from showing it twice; IsDuplicateDataSource decides the match.
        /// </summary>
        public override void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cellDroppedOn)
        {
            var cellList = GetViewModelsInRowColumnOrder();
            var dropIndex = cellList.IndexOf(cellDroppedOn);
            var existing = cellList.OfType<VideoCellViewModelBase>().Where(vcvm => vcvm.DataSource != null)
                .FirstOrDefault(vcvm => IsDuplicateDataSource(bookmark.DataSourceId, vcvm.DataSource));

            if (existing != null)
            {
                // Dropping a bookmark onto the cell that already shows its source only moves
                // playback to the bookmark time and returns, skipping the base load.
                if (existing == cellDroppedOn)
                {
                    ReallyJumpToTime(bookmark.Time);
                    return;
                }

                var duplicateIndex = cellList.IndexOf(existing);
                Log.Debug($"Dropping data source \"{bookmark.DataSourceName}\" on cell {dropIndex}, disconnecting duplicate in cell {duplicateIndex}");
                // The other copy is disconnected without waiting, and the base handler then loads
                // the source into the cell it was dropped on.
                existing.ExecuteDisconnectCommand().RunAsync();
            }
            else
            {
                // With no visible copy, an overflow cell holding the same source has its
                // definition cleared so the source is not kept twice.
                var overflow = TabDefinition.Tab.Cells.FirstOrDefault(
                    sc => IsDuplicateDataSource(sc.DataSourceID, bookmark.SerBookmark.EmbeddedDataSource));
                if (overflow != null)
                {
                    overflow.DataSourceID = null;
                    overflow.ContentType = CellContentType.Empty;

                    Log.Debug(
                        $"Clearing duplicate data source \"{bookmark.DataSourceName}\" from overflow cell {TabDefinition.Tab.Cells.IndexOf(overflow)}");
                }
            }

            base.HandleBookmarkListDrop(bookmark, cellDroppedOn);
        }

        /// <summary>
        /// Places a list of dropped sources starting at the target cell and moving on through free
        /// cells, then loads them all in one pass through the dictionary overload.
        /// </summary>
        public override void HandleSourceListDrop(IList<IDataSourceStartInfo> list, CellViewModelBase cellDroppedOn)
        {
            // Several sources need several visible cells, so a maximized target first leaves
            // maximized mode; a single source may stay maximized.
            if (cellDroppedOn.IsMaximizedCellActivated && list.Count > 1)
            {
                cellDroppedOn.MaximizeCellCommand.Execute(null);
            }

            // Indices into this row-column list and into cellDropStatusList, which follows
            // TabDefinition.Tab.Cells, are used as the same cell index, so the first visible tab
            // cells must line up with row-column order.
            var cellList = GetViewModelsInRowColumnOrder();
            var cellDroppedOnIndex = cellList.IndexOf(cellDroppedOn);

            int dataSourcesCount = list.Count;
            var originalStartInfos = new List<IDataSourceStartInfo>(dataSourcesCount);

            // duplicateIndexInfoDictionary will hold any info for any drops that are destined for
            // Cells that are already occupied (by the same data source)
            var duplicateIndexInfoDictionary = new Dictionary<int, IDataSourceStartInfo>();

            // One status per cell, all nine: Empty or Occupied from the definition, then Dropped
            // once a source has been assigned in this pass.
            var cellDropStatusList =
                TabDefinition.Tab.Cells.Select(
                    c => c.ContentType == CellContentType.Empty ? CellDropStatus.Empty : CellDropStatus.Occupied)
                    .ToList();

            // consider... no division by zero case, but possible no-op case!
            int dropToCellIndex = cellDroppedOnIndex;
            bool didSwap = false;
            // Example with four visible cells, statuses Occupied, Occupied, Empty, Occupied and
            // three sources dropped on cell 1: the first goes to 1, the next search skips 1 as
            // Dropped and takes empty 2, the third takes occupied 3, because emptyOnly is false.
            for (int i = 0; i < dataSourcesCount; i++)
            {
                var info = list[i];
                if (info != null)
                {
                    var dataSourceId = info.ID;

                    bool hasPlaceholderCell = false;
                    var existing =
                        cellList.OfType<VideoCellViewModelBase>()
                            .Where(vcvm => vcvm.DataSource != null)
                            .FirstOrDefault(vcvm => IsDuplicateDataSource(dataSourceId, vcvm.DataSource));
                    // The source already shows in a visible cell, so it is moved rather than
                    // opened a second time.
                    if (existing != null)
                    {
                        if (dropToCellIndex < cellList.Count)
                        {
                            var cellToDropOn = cellList[dropToCellIndex];

                            // The old cell is disconnected and marked Empty, which lets later
                            // sources in this same drop land there.
                            if (existing != cellToDropOn)
                            {
                                var duplicateIndex = cellList.IndexOf(existing);

                                // The target is recorded in the dictionary so
                                // PopAndLoadDataSources loads the source there afterwards.
                                cellDropStatusList[dropToCellIndex] = CellDropStatus.Dropped;
                                duplicateIndexInfoDictionary[dropToCellIndex] = info;
                                Log.Debug($"Dropping data source \"{info.ID}\" on cell {dropToCellIndex}, disconnecting duplicate in cell {duplicateIndex}");
                                existing.ExecuteDisconnectCommand().RunAsync();

                                cellDropStatusList[duplicateIndex] = CellDropStatus.Empty;

                                didSwap = true;
                            }
                            else
                            {
                                // if sender and target cell are the same, no work is done
                                // but we must mark the item as "done", or it will be loaded twice
                                cellDropStatusList[dropToCellIndex] = CellDropStatus.Dropped;
                                Log.Debug($"No need to drop data source \"{info.ID}\" on cell {dropToCellIndex}, is already there.");

                                hasPlaceholderCell = true;
                            }
                        }
                        else
                        {
                            // The target index is past the visible cells, so the overflow cell
                            // definition is written directly; overflow cells are only tracked, not
                            // loaded.
                            var overflow = TabDefinition.Tab.Cells[dropToCellIndex];
                            if (overflow != null)
                            {
                                overflow.ContentType = CellContentType.Video;
                                overflow.DataSourceID = existing.DataSource.ID;
                                cellDropStatusList[dropToCellIndex] = CellDropStatus.Dropped;
                                hasPlaceholderCell = true;

                                var duplicateIndex = cellList.IndexOf(existing);
                                // Must do this before we reset the overflow cell's ContentType so that
                                // CurrentSyncPlaybackManager.LeaveSyncPlaybackGroup() can find the cell
                                existing.ExecuteDisconnectCommand().RunAsync();
                                cellDropStatusList[duplicateIndex] = CellDropStatus.Empty;
                                Log.Debug($"Swapping duplicate data source \"{info.ID}\" from cell {duplicateIndex} to cell {dropToCellIndex}.");
                            }
                        }
                        if (hasPlaceholderCell)
                            originalStartInfos.Add(info);
                    }
                    else
                    {
                        // A new source is simply queued for the target cell, replacing whatever
                        // that cell holds when it is loaded.
                        duplicateIndexInfoDictionary[dropToCellIndex] = info;
                        cellDropStatusList[dropToCellIndex] = CellDropStatus.Dropped;
                        Log.Debug($"Dropping data source \"{info.ID}\" on cell {dropToCellIndex}");
                    }

                    // get the next slot...
                    dropToCellIndex = GetNextDropCellIndex(dropToCellIndex, false, cellDropStatusList);
                    // -1 means every cell is Dropped, so any remaining sources in the list are not
                    // placed.
                    if (dropToCellIndex == -1)
                    {
                        Log.Debug($"Stopping after drop {i} of {dataSourcesCount}: no more empty cells.");
                        break;
                    }
                }
            }
            if (didSwap)
            {
                Dispatcher.Dispatch(() =>
                {
                }, System.Windows.Threading.DispatcherPriority.Background);
            }
            // Loading happens only after all targets are chosen, so each load sees the final
            // assignment rather than a half-built one.
            if (duplicateIndexInfoDictionary.Count > 0)
            {
                HandleSourceListDrop(duplicateIndexInfoDictionary, cellDroppedOnIndex);
            }
        }

        private bool IsDuplicateDataSource(string dsId1, ISerDataSource ds2)
        {
            return false;
        }

        /// <summary>
        /// Handles the source list drop.
        /// </summary>
        /// <param name="droppedDataSources">The dropped data sources.</param>
        /// <param name="cellDroppedOnIndex">The cell dropped on index. Can be snap by calling CellViewModels.IndexOf(cellDroppedOn) or TabDefinition.Tab.Cells.IndexOf(cellDroppedOn)</param>
        private void HandleSourceListDrop(Dictionary<int, IDataSourceStartInfo> droppedDataSources, int cellDroppedOnIndex)
        {
            // IgnoreCellSelectedMessages stays true for the whole load and is reset in finally, so
            // it is cleared even if a load throws; the drop cell is then selected through the
            // navigation manager.
            try
            {
                IgnoreCellSelectedMessages = true;
                PopAndLoadDataSources(droppedDataSources);
            }
            finally
            {
                IgnoreCellSelectedMessages = false;
                // An index of -1, from a drop cell not found in the list, skips the selection.
                if (cellDroppedOnIndex >= 0)
                {
                    _navigationManager.SelectCell((uint)cellDroppedOnIndex, this, false);
                }
            }
        }

        /// <summary>
        /// Works through the dictionary in ascending cell index: visible cells load their source,
        /// overflow cells only get their definition set to that source.
        /// </summary>
        private Dictionary<int, IDataSourceStartInfo> PopAndLoadDataSources(Dictionary<int, IDataSourceStartInfo> droppedDataSources)
        {
            Dictionary<int, IDataSourceStartInfo> overflowDrops = new Dictionary<int, IDataSourceStartInfo>();

            var cellList = GetViewModelsInRowColumnOrder();
            // get dictionary sorted by the key, the CellIndex.
            var sortedKeysQueue = new Queue<int>(droppedDataSources.Keys.OrderBy(key => key));

            // Keys below this count are visible cells in cellList; keys at or above it index
            // TabDefinition.Tab.Cells directly.
            int visibleCellCount = TabDefinition.Layout.Cells.Count;

            // cell drop delay
            int loadCellTimeDelayOffset = 1; // Add 1ms for UI rendering to keep things synced
            while (sortedKeysQueue.Count > 0)
            {
                int localCellIndex = sortedKeysQueue.Dequeue();
                IDataSourceStartInfo dataSourceStartInfo = droppedDataSources[localCellIndex];
                if (localCellIndex < visibleCellCount)
                {
                    var cell = cellList[localCellIndex];
                    if (cell != null)
                    {
                        Log.Debug($"Loading data source {dataSourceStartInfo.ID} in cell index {localCellIndex}.");
                        cell.LoadDataSourceAtTime(dataSourceStartInfo.ID);
                        loadCellTimeDelayOffset++;
                    }
                }
                else
                {
                    var overflow = TabDefinition.Tab.Cells[localCellIndex];
                    if (overflow != null)
                    {
                        Log.Debug($"Loading data source {dataSourceStartInfo.ID} in overflow cell index {localCellIndex}.");
                        // Overflow cells are set to video from live or nearline storage so the
                        // sync playback manager can account for them without a view being loaded.
                        overflow.ContentType = CellContentType.Video;
                        overflow.DataSourceID = dataSourceStartInfo.ID;
                        overflow.DataStorageSource = StorageSource.LiveOrNearline;
                        // do not load overflow cells, these are only added so that sync can track their states.
                    }
                }
            }
            return overflowDrops;
        }

        /// <summary>
        /// Searches in two rings: visible cells from startIndex wrapping within the layout, then
        /// overflow cells wrapping within the range from the visible count up to eight; returns the
        /// first suitable index or -1.
        /// </summary>
        protected override int GetNextDropCellIndex(int startIndex = 0, bool emptyOnly = true, IList<CellDropStatus> cellDropStatusList = null)
        {
            // A start past the last cell restarts the search at cell 0.
            if (startIndex >= MAX_INVESTIGATION_CELL_COUNT) startIndex = 0;

            int visibleCellCount = TabDefinition.Layout.Cells.Count;
            // With all nine cells visible this is zero, but the overflow ring is then skipped
            // because its start index equals the maximum, so the modulo by zero is never reached.
            int overflowCellCount = MAX_INVESTIGATION_CELL_COUNT - visibleCellCount;

            int visibleFirstPassIndex = startIndex;

            // iterate the number of visible cells
            if (visibleFirstPassIndex < visibleCellCount)
            {
                do
                {
                    // if a "dropped" enum was passed in, and it's "dropped", use it!
                    // OK for cellDropStatusList to be null
                    if (cellDropStatusList != null)
                    {
                        // With a status list, a cell qualifies when it is Empty, or when emptyOnly
                        // is false and it is not yet Dropped, that is, occupied cells may be
                        // overwritten.
                        if (cellDropStatusList[visibleFirstPassIndex] == CellDropStatus.Empty ||
                            (!emptyOnly && cellDropStatusList[visibleFirstPassIndex] != CellDropStatus.Dropped))
                        {
                            return visibleFirstPassIndex;
                        }
                    }
                    // if no "dropped" enumset present, settle for Empty-ness once only
                    else if (!emptyOnly || CellViewModels[visibleFirstPassIndex] is EmptyCellViewModel)
                    {
                        return visibleFirstPassIndex;
                    }

                    // move to next cell
                    visibleFirstPassIndex = (visibleFirstPassIndex + 1) % visibleCellCount;
                } while (visibleFirstPassIndex != startIndex);

                // its the same or we just ended here, wrap to beginning
                startIndex = visibleCellCount;
                // After a full visible lap the overflow search starts at the first overflow cell,
                // and startIndex becomes its stop point.
                visibleFirstPassIndex = startIndex;
            }


            // maybe in overflow cells
            if (visibleFirstPassIndex < MAX_INVESTIGATION_CELL_COUNT)
            {
                // A start index that is already in the overflow range skips the visible ring
                // entirely and laps the overflow cells from there.
                do
                {
                    // if a drop even TYPE was markes as dropped, return it!
                    if (cellDropStatusList != null)
                    {
                        if (cellDropStatusList[visibleFirstPassIndex] == CellDropStatus.Empty ||
                            (!emptyOnly && cellDropStatusList[visibleFirstPassIndex] != CellDropStatus.Dropped))
                        {
                            return visibleFirstPassIndex;
                        }
                    }
                    // no enum, report if Empty
                    else if (!emptyOnly || TabDefinition.Tab.Cells[visibleFirstPassIndex].ContentType == CellContentType.Empty)
                    {
                        return visibleFirstPassIndex;
                    }

                    // move to next cell
                    visibleFirstPassIndex = ((visibleFirstPassIndex - visibleCellCount + 1) % overflowCellCount) + visibleCellCount;
                } while (visibleFirstPassIndex != startIndex);
            }

            // did not find it
            return -1;
        }

        /// <summary>
        /// Writes extra sources into overflow cell definitions in order, starting at the first
        /// overflow index and overwriting whatever is there; with four visible cells and seven
        /// extras, cells 4 to 8 take the first five and the last two are dropped.
        /// </summary>
        internal protected override void ExtraDataSourcesDropped(List<IDataSourceStartInfo> extraDataSources)
        {
            int visibleCellCount = TabDefinition.Layout.Cells.Count;
            int overflowCellCount = MAX_INVESTIGATION_CELL_COUNT - visibleCellCount;
            Log.Debug($"Dropping {extraDataSources.Count} extra data sources in {overflowCellCount} overflow cells");

            foreach (var ds in extraDataSources)
            {
                // Stops once all nine cells are used, which is at once when the layout shows all
                // nine.
                if (visibleCellCount >= MAX_INVESTIGATION_CELL_COUNT)
                {
                    break;
                }

                var overflow = TabDefinition.Tab.Cells[visibleCellCount];
                if (overflow != null)
                {
                    overflow.ContentType = CellContentType.Video;
                    overflow.DataSourceID = ds.ID;
                }
                visibleCellCount++;
            }
        }

        #region Timeline Drop Handlers
        /// <summary>
        /// Accepts either launch content that carries no plugins, as a copy, or a dragged cell view
        /// model, as a move; anything else clears the drop target state.
        /// </summary>
        private void ExecuteTimelineDragEnterCommand(DragEventArgs e)
        {
            if (e.IsValidLaunchContent())
            {
                if (e.Data.GetDropPayload().Plugins.Any() == false)
                {
                    IsTimelineDropTarget = true;
                    TimelineDropIndex = CalculateDropIndex(e);
                    e.Effects = DragDropEffects.Copy;
                    e.Handled = true;
                }
            }
            else if (e.Data.GetDataPresent(typeof(CellViewModelBase)))
            {
                IsTimelineDropTarget = true;
                TimelineDropIndex = CalculateDropIndex(e);
                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }

            // Valid launch content that carries plugins leaves e.Handled false, so it also ends up
            // here and resets the state.
            if (!e.Handled)
            {
                IsTimelineDropTarget = false;
                TimelineDropIndex = -1;
            }
        }
        
        /// <summary>
        /// Only drags accepted on enter are tracked, recalculating the index as the mouse moves.
        /// </summary>
        private void ExecuteTimelineDragOverCommand(DragEventArgs e)
        {
            if (IsTimelineDropTarget)
            {
                TimelineDropIndex = CalculateDropIndex(e);
            }
        }

        /// <summary>
        /// Calculates index where drop would occurr.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private int CalculateDropIndex(DragEventArgs e)
        {
            // if no rows exist, no drop index exists
            var returnIndex = TimelineDropIndex;

            // Rows have a band of ten pixels above and below their middle where the current index
            // is kept, so the indicator does not flicker when the cursor sits near the border
            // between two cells.
            var deadMargin = 10;
            var timelineControl = e.Source as TimelineControl;

            if (timelineControl != null)
            {
                var mousePosition = e.GetPosition(timelineControl);

                // these conditionals protect against the reality that the drop event
                // can occur outside of the row-clickables, and will always return some row index,
                // not defaulting to 0 or non-zero
                if (mousePosition.X >= 0
                    && mousePosition.X <= timelineControl.ActualWidth
                    && mousePosition.Y >= 0
                    && mousePosition.Y <= timelineControl.ActualHeight)
                {
                    // Rows are tested in grid index order; a row further up has a translated Y
                    // larger than its height and is passed over.
                    var cellList = CellViewModels.ToList();
                    cellList.Sort(_cellIndexComparer);
                    foreach (var cell in cellList)
                    {
                        var row = timelineControl.ItemContainerGenerator.ContainerFromItem(cell) as DataGridRow;
                        if (row != null)
                        {
                            var translatedPoint = timelineControl.TranslatePoint(mousePosition, row);
                            var gridIndex = (int)cell.CellDefinition.Index;
                            var rowHalf = row.ActualHeight / 2;

                            // Example with a 40 pixel row: Y below 10 selects this row, Y from 10
                            // to under 30 is the dead band, and Y of 30 or more moves on to the
                            // next row.
                            if (translatedPoint.Y < rowHalf - deadMargin)
                            {
                                // mouse cursor is in upper row with some deadspace
                                // this means we dropped on this cell
                                return gridIndex;
                            }
                            if (translatedPoint.Y < rowHalf + deadMargin)
                            {
                                // mouse cursor is in deadarea, continue evaluating
                                // this means the drop indicator stays in place!
                                if (TimelineDropIndex == gridIndex ||
                                    TimelineDropIndex == gridIndex + 1)
                                {
                                    // drop switch state is at this index
                                    return TimelineDropIndex;
                                }
                            }
                        }
                    }
                    // will be last person where we drop
                    return CellViewModels.Count - 1;
                }
            }


            // return the original
            return returnIndex;
        }

        /// <summary>
        /// Drag leave also fires when moving onto a child element, so the state is cleared only
        /// when the mouse is really outside the source element's bounds.
        /// </summary>
        private void ExecuteTimelineDragLeaveCommand(DragEventArgs e)
        {
            if (IsTimelineDropTarget)
            {
                if (!DragHelper.IsMouseInBounds(e.Source as FrameworkElement))
                {
                    IsTimelineDropTarget = false;
                    TimelineDropIndex = -1;
                }

                e.Handled = true;
            }
        }

        private void ExecuteTimelineDropCommand(DragEventArgs e)
        {
            if (IsTimelineDropTarget)
            {
                // Source drops go to the cell at TimelineDropIndex, with the cell list in
                // row-column order and the drop index treated as a position in it.
                DropPayload payload = e.Data.GetDropPayload();
                if (e.IsValidLaunchContent() && !payload.Plugins.Any())
                {
                    var sources = payload.DataSources;
                    if (sources != null && sources.Count > 0)
                    {
                        // Copy only to the first cell, clear any cell in Maximized mode.
                        
                        var cellList = GetViewModelsInRowColumnOrder();
                        // Any maximized cell leaves maximized mode first so the drop target is
                        // visible in the grid.
                        var maximizedCell = cellList.FirstOrDefault(c => c.IsMaximizedCellActivated);
                        if (maximizedCell != null)
                        {
                            maximizedCell.MaximizeCellCommand.Execute(null);
                        }

                        var targetCell = cellList[TimelineDropIndex];
                        if (targetCell != null)
                        {
                            targetCell.IsDropTarget = false;
                        }

                        // The shared source-drop logic then places the first source on the target
                        // cell and the rest on following cells.
                        HandleSourceListDrop(sources, targetCell);

                        IsTimelineDropTarget = false;
                        TimelineDropIndex = -1;
                        e.Handled = true;

                        CursorHelper.OverrideCursor(null);
                    }
                    else
                    {
                        Log.Debug("empty LaunchContent list");
                    }
                }
                else if (e.Data.GetDataPresent(typeof(CellViewModelBase)))
                {
                    // A cell dragged within the timeline is swapped with the cell whose grid index
                    // equals the drop index; dropping it back on its own index does nothing but
                    // reset the state.
                    var dragObject = (CellViewModelBase)e.Data.GetData(typeof(CellViewModelBase));
                    if (dragObject != null && dragObject.CellInfo != null)
                    {
                        if (dragObject.IsMaximizedCellActivated)
                        {
                            dragObject.MaximizeCellCommand.Execute(null);
                        }

                        var currentIndex = (int)dragObject.CellDefinition.Index;
                        if (TimelineDropIndex != -1 &&
                            TimelineDropIndex != currentIndex)
                        {
                            var cellToSwapWith =
                                CellViewModels.FirstOrDefault(c => c.CellDefinition.Index == TimelineDropIndex);
                            if (cellToSwapWith != null)
                            {
                                CellSwap cellSwap;

                                // A cell dragged in from another tab needs the inter-tab swap; a
                                // cell from this tab uses the intra-tab swap.
                                if (dragObject.ParentTabViewModel != cellToSwapWith.ParentTabViewModel)
                                {
                                    cellSwap = new InterTabCellSwap(dragObject, cellToSwapWith);
                                }
                                else
                                {
                                    cellSwap = new IntraTabCellSwap(dragObject, cellToSwapWith);
                                }

                                cellSwap.Execute();

                                cellToSwapWith.IsDropTarget = false;
                            }
                            else
                            {
                                Log.Warn($"Could not find cell to swap at index {TimelineDropIndex}");
                            }
                        }

                        dragObject.IsDropTarget = false;
                        IsTimelineDropTarget = false;
                        TimelineDropIndex = -1;
                        e.Handled = true;

                        CursorHelper.OverrideCursor(null);
                    }
                    return;
                }
                else
                {
                    Log.Debug("Unsupported drop object");
                }
            }
        }
        #endregion Timeline Drop Handlers

        /**
         * IDragSource implementation
         */
        public bool CanStartDrag(FrameworkElement source)
        {
            // Row dragging is allowed only from the timeline with a row selected, while no
            // scrubbing, clip adding or clip modifying is in progress and the trim mode is Normal.
            var timelineControl = source as TimelineControl;
            var canDrag = timelineControl != null
                          && timelineControl.SelectedItem != null
                          && !IsTimelineScrubbing
                          && !UserIsAddingExportClip
                          && !UserIsModifyingExportClip
                          && CurrentClipTrimMode == ClipTrimMode.Normal;

            if (canDrag)
            {
                var mousePosition = Mouse.GetPosition(timelineControl);
                var firstColumnWidth = 16d;
                // The press must also be in the frozen columns past the first 16 pixel column:
                // with an offset of 200, X from 16 up to 216 may start a drag.
                if (mousePosition.X < firstColumnWidth || mousePosition.X > timelineControl.NonFrozenColumnsViewportHorizontalOffset + firstColumnWidth)
                {
                    canDrag = false;
                }

                Log.Debug($"mousePosition={mousePosition}, first col offset={firstColumnWidth}, second col width={timelineControl.NonFrozenColumnsViewportHorizontalOffset}");
            }
            return canDrag;
        }

        public object GetDragObject(FrameworkElement source)
        {
            // The dragged object is the selected timeline row's cell view model, or null when the
            // source is not a DataGrid.
            var sourceTimeline = source as DataGrid;
            if (sourceTimeline == null)
            {
                return null;
            }
            return sourceTimeline.SelectedItem as CellViewModelBase;
        }

        public Type GetDragObjectType()
        {
            return typeof(CellViewModelBase);
        }

        /// <summary>
        /// Any completed drag, whatever its result, clears the timeline drop state.
        /// </summary>
        public void DragCompleted(DragDropEffects result, IDataObject dragObject, Rect newDropWindowCoords)
        {
            IsTimelineDropTarget = false;
            TimelineDropIndex = -1;
        }

        public override bool CanDrop(IDataObject dragObject)
        {
            // Payloads with any plugin other than a shared live one are refused, as are dragged
            // plugin cells; everything else is accepted.
            if (dragObject.GetDropPayload().Plugins.Any(p => p.Type != PluginType.LiveShared))
            {
                return false;
            }
            if (dragObject.GetDataPresent(typeof(CellViewModelBase)))
            {
                var cellViewModel = (CellViewModelBase)dragObject.GetData(typeof(CellViewModelBase));
                if (cellViewModel != null)
                {
                    if (cellViewModel is PluginCellViewModel)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When a video cell from outside this tab is dropped on it, any cell here showing the same
        /// source is disconnected, or an overflow cell holding it is cleared, so the incoming
        /// source is not kept twice; it returns false in every case.
        /// </summary>
        public override bool Drop(IDataObject dragObject)
        {
            // handle drop event from timeline
            if (dragObject.GetDataPresent(typeof(CellViewModelBase)))
            {
                var cellViewModel = dragObject.GetData(typeof(CellViewModelBase)) as VideoCellViewModelBase;
                if (cellViewModel != null && !CellViewModels.Contains(cellViewModel) && cellViewModel.DataSource != null)
                {
                    var id = cellViewModel.DataSource.ID;
                    var existing = CellViewModels.OfType<VideoCellViewModelBase>().Where(vcvm => vcvm.DataSource != null)
                        .FirstOrDefault(vcvm => string.Equals(id, vcvm.DataSource.ID));

                    if (existing != null)
                    {
                        existing.ExecuteDisconnectCommand().RunAsync();
                    }
                    else
                    {
                        var overflow = TabDefinition.Tab.Cells.FirstOrDefault(sc => string.Equals(sc.DataSourceID, id));
                        if (overflow != null)
                        {
                            overflow.DataSourceID = null;
                            overflow.ContentType = CellContentType.Empty;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts empty cells across all nine definitions, overflow included, not only the visible
        /// ones.
        /// </summary>
        protected int GetEmptyCellCount()
        {
            var visibleCellCount = TabDefinition.Layout.Cells.Count;
            var emptyCount = TabDefinition.Tab.Cells.Where(cell => cell.ContentType == CellContentType.Empty).Count();
            Log.Debug($"{emptyCount} of {TabDefinition.Tab.Cells.Count()} are empty ({visibleCellCount} cells visible)");
            return emptyCount;
        }

        protected override void AddCellViewModel(CellViewModelBase cellViewModel, int index = -1)
        {
            // The base adds the cell; the summary is raised afterwards so the new count includes
            // it.
            base.AddCellViewModel(cellViewModel, index);
            NotifyPropertyChanged("TimelineSourceSummary");
        }

        protected override void RemoveCellViewModelAt(int index, bool backupSyncPlaybackState = true)
        {
            // The cell is read before removal because the index no longer refers to it afterwards;
            // a maximized cell stays in the sync group.
            var playbackControlled = CellViewModels[index] as ICanDoPlayback;
            CellViewModelsInternal.RemoveAt(index);

            if (playbackControlled != null && !((CellViewModelBase)playbackControlled).IsMaximizedCellActivated)
            {
                CurrentSyncPlaybackManager.LeaveSyncPlaybackGroup(playbackControlled, true, backupSyncPlaybackState);
            }

            NotifyPropertyChanged("TimelineSourceSummary");
        }

        /// <summary>
        /// Every playback cell leaves the sync group before the base clears them; a failure for one
        /// cell is logged and the loop goes on with the rest.
        /// </summary>
        protected override void ClearCellViewModels()
        {
            foreach (var cell in CellViewModels)
            {
                var playbackControlled = cell as ICanDoPlayback;
                if (playbackControlled != null)
                {
                    try
                    {
                        CurrentSyncPlaybackManager.LeaveSyncPlaybackGroup(playbackControlled, false, false);
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                        continue;
                    }
                }
            }

            base.ClearCellViewModels();
        }

        private void InvestigationTabViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The drop index change marks exactly the cell with that grid index as drop target and
            // clears the others; -1 clears them all.
            if (string.Equals("TimelineDropIndex", e.PropertyName))
            {
                for (int idx = 0; idx < CellViewModels.Count; idx++)
                {
                    var cell = CellViewModels[idx];
                    if (cell != null)
                    {
                        cell.IsDropTarget = TimelineDropIndex == (long)cell.CellDefinition.Index;
                    }
                }
            }
            else if (string.Equals("DisplayName", e.PropertyName))
            {
                // A tab with no saved name has no save status; a named tab shows dirty, or takes
                // DisplayName as its investigation name when clean.
                if (TabDefinition == null || string.IsNullOrEmpty(TabDefinition.Name))
                {
                    SaveStatus = InvestigationSaveStatus.None;
                    return;
                }
                if (IsDirty)
                {
                    SaveStatus = InvestigationSaveStatus.IsDirty;
                }
                else
                    InvestigationName = DisplayName;
            }
        }

        /// <summary>
        /// Only cells of this tab are loaded; a timestamp first moves playback to a one-hour window
        /// around it before the base load runs.
        /// </summary>
        public override async Task LoadVideo(LoadVideoParameter parameter)
        {
            var sourceCell = parameter.Cell;
            if (sourceCell == null)
            {
                return;
            }

            if (CellViewModels.IndexOf(sourceCell) == -1)
            {
                return;
            }

            if (parameter.Timestamp != null)
            {
                ReallyJumpToTime(parameter.Timestamp.Value);
            }

            // A request for live or nearline storage is switched to edge storage when the data
            // source supports it; other requests pass through unchanged.
            if (parameter.DataStorageSource == StorageSource.LiveOrNearline &&
                parameter.DataSource != null && parameter.DataSource.SupportsEdgeStorage)
            {
                parameter.DataStorageSource = StorageSource.Edge;
            }

            await base.LoadVideo(parameter);
        }

        /// <summary>
        /// Backs up the current state, then sets a one-hour window centred on the timestamp, for
        /// example 09:15 gives 08:45 to 09:45 with a scope of 60 minutes, and starts restoring that
        /// state without waiting.
        /// </summary>
        private void ReallyJumpToTime(DateTime timestamp)
        {
            if (CurrentSyncPlaybackManager != null)
            {
                CurrentSyncPlaybackManager.BackupSyncPlaybackState(false);
                CurrentSyncPlaybackManager.SyncPlaybackState.Timestamp = timestamp;
                CurrentSyncPlaybackManager.SyncPlaybackState.PlaybackScopeInMinutes = DEFAULT_TIMELINE_DURATION.TotalMinutes;
                CurrentSyncPlaybackManager.SyncPlaybackState.StartRange = timestamp.Add(-DEFAULT_TIMELINE_DURATION_HALF);
                CurrentSyncPlaybackManager.SyncPlaybackState.EndRange = timestamp.Add(DEFAULT_TIMELINE_DURATION_HALF);
                CurrentSyncPlaybackManager.RestoreSyncPlaybackStateAsync().RunAsync();
            }
        }

        /// <summary>
        /// Overridden with an empty body, so the toggle-all-sync command has no effect in this tab.
        /// </summary>
        public override void ExecuteToggleSyncAllPlaybackGroupCommand() { }

        /// <summary>
        /// Each tab gets its own investigation playback manager keyed by this tab's ID.
        /// </summary>
        protected override ISyncPlaybackManager CreateSyncPlaybackManagerInstance()
        {
            string viewModelId = TabViewModelId.ToString();
            return PlaybackManagerFactory.Get(viewModelId, PlaybackManagerType.INVESTIGATION);
        }

        /// <summary>
        /// A passed state is used as is; otherwise one is built paused at speed zero over the last
        /// hour ending ten seconds before now, and then overridden by what the tab definition
        /// saved.
        /// </summary>
        protected override void InitSyncPlaybackState(ISerPlaybackState playbackState = null)
        {
            base.InitSyncPlaybackState(playbackState);

            ISerPlaybackState initialPlaybackState = playbackState;

            if (initialPlaybackState == null)
            {
                initialPlaybackState = CurrentSyncPlaybackManager.GetPlaybackState();

                initialPlaybackState.VcrMode = VcrMode.Pause;
                initialPlaybackState.Speed = 0;

                initialPlaybackState.StartRange = DateTime.UtcNow - DEFAULT_TIMELINE_DURATION;
                initialPlaybackState.EndRange = DateTime.UtcNow - new TimeSpan(0, 0, 10);
                // Start plus half an hour is the default position, kept when there is no tab
                // definition.
                initialPlaybackState.Timestamp = initialPlaybackState.StartRange + DEFAULT_TIMELINE_DURATION_HALF;

                if (TabDefinition != null)
                {
                    if (TabDefinition.InvestigationStartTime != null)
                        initialPlaybackState.StartRange = TabDefinition.InvestigationStartTime.Value;

                    if (TabDefinition.InvestigationEndTime != null)
                        initialPlaybackState.EndRange = TabDefinition.InvestigationEndTime.Value;

                    if (TabDefinition.InvestigationCurrentTime != null)
                    {
                        initialPlaybackState.Timestamp = TabDefinition.InvestigationCurrentTime.Value;
                    }
                    else
                    {
                        // With no saved current time and no clips, playback sits mid-range: a
                        // saved range of 10:00 to 12:00 gives 11:00.
                        if (AllTimelineClips.Count == 0)
                        {
                            var diff = initialPlaybackState.EndRange - initialPlaybackState.StartRange;
                            initialPlaybackState.Timestamp = initialPlaybackState.StartRange.AddTicks(diff.Ticks / 2);
                        }
                        else
                        {
                            // With clips, the first one's start replaces any saved range with a
                            // one-hour window around it, so this uses whatever AllTimelineClips
                            // holds when this method runs.
                            initialPlaybackState.Timestamp = AllTimelineClips.First().Start;
                            initialPlaybackState.StartRange = initialPlaybackState.Timestamp - DEFAULT_TIMELINE_DURATION_HALF;
                            initialPlaybackState.EndRange = initialPlaybackState.Timestamp + DEFAULT_TIMELINE_DURATION_HALF;
                        }
                    }
                }

                // The scope follows the final range; the default window is one hour less ten
                // seconds, about 59.83 minutes.
                initialPlaybackState.PlaybackScopeInMinutes =
                    (initialPlaybackState.EndRange - initialPlaybackState.StartRange).TotalMinutes;
            }

            // The chosen state is applied, restored without waiting, and auto sync is switched on
            // after it.
            CurrentSyncPlaybackManager.SyncPlaybackState = initialPlaybackState;
            CurrentSyncPlaybackManager.RestoreSyncPlaybackStateAsync().RunAsync();
            CurrentSyncPlaybackManager.IsAutoSyncModeEnabled = true;
        }

        /// <summary>
        /// Pushes the manager's new range to each video cell's data source view model, but only
        /// where it is a DataSourceViewModel.
        /// </summary>
        private void CurrentSyncPlaybackManager_DateTimeRangeChangedEvent(DateTimeRange range)
        {
            foreach (var cell in CellViewModels)
            {
                if (cell is VideoCellViewModelBase)
                {
                    var vcvm = (VideoCellViewModelBase)cell;
                    if (vcvm.DataSourceViewModel is DataSourceViewModel)
                    {
                        ((DataSourceViewModel)vcvm.DataSourceViewModel).SetClipRange(range, true);
                    }
                }
            }
        }

        protected override void CurrentSyncPlaybackManager_SyncPlaybackGroupChanged(IReadOnlyList<ICanDoPlayback> syncPlaybackGroup)
        {
            base.CurrentSyncPlaybackManager_SyncPlaybackGroupChanged(syncPlaybackGroup);
            CheckInvestigationNotificationsInSyncGroup();
        }

        /// <summary>
        /// Shows the same cross-site notification for two cases: cells from more than one system,
        /// or, when aggregated exports are not allowed and sync mode is on, mixed aggregated sites;
        /// otherwise the notification is hidden.
        /// </summary>
        private void CheckInvestigationNotificationsInSyncGroup()
        {
            var videoCells = CurrentSyncPlaybackManager.SyncPlaybackGroup.OfType<VideoCellViewModelBase>().ToList();
            bool hasMixedMsaSystems = HasMixedMsaSystems(videoCells);
            bool hasMixedAggregatedSites = HasMixedAggregatedSites(videoCells);

            if (hasMixedMsaSystems)
            {
                DisplayNotification(PhoenixStrings.NoExportAllowedFromMultipleSitesNotificationMessage);
            }
            else if (!Settings.Default.CanCreateAggregatedExports &&
                CurrentSyncPlaybackManager?.IsSyncModeEnabled == true && hasMixedAggregatedSites)
            {
                DisplayNotification(PhoenixStrings.NoExportAllowedFromMultipleSitesNotificationMessage);
            }
            else
            {
                HideNotification();
            }
        }

        /// <summary>
        /// With &amp;&amp; binding before ||: one unaggregated source plus one from site X gives
        /// true, sources from sites X and Y give true, two from site X give false, and only
        /// unaggregated sources give false.
        /// </summary>
        private bool HasMixedAggregatedSites(List<VideoCellViewModelBase> videoCells)
        {
            var unaggregatedDataSourcesCount = videoCells.Select(v => v.DataSource).WhereNotNull()
                .Count(ds => ds.IsAggregated == false && ds.Member == null);
            var aggregatedSiteCount = videoCells.Select(v => v.DataSource)
                .Where(ds => ds?.Member != null)
                .Select(ds => ds.Member.ID)
                .Distinct()
                .Count();

            return unaggregatedDataSourcesCount > 0 && aggregatedSiteCount > 0 || aggregatedSiteCount > 1;
        }

        private bool HasMixedMsaSystems(List<VideoCellViewModelBase> videoCells)
        {
            // Counts distinct non-blank system IDs; cells without a data source or ID are ignored,
            // so two IDs are needed for true.
            return videoCells.Select(v => v.DataSource?.SystemId)
                .Where(id => !string.IsNullOrWhiteSpace(id))
                .Distinct()
                .Count() > 1;
        }

        protected override async Task ReloadTabAsyncInternal()
        {
            await base.ReloadTabAsyncInternal();

            CheckInvestigationNotificationsInSyncGroup();
        }

        /// <summary>
        /// The sync state is backed up before the base reacts to the quality change.
        /// </summary>
        protected override void OnVideoQualityChanged()
        {
            CurrentSyncPlaybackManager.BackupSyncPlaybackState(true);
            base.OnVideoQualityChanged();
        }

        public SyncPlaybackNotificationModel ExportPlaylistNotification
        {
            get { return _exportPlaylistNotification; }
            set
            {
                Set(ref _exportPlaylistNotification, value);
            }
        }

        /// <summary>
        /// Setting the model shows the notification; HideNotification clears it with null.
        /// </summary>
        public void DisplayNotification(string notificationMessage)
        {
            ExportPlaylistNotification = new SyncPlaybackNotificationModel(notificationMessage);
        }

        public void HideNotification()
        {
            ExportPlaylistNotification = null;
        }

        /// <summary>
        /// Rebuilds the whole saved clip list on every change and keeps per-clip handlers so moving
        /// an edge also marks the tab dirty.
        /// </summary>
        private void TrimmedClips_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Update the TabDefinition to save the trimmed clips when the tab is saved.
            TabDefinition.TrimmedClips = TrimmedClips.Select(c => TabDefinition.ToSerExportClip(c)).ToList();

            // constantly subscribe to changes on ranges!
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (TrimmedClipModel item in e.NewItems)
                {
                    item.PropertyChanged += trimmedClipModel_PropertyChanged;
                }
            }
            // or unsubscribe as we remove them
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                foreach (TrimmedClipModel item in e.OldItems)
                {
                    item.PropertyChanged -= trimmedClipModel_PropertyChanged;
                }
            }

            CheckIsDirty();
        }

        /// <summary>
        /// Only edge changes count as edits; other clip property changes do not touch the dirty
        /// state.
        /// </summary>
        private void trimmedClipModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("End") || e.PropertyName.Equals("Start"))
            {
                CheckIsDirty();
            }
        }

        /// <summary>
        /// Gets the data source associated with an export clip.
        /// </summary>
        /// <param name="exportClip"></param>
        /// <returns></returns>
        private IDataSourceViewModel GetClipDataSource(ExportClipModel exportClip)
        {
            // Finds the first video cell whose data source view model has the clip's source ID;
            // null when the clip or its ID is missing or no cell matches.
            if (exportClip == null || string.IsNullOrEmpty(exportClip.DataSourceID))
            {
                return null;
            }

            return CellViewModels.OfType<VideoCellViewModelBase>().Select(vcvm => vcvm.DataSourceViewModel).FirstOrDefault(dsvm => exportClip.DataSourceID.Equals(dsvm?.SerDataSource?.ID));
        }

        /// <summary>
        /// Updates the clip trim cursor.
        /// </summary>
        /// <param name="args">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        internal void UpdateClipTrimCursor(MouseEventArgs args)
        {
            // The first matching case wins: dropdown or timeline control gives the arrow, a
            // selected clip's thumb gives the scale cursor, a selected clip's body gives the
            // grabber, and only then the trim mode decides; when no case applies the cursor is
            // left as it is.
            if (_isMouseOverClipDropdown)
            {
                CursorHelper.OverrideCursor(Cursors.Arrow);
            }
            else if (_isMouseOverTimelineControl)
            {
                CursorHelper.OverrideCursor(Cursors.Arrow);
            }
            else if (_isMouseOverASelectedClip && _isMouseOverTimelineThumb)
            {
                CursorHelper.OverrideCursor(CursorHelper.HorizontalScaleCursor);
            }
            else if (_isMouseOverASelectedClip && (_isMouseOverClipRightThumb || _isMouseOverClipLeftThumb))
            {
                CursorHelper.OverrideCursor(CursorHelper.HorizontalScaleCursor);
            }
            else if (_isMouseOverASelectedClip)
            {
                // Null arguments, as passed from the trim mode setters, always give the open
                // grabber.
                if (args != null && args.LeftButton == MouseButtonState.Pressed)
                {
                    CursorHelper.OverrideCursor(CursorHelper.GrabberClickCursor);
                }
                else
                {
                    CursorHelper.OverrideCursor(CursorHelper.GrabberCursor);
                }
            }
            else if (UserCanExport && !UserIsAddingExportClip && !IsTimelineDropTarget)
            {
                switch (CurrentClipTrimMode)
                {
                    case ClipTrimMode.Toggled:
                    case ClipTrimMode.Mouseover:
                        CursorHelper.OverrideCursor(CursorHelper.TimelineBracketsCursor);
                        break;

                    case ClipTrimMode.Move:
                        if (args != null && args.LeftButton == MouseButtonState.Pressed)
                        {
                            CursorHelper.OverrideCursor(CursorHelper.GrabberClickCursor);
                        }
                        else
                        {
                            CursorHelper.OverrideCursor(CursorHelper.GrabberCursor);
                        }
                        break;

                    case ClipTrimMode.Resize:
                        CursorHelper.OverrideCursor(CursorHelper.HorizontalScaleCursor);
                        break;
                    case ClipTrimMode.Normal:
                        CursorHelper.OverrideCursor(null);
                        break;
                    default:
                        CursorHelper.OverrideCursor(null);
                        break;
                }
            }
        }

        /// <summary>
        /// Determines whether the user has export permission and updates UserCanExport.
        /// </summary>
        private async Task SetExportPermissionAsync()
        {
            // Any failure to read the permission is logged and treated as no permission.
            var exportPermission = false;

            try
            {
                exportPermission = await _securityManager.Repository.HasAddExportPermission();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            UserCanExport = exportPermission;

            Log.DebugFormat1("User does{0}have export permission.", exportPermission ? " " : " not ");
        }

        /// <summary>
        /// A name that is null, empty or only white space fails; any other name passes.
        /// </summary>
        private bool ValidateOnSave()
        {
            bool isValid = true;
            var pageName = string.Empty;
            if (!string.IsNullOrEmpty(InvestigationName))
            {
                pageName = InvestigationName.Trim();
            }

            if (string.IsNullOrEmpty(pageName))
            {
                isValid = false;
                return isValid;
            }
            
            return isValid;
        }

        /// <summary>
        /// The status becomes Saving before anything else; a tab never saved, or whose definition
        /// is no longer in the workspace list, goes through save-as instead.
        /// </summary>
        private void ExecuteSaveInvestigationCommand()
        {
            SaveStatus = InvestigationSaveStatus.Saving;
            Log.Debug(DisplayName);

            if (SavedDefinition == null ||
                (TabDefinition != null && WorkspaceManager.TabDefinitions.FirstOrDefault(def => def.TabID == TabDefinition.TabID) == null))
            {
                InvestigationNameIsInEditMode = false;
                ExecuteTabSaveAsCommand().RunAsync();
            }
            else
            {
                if (ValidateOnSave())
                {
                    Log.DebugFormat1("InvestigationSaveCommand({0})", InvestigationName);
                    // The validated name is copied into the definition before the saving message
                    // is sent, so the save writes the current name.
                    TabDefinition.Name = InvestigationName;
                    Messenger.Send(new TabSavingMessage(this, null, null));
                }
            }

        }

        /// <summary>
        /// Any change to export clip data only re-checks the dirty state.
        /// </summary>
        private void UpdateExportClipSerDataMessageReceived(UpdateExportClipSerDataMessage obj)
        {
            CheckIsDirty();
        }

        public bool HasAddBookmarkPermission
        {
            get { return _hasAddBookmarkPermission; }
            set
            {
                Set(ref _hasAddBookmarkPermission, value);
            }
        }

        public bool HasDeleteBookmarkPermission
        {
            get { return _hasDeleteBookmarkPermission; }
            set
            {
                Set(ref _hasDeleteBookmarkPermission, value);
            }
        }

        public bool HasLockBookmarkPermission
        {
            get { return _hasLockBookmarkPermission; }
            set
            {
                Set(ref _hasLockBookmarkPermission, value);
            }
        }

        public BookmarkModel EditBookmark
        {
            get { return _editBookmark; }
            set
            {
                if (_editBookmark != value)
                {
                    _editBookmark = value;
                    NotifyPropertyChanged("EditBookmark");
                }
            }
        }

        public bool EditBookmarkStaysOpen
        {
            get { return _editBookmarkStaysOpen; }
            set
            {
                Set(ref _editBookmarkStaysOpen, value);
            }
        }

        internal DateTime GetLatestMouseTime()
        {
            // Returns the last mouse time recorded by the export clip helper, read through Value.
            return _exportClipHelper.MouseTime.Value;
        }

        /// <summary>
        /// Finds the clip under the right-click, its cell's data source and the bookmark icon at
        /// the last mouse time, and passes the click to that icon when one exists.
        /// </summary>
        public void MouseRightButtonUp(MouseButtonEventArgs e)
        {
            var source = e.Source as FrameworkElement;
            var dataSource = GetClipDataSource(source?.DataContext as ExportClipModel);
            if (dataSource != null)
            {
                var bookmarkIcon = _clipBookmarkHelper.GetBookmarkIconAtTime(dataSource, GetLatestMouseTime(), e);
                bookmarkIcon?.BookmarkIcon_MouseRightButtonUp(e.Source, e);
            }
        }

        public override async Task LoadTabDefinitionContentAsync()
        {
            await base.LoadTabDefinitionContentAsync();

            // Runs its body only while the export view model has no playlist, so a repeated load
            // does not add the saved clips again.
            if (TabDefinition != null && ExportViewModel.ExportPlaylist == null)
            {
                if (TabDefinition.Tab != null)
                {
                    ExportViewModel.ExportPlaylist = TabDefinition.ExportPlaylist;
                    // Playlist clips go into AllTimelineClips first; the trimmed clips are
                    // appended after them below.
                    AllTimelineClips.AddRange(ExportViewModel.ExportPlaylist.Clips);
                }
                // Each Add raises TrimmedClips_CollectionChanged, which replaces
                // TabDefinition.TrimmedClips with a new list; the loop keeps enumerating the list
                // it started with.
                foreach (var clip in TabDefinition.TrimmedClips)
                {
                    TrimmedClips.Add(new TrimmedClipModel
                    {
                        DataSourceID = clip.DataSourceId,
                        Start = clip.StartTime,
                        End = clip.EndTime,
                        DataEncodingID = clip.DataEncodingID,
                        DataStorageSource = clip.DataStorageSource ?? StorageSource.LiveOrNearline
                    });
                }

                AllTimelineClips.AddRange(TrimmedClips);

                // The export view model's clip data is refreshed only after both lists are filled.
                ExportViewModel.RefreshExportClipsSerData();

                ClipsLoaded = true;
            }
        }

        /// <summary>
        /// Gets or sets the clip details view model.
        /// </summary>
        /// <value>The clip details view model.</value>
        public ClipDetailsViewModel ClipDetailsViewModel
        {
            get
            {
                // Created on first read with this tab's dispatcher; the constructor's command
                // setup makes that first read.
                if (_clipDetailsViewModel == null)
                {
                    _clipDetailsViewModel = new ClipDetailsViewModel(Dispatcher);
                }

                return _clipDetailsViewModel;
            }
            set
            {
                Set(ref _clipDetailsViewModel, value);
            }
        }

        protected override async Task<TabSaveAsWindowViewModel> GetTabSaveAsWindowViewModel(bool defaultToCollab, Type changingModeTo = null)
        {
            var vm = await base.GetTabSaveAsWindowViewModel(defaultToCollab, changingModeTo);
            // The save-as dialog starts with the current investigation name, trimmed only of
            // leading white space.
            vm.Name = InvestigationName;

            return vm;
        }
    }
}
