/*
 * Holds the state of a playback scrubber for data binding behind IPlaybackScrubberViewModel.
 * Callers write the properties and bound views read them back through change notifications. The
 * only collaborator is the FeedbackHelper built in the constructor, which receives this instance
 * and the preferences provider and handles command feedback. No call order is required, and no
 * property depends on another's value.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Scrubber view model whose state properties only store values and raise change notifications;
    /// the clip queries and navigation members do nothing.
    /// </summary>
    public class TimelineScrubberOldViewModel : SeObservableObject, IPlaybackScrubberViewModel
    {
        /// <summary>
        /// Backing fields for the notifying properties; within this class each is read and written
        /// only through its own property.
        /// </summary>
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
        /// <summary>
        /// Created once per instance and never replaced, so all feedback for this scrubber goes
        /// through the same helper.
        /// </summary>
        private readonly FeedbackHelper _feedbackHelper;

        /// <summary>
        /// Fields other than the helper keep their defaults until set: Position and SeekToPosition
        /// start at DateTime.MinValue, Speed and ScopeInMinutes at 0, VisibleCommandFeedback at
        /// null and every flag at false.
        /// </summary>
        public TimelineScrubberOldViewModel(IUserPreferencesProvider userPreferencesProvider)
        {
            _feedbackHelper = new FeedbackHelper(this, userPreferencesProvider);
        }

        public DateTime Position
        {
            get => _position;
            set
            {
                // Notifications fire only on an actual change, so setting the same value again
                // does not re-trigger bindings.
                if (_position != value)
                {
                    _position = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsDragging
        {
            get => _isDragging;
            set
            {
                if (_isDragging != value)
                {
                    _isDragging = value;
                    NotifyPropertyChanged();
                }
            }
        }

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

        public double ScopeInMinutes
        {
            get => _scopeInMinutes;
            set
            {
                // No range check is made here or in Speed, so zero or negative values are stored
                // and notified like any other; NaN compares unequal to itself, so assigning NaN
                // notifies on every set.
                if (_scopeInMinutes != value)
                {
                    _scopeInMinutes = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double Speed
        {
            get => _speed;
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
        /// Always false regardless of position or dataSourceId.
        /// </summary>
        public bool GetClipExistsAtPosition(DateTime position, string dataSourceId = null)
        {
            return false;
        }

        public bool AlwaysShowKnobTooltip
        {
            get => _alwaysShowKnobTooltip;
            set
            {
                if (_alwaysShowKnobTooltip != value)
                {
                    _alwaysShowKnobTooltip = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool StayExpanded
        {
            get => _stayExpanded;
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
            get => _isThumbnailTooltipEnabled;
            set
            {
                if (_isThumbnailTooltipEnabled != value)
                {
                    _isThumbnailTooltipEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IgnoreMouse
        {
            get => _ignoreMouse;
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
        /// Plain property with no change notification, unlike the others, so bindings are not told
        /// about updates.
        /// </summary>
        public bool IsScrubberContextMenuOpen { get; set; }
        /// <summary>
        /// These return already-completed tasks, so callers that await them continue at once.
        /// </summary>
        public Task JumpToNextClipAsync()
        {
            return Task.FromResult(0);
        }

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
        /// These auto-properties store values without notifying, so a bound view sees a new value
        /// only when it reads the property again.
        /// </summary>
        public string DebugId { get; set; }
        public DateTime TimeOnMouseRightClickPosition { get; set; }

        /// <summary>
        /// Feedback display is delegated; FeedbackHelper was given this instance and may set
        /// VisibleCommandFeedback.
        /// </summary>
        public void CurrentFeedbackChanged(PlaybackCommandFeedback feedback)
        {
            _feedbackHelper.CurrentFeedbackChanged(feedback);
        }

        /// <summary>
        /// Does no work, so calling it more than once, or using the instance afterwards, changes no
        /// state.
        /// </summary>
        public void Dispose()
        {
        }

        public PlaybackCommandFeedback VisibleCommandFeedback
        {
            get => _visibleCommandFeedback;
            set
            {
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
                // Unlike the other notifying properties there is no equality check, so assigning
                // the same time twice raises the notification twice and a repeated seek to one
                // position still reaches listeners.
                _seekToPosition = value;
                NotifyPropertyChanged();
            }
        }
    }
}
