using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// The view model of the playback scrubber: the position, the loaded range around it (StartRange..EndRange, in UTC),
    /// the zoom scope, and the clips and bookmarks of the data source in that range (through its two helpers).
    /// </summary>
    public class PlaybackScrubberV2ViewModel : ViewModelBase, IPlaybackScrubberViewModel
    {
        private readonly GetClipsHelper _getClipsHelper;
        private readonly GetBookmarksHelper _getBookmarksHelper;
        private readonly FeedbackHelper _feedbackHelper;
        private DataSourceViewModelBase _dataSourceViewModel;
        private IReadOnlyCollection<IClipModel> _clips;
        private DateTime _position = DateTime.UtcNow;
        private DateTime _seekToPosition;
        private DateTime _startRange;
        private DateTime _endRange;
        private double _scopeInMinutes = 60;
        private bool _isVisible = true;
        private bool _isDragging, _isLive, _stayExpanded, _alwaysShowKnobTooltip, _isThumbnailTooltipEnabled, _ignoreMouse, _isThumbnailToolTipOpen;
        private double _speed = 1;
        private PlaybackCommandFeedback _visibleCommandFeedback;

        public PlaybackScrubberV2ViewModel(IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher,
            IUserPreferencesProvider userPreferencesProvider, bool isThumbnailTooltipEnabled)
        {
            Dispatcher = dispatcher;
            _isThumbnailTooltipEnabled = isThumbnailTooltipEnabled;
            _feedbackHelper = new FeedbackHelper(this, userPreferencesProvider);
            _getClipsHelper = new GetClipsHelper(this, clipManager);
            _getBookmarksHelper = new GetBookmarksHelper(this, bookmarkManager, dispatcher);
            _getBookmarksHelper.Setup();
            UpdateRange(true);
        }

        public IDispatcher Dispatcher { get; }

        /// <summary>The zoom scopes, in ascending order.</summary>
        public IReadOnlyList<ScrubberScopeModel> Scopes { get; } = new[]
        {
            new ScrubberScopeModel(5, 5), new ScrubberScopeModel(15, 10), new ScrubberScopeModel(60, 30),
            new ScrubberScopeModel(240, 60), new ScrubberScopeModel(1440, 300), new ScrubberScopeModel(10080, 900)
        };

        public DataSourceViewModelBase DataSourceViewModel
        {
            get => _dataSourceViewModel;
            set
            {
                if (Set(ref _dataSourceViewModel, value))
                {
                    _getClipsHelper.DataSourceModelChanged();
                    _getBookmarksHelper.DataSourceModelChanged();
                }
            }
        }

        /// <summary>The bookmarks of the data source within the range, by id.</summary>
        public ConcurrentDictionary<string, BookmarkModel> Bookmarks { get; } = new ConcurrentDictionary<string, BookmarkModel>();

        public void BookmarksCollectionChanged() => RaisePropertyChanged(nameof(Bookmarks));

        public IReadOnlyCollection<IClipModel> Clips
        {
            get => _clips;
            set => Set(ref _clips, value);
        }

        public IReadOnlyCollection<IClipModel> AllClips => _clips;

        public IReadOnlyCollection<PixelSearchClipModel> PixelSearchClips { get; set; }

        public DateTime LiveTime => DateTime.UtcNow;

        public DateTime StartRange
        {
            get => _startRange;
            private set => Set(ref _startRange, value);
        }

        public DateTime EndRange
        {
            get => _endRange;
            private set => Set(ref _endRange, value);
        }

        /// <summary>The time at the right edge of the visible part; the view sets it as it scrolls.</summary>
        public DateTime VisibleEndRange { get; set; }

        /// <summary>How near an edge of the range the position may come before the range moves; the view sets it.</summary>
        public TimeSpan RangeEdgeBuffer { get; set; }

        public bool IsLiveAreaWithinCurrentRange => EndRange >= LiveTime;

        public bool IsLiveAreaWithinViewPort => VisibleEndRange >= LiveTime;

        public bool IsViewModelActive => DataSourceViewModel != null;

        public bool IsValidRange() => EndRange > StartRange;

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (Set(ref _isVisible, value))
                {
                    _getClipsHelper.IsVisibleChanged();
                    _getBookmarksHelper.IsVisibleChanged();
                }
            }
        }

        public DateTime Position
        {
            get => _position;
            set => SetPosition(value, true);
        }

        /// <summary>
        /// Moves the position; the range follows it. With updatePlayHead false the view that moved the knob itself is not told.
        /// </summary>
        public void SetPosition(DateTime time, bool updatePlayHead)
        {
            if (_position == time)
            {
                return;
            }

            _position = time;
            UpdateRange(false);
            if (updatePlayHead)
            {
                RaisePropertyChanged(nameof(Position));
            }
        }

        /// <summary>The time the user asked to seek to (click, drag or clip jump); the playback manager seeks on its change.</summary>
        public DateTime SeekToPosition
        {
            get => _seekToPosition;
            set
            {
                _seekToPosition = value;
                RaisePropertyChanged();
            }
        }

        public double ScopeInMinutes
        {
            get => _scopeInMinutes;
            set
            {
                if (value > 0 && Set(ref _scopeInMinutes, value))
                {
                    UpdateRange(true);
                    _getClipsHelper.UpdateRequestClipsTimerIsEnabled();
                }
            }
        }

        /// <summary>
        /// Loads a range of three scopes centred on the position when the scope changed or the position came within
        /// RangeEdgeBuffer of an edge, then asks for the clips and bookmarks of the new range.
        /// </summary>
        private void UpdateRange(bool force)
        {
            var scope = TimeSpan.FromMinutes(_scopeInMinutes);
            if (!force && _position >= StartRange + RangeEdgeBuffer && _position <= EndRange - RangeEdgeBuffer && IsValidRange())
            {
                return;
            }

            StartRange = _position - scope - TimeSpan.FromTicks(scope.Ticks / 2);
            EndRange = _position + scope + TimeSpan.FromTicks(scope.Ticks / 2);
            _getClipsHelper?.RangeChanged();
            _getBookmarksHelper?.RangeChanged();
        }

        public bool IsDragging { get => _isDragging; set => Set(ref _isDragging, value); }
        public bool IsLive { get => _isLive; set => Set(ref _isLive, value); }
        public double Speed { get => _speed; set => Set(ref _speed, value); }
        public bool AlwaysShowKnobTooltip { get => _alwaysShowKnobTooltip; set => Set(ref _alwaysShowKnobTooltip, value); }
        public bool StayExpanded { get => _stayExpanded; set => Set(ref _stayExpanded, value); }
        public bool IsThumbnailTooltipEnabled { get => _isThumbnailTooltipEnabled; set => Set(ref _isThumbnailTooltipEnabled, value); }
        public bool IsThumbnailToolTipOpen { get => _isThumbnailToolTipOpen; set => Set(ref _isThumbnailToolTipOpen, value); }
        public bool IgnoreMouse { get => _ignoreMouse; set => Set(ref _ignoreMouse, value); }
        public bool IsScrubberContextMenuOpen { get; set; }
        public string DebugId { get; set; }
        public DateTime TimeOnMouseRightClickPosition { get; set; }

        public void HideThumbnailToolTip() => IsThumbnailToolTipOpen = false;

        public bool GetClipExistsAtPosition(DateTime position, string dataSourceId = null) => _getClipsHelper.ClipExistsAtPosition(position, dataSourceId);
        public Task JumpToNextClipAsync() => _getClipsHelper.JumpToNextClipAsync();
        public Task JumpToPreviousClipAsync() => _getClipsHelper.JumpToPreviousClipAsync();
        public void JumpToClipEndOrNextClip() => _getClipsHelper.JumpToClipEndOrNextClip();
        public void JumpToClipStartOrPreviousClip() => _getClipsHelper.JumpToClipStartOrPreviousClip();
        public void RefreshClips() => _getClipsHelper.RefreshClips();

        public void CurrentFeedbackChanged(PlaybackCommandFeedback feedback) => _feedbackHelper.CurrentFeedbackChanged(feedback);

        public PlaybackCommandFeedback VisibleCommandFeedback
        {
            get => _visibleCommandFeedback;
            set => Set(ref _visibleCommandFeedback, value);
        }

        public void Dispose()
        {
            _getClipsHelper.Cleanup();
            _getBookmarksHelper.Cleanup();
        }
    }
}
