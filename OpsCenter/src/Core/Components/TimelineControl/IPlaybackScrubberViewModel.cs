using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The playback scrubber a playback manager drives: position, live state, scope and speed, clip jumps and the knob's feedback.
    /// </summary>
    public interface IPlaybackScrubberViewModel : System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        DateTime Position { get; set; }
        bool IsDragging { get; set; }
        bool IsLive { get; set; }
        double ScopeInMinutes { get; set; }
        double Speed { get; set; }
        bool GetClipExistsAtPosition(DateTime position, string dataSourceId = null);
        bool AlwaysShowKnobTooltip { get; set; }
        bool StayExpanded { get; set; }
        bool IsThumbnailTooltipEnabled { get; set; }
        bool IgnoreMouse { get; set; }
        bool IsScrubberContextMenuOpen { get; set; }
        Task JumpToNextClipAsync();
        Task JumpToPreviousClipAsync();
        void JumpToClipEndOrNextClip();
        void JumpToClipStartOrPreviousClip();
        void RefreshClips();
        string DebugId { get; set; }
        DateTime TimeOnMouseRightClickPosition { get; set; }
        void CurrentFeedbackChanged(PlaybackCommandFeedback feedback);
        PlaybackCommandFeedback VisibleCommandFeedback { get; set; }
        DateTime SeekToPosition { get; set; }
    }
}
