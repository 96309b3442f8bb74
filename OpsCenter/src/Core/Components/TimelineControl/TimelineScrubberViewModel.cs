using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell.Playback;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// ViewModel that is bound to the <see cref="TimelineScrubber"/> control.
    /// </summary>
    public class TimelineScrubberViewModel : SeObservableObject, IPlaybackScrubberViewModel
    {
        private DateTime _position;
        private bool _isDragging;
        private bool _isLive;
        private double _scopeInMinutes;
        private double _speed;
        private bool _alwaysShowKnobTooltip;
        private bool _stayExpanded;
        private bool _isThumbnailTooltipEnabled;
        private bool _ignoreMouse;
        private PlaybackCommandFeedback _visibleCommandFeedback;
        private readonly FeedbackHelper _feedbackHelper;

        /// <summary>
        /// The feedback helper is given this instance together with the preferences provider.
        /// </summary>
        public TimelineScrubberViewModel(IUserPreferencesProvider userPreferencesProvider)
        {
            _feedbackHelper = new FeedbackHelper(this, userPreferencesProvider);
        }

        /// <summary>
        /// Position along the timeline (in local time).
        /// </summary>
        public DateTime Position
        {
            get { return _position; }
            set
            {
                // Setting an equal value raises no change notification; the same guard is used by
                // every property below.
                if (_position != value)
                {
                    _position = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Flag used to determine if the knob is currently being dragged by the user.
        /// </summary>
        public bool IsDragging
        {
            get { return _isDragging; }
            set
            {
                if (_isDragging != value)
                {
                    _isDragging = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Flag used to determine if the playback is live.
        /// </summary>
        public bool IsLive
        {
            get { return _isLive; }
            set
            {
                if (_isLive != value)
                {
                    _isLive = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The duration (time span) of the session in minutes (only for non-live view model sessions).
        /// </summary>
        public double ScopeInMinutes
        {
            get { return _scopeInMinutes; }
            set
            {
                if (_scopeInMinutes != value)
                {
                    _scopeInMinutes = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Speed at which playback is going
        /// </summary>
        public double Speed
        {
            get { return _speed; }
            set
            {
                if (_speed != value)
                {
                    _speed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Checks whether a clip exists at the given position.
        /// </summary>
        /// <param name="position">Position to check if clip exists</param>
        /// <returns>A boolean indicating whether a clip exists at the given position</returns>
        public bool GetClipExistsAtPosition(DateTime position, string dataSourceId = null)
        {
            // Always returns false whatever the position or data source, so callers treat the
            // timeline as having no clips.
            return false;
        }

        /// <summary>
        /// Determines if the tooltip on the knob should always stay visible instead of just on mouse over. 
        /// </summary>
        public bool AlwaysShowKnobTooltip
        {
            get { return _alwaysShowKnobTooltip; }
            set
            {
                if (_alwaysShowKnobTooltip != value)
                {
                    _alwaysShowKnobTooltip = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines if the timeline control should always stay expanded instead of just on mouse over.
        /// </summary>
        public bool StayExpanded
        {
            get { return _stayExpanded; }
            set
            {
                if (_stayExpanded != value)
                {
                    _stayExpanded = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsThumbnailTooltipEnabled
        {
            get { return _isThumbnailTooltipEnabled; }
            set
            {
                if (_isThumbnailTooltipEnabled != value)
                {
                    _isThumbnailTooltipEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines if the cell is playing live video (and thus if the knob should automatically be dragged).
        /// </summary>
        public bool IgnoreMouse
        {
            get { return _ignoreMouse; }
            set
            {
                if (_ignoreMouse != value)
                {
                    _ignoreMouse = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Plain property; changes raise no notification, so bindings do not refresh.
        /// </summary>
        public bool IsScrubberContextMenuOpen { get; set; }

        /// <summary>
        /// Completes at once without moving Position.
        /// </summary>
        public Task JumpToNextClipAsync()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Completes at once without moving Position.
        /// </summary>
        public Task JumpToPreviousClipAsync()
        {
            return Task.FromResult(0);
        }

        public void JumpToClipEndOrNextClip()
        {
        }

        public void JumpToClipStartOrPreviousClip()
        {
        }

        public void RefreshClips()
        {            
        }

        /// <summary>
        /// Plain property; changes raise no notification.
        /// </summary>
        public string DebugId { get; set; }

        /// <summary>
        /// Plain property; changes raise no notification.
        /// </summary>
        public DateTime TimeOnMouseRightClickPosition { get; set; }

        /// <summary>
        /// Hands feedback to the helper; this class does not set VisibleCommandFeedback itself.
        /// </summary>
        public void CurrentFeedbackChanged(PlaybackCommandFeedback feedback)
        {
            _feedbackHelper.CurrentFeedbackChanged(feedback);
        }

        /// <summary>
        /// Holds no resources of its own, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public PlaybackCommandFeedback VisibleCommandFeedback
        {
            get { return _visibleCommandFeedback; }
            set
            {
                // Compares references unless PlaybackCommandFeedback overloads the inequality
                // operator.
                if (_visibleCommandFeedback != value)
                {
                    _visibleCommandFeedback = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime _seekToPosition;

        /// <summary>The time the user asked to seek to; the playback manager seeks on its change.</summary>
        public DateTime SeekToPosition
        {
            get { return _seekToPosition; }
            set
            {
                _seekToPosition = value;
                NotifyPropertyChanged();
            }
        }
    }
}
