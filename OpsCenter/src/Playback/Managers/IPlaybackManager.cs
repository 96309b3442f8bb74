using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using PlayParameter = Dranetia.Phoenix.DataTypes.Streaming.PlayParameter;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// Handler signatures for the events raised by IPlaybackManager.
    /// </summary>
    public delegate void DateTimeRangeChangedHandler(DateTimeRange range);
    /// <summary>
    /// Receives the range as originally asked for and the range it had to be restricted to.
    /// </summary>
    public delegate void DateTimeRangeRestrictedHandler(DateTimeRange originalRange, DateTimeRange desiredRange);
    public delegate void PositionChangedHandler(DateTime position);
    public delegate void VcrModeChangedHandler(VcrModeEventArgs args);
    public delegate void JumpedToTimeHandler(DateTime jumpedTime);
    public delegate void PlaybackCommandFeedbackChangedHandler(PlaybackCommandFeedback playbackCommandFeedback);

    /// <summary>
    /// Drives playback for a group of cells; dispose to release the timers and subscriptions it
    /// holds.
    /// </summary>
    public interface IPlaybackManager : IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the current mode of this controller.  Dictates what type of stream to request 
        /// to the device.
        /// </summary>
        VcrMode CurrentVcrMode { get; set; }

        /// <summary>
        /// Sets the VCR mode and waits for all underlying ICanDoPlayback to be properly updated.
        /// </summary>
        Task SetCurrentVcrModeAsync(VcrMode value);

        /// <summary>
        /// Gets or sets the time range that is being displayed by this controller.
        /// </summary>
        DateTimeRange Range { get; set; }

        /// <summary>
        /// Gets or sets the time of the position that is being displayed by this controller.
        /// </summary>
        DateTime Position { get; set; }

        /// <summary>
        /// Speed at which playback will progress.
        /// </summary>
        double Speed { get; set; }

        /// <summary>
        /// Indicates whether the current time indicator on the timeline should be 
        /// diplayed and progress.  This is false during Retrim and Investigation modes.
        /// </summary>
        bool IsCurrentTimeIndicatorActive { get; }

        /// <summary>
        /// The current length of the <see cref="Range" /> that this manager is using.
        /// </summary>
        double PlaybackScopeInMinutes { get; set; }

        /// <summary>
        /// Gets or sets whether the <see cref="Range" /> can be changed in response to
        /// PlaybackScope command.
        /// </summary>
        bool CanChangeRange { get; set; }

        /// <summary>
        /// Gets or sets whether this manager is in control of accepting commands like 
        /// play, live, etc.
        /// </summary>
        /// <remarks>
        /// This is used as a lock mechanism so that each individual <see cref="IPlaybackManager"/>
        /// is given the chance to veto different operations before some other IPlaybackManager can
        /// attempt it.
        /// </remarks>
        bool IsInControl { get; set; }

        /// <summary>
        /// Key used to store and restore relevant operational information in this 
        /// playback controller's history stack.
        /// </summary>
        string Key { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Jump to a time before the currently playing clip starts at Edge or the previous clip start 
        /// at NVR.
        /// </summary>
        /// <remarks>
        /// If an Edge or NVR stream is not the master cell's stream, this will not produce any result.
        /// </remarks>
        Task SkipBack(bool giveUserFeedback = false);

        /// <summary>
        /// Skips playback ahead or behind the master cell's current position.
        /// </summary>
        /// <param name="minutes">Number of minutes to skip ahead (positive) or behind (negative)</param>
        Task SkipMinutes(int minutes, bool giveUserFeedback = false);

        /// <summary>
        /// Skips playback ahead or behind the master cell's current position.
        /// </summary>
        /// <param name="seconds">Number of seconds to skip ahead (positive) or behind (negative)</param>
        Task SkipSeconds(int seconds, bool giveUserFeedback = false);

        /// <summary>
        /// Steps playback back.
        /// </summary>
        Task StepBack(bool giveUserFeedback = false);

        /// <summary>
        /// Plays the backwards.
        /// </summary>
        Task PlayReverse(bool giveUserFeedback = false);

        /// <summary>
        /// Plays at an explicit speed, for example 2.0 for double rate.
        /// </summary>
        Task Play(double speed, bool giveUserFeedback = false);

        /// <summary>
        /// Plays this instance.
        /// </summary>
        Task Play(bool giveUserFeedback = false);

        /// <summary>
        /// Plays the specified param.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="giveUserFeedback">if set to <c>true</c> [give user feedback].</param>
        /// <param name="updateInitited">if set to <c>true</c> indicates the playback is moving forward, clicking the play button then inits the playback operation</param>
        Task Play(PlayParameter param, bool giveUserFeedback = false, bool updateInitited = true);

        /// <summary>
        /// Pauses this instance.
        /// </summary>
        Task Pause(bool giveUserFeedback = false);



        /// <summary>
        /// Increments to the next faster playback speed.
        /// </summary>
        /// <param name="includeFractionalSpeeds">if set to <c>true</c> fractional speeds (0.25x and 0.5x) will be included; otherwise they will be skipped.</param>
        /// <param name="giveUserFeedback">if set to <c>true</c> [give user feedback].</param>
        /// <param name="cycleAllPlaybackSpeeds">if set to <c>true</c> [cycle all playback speeds].</param>
        Task IncrementSpeed(bool includeFractionalSpeeds = false, bool giveUserFeedback = false, bool cycleAllPlaybackSpeeds = false);

        /// <summary>
        /// Decrements/slows the playback speed.
        /// </summary>
        /// <param name="includeFractionalSpeeds">if set to <c>true</c> fractional speeds (0.25x and 0.5x) will be included; otherwise they will be skipped.</param>
        /// <param name="giveUserFeedback">if set to <c>true</c> [give user feedback].</param>
        /// <param name="cycleAllPlaybackSpeeds">if set to <c>true</c> [cycle all playback speeds].</param>
        Task DecrementSpeed(bool includeFractionalSpeeds = false, bool giveUserFeedback = false, bool cycleAllPlaybackSpeeds = false);

        /// <summary>
        /// Jump to a time after the currently playing clip starts at Edge or the next clip start at NVR.
        /// </summary>
        /// <remarks>
        /// Taking a step forward does not guarantee that the controller will move to a new position.
        /// For example, if the user just stepped forward, pressing the "Step Forward" button again 
        /// will fail to step forward by a frame the second time unless it is able to find a new motion
        /// clip elsewhere along the range.
        /// </remarks>
        Task StepForward(bool giveUserFeedback = false);

        /// <summary>
        /// Goes to the live position.
        /// </summary>
        Task GoLive(bool giveUserFeedback = false);

        /// <summary>
        /// Seeks playback to the specified position asynchronously.
        /// </summary>
        /// <param name="positionUtc">The position to seek the master cell to.</param>
        /// <returns>Task</returns>
        Task Seek(DateTime positionUtc, bool autoGoLive = true);

        /// <summary>
        /// Jumps to the wall time specified asynchronously.
        /// </summary>
        /// <param name="positionUtc">The position to jump to.</param>
        /// <returns>Task</returns>
        Task JumpToTime(DateTime positionUtc);

        /// <summary>
        /// This method is used to skip to the start of the previous motion/privacy clip based on the
        /// cut-off time (default is 2 seconds) and the pre-clip buffer interval (default is 500 ms).
        /// </summary>
        Task JumpToPreviousClipAsync(bool giveUserFeedback = false);

        /// <summary>
        /// This method is used to skip to the start of the next motion/privacy clip based on the
        /// cut-off time (default is 2 seconds) and the pre-clip buffer interval (default is 500 ms)."
        /// </summary>
        Task JumpToNextClipAsync(bool giveUserFeedback = false);

        /// <summary>
        /// Supplies this <see cref="IPlaybackController"/> some time measurement objects
        /// to use.
        /// </summary>
        void InitializeTimers();

        #endregion Public Methods

        #region Buffering

        /// <summary>
        /// When true, indicates that this playback manager has asked its underlying cell to buffer
        /// and that playback should be paused until it completes.
        /// </summary>
        bool IsBlockedForRebuffering { get; }

        /// <summary>
        /// Attempts to indicate that the associated playback cells are attempting to buffer
        /// and should be paused until resumed.
        /// </summary>
        /// <param name="blockAtTimestamp">The timestamp at which blocking should take place.</param>
        void StartBuffering(NodaTime.Instant blockAtTimestamp);

        /// <summary>
        /// Indicates the percentage of media data buffered so far for the video cell.
        /// </summary>
        /// <param name="videoCellViewModel">Buffering on this cell.</param>
        /// <param name="percentBuffered">A percentage as of a recent buffer.</param>
        void BufferingUpdate(ICanDoPlayback videoCellViewModel, int percentBuffered);

        #endregion Buffering

        #region Events

        /// <summary>
        /// Occurs when a time range is changed.
        /// </summary>
        event DateTimeRangeChangedHandler DateTimeRangeChangedEvent;

        /// <summary>
        /// Occurs when a position gets changed.
        /// </summary>
        event PositionChangedHandler PositionChangedEvent;

        /// <summary>
        /// Occurs when a playback mode changed.
        /// </summary>
        event VcrModeChangedHandler VcrModeChangedEvent;

        /// <summary>
        /// Occurs when desired range needs to be restricted.
        /// </summary>
        event DateTimeRangeRestrictedHandler DateTimeRangeRestrictedEvent;

        /// <summary>
        /// Occurs when when a JumpTo occurs.
        /// </summary>
        event JumpedToTimeHandler JumpedToTimeEvent;

        // event that fires when feedback should be displayed for a playback command
        event PlaybackCommandFeedbackChangedHandler PlaybackCommandFeedbackChanged;
        #endregion Events

        /// <summary>
        /// The returned bool reports whether the state could be applied.
        /// </summary>
        Task<bool> RestorePlaybackState(ISerPlaybackState playbackState);
        /// <summary>
        /// The state this returns can later be handed back to RestorePlaybackState.
        /// </summary>
        ISerPlaybackState GetPlaybackState();

        /// <summary>
        /// Gets the clip exists at position.
        /// </summary>
        /// <param name="position">The position.</param>
        bool GetClipExistsAtPosition(DateTime position, string dataSourceId = null);

        /// <summary>
        /// The scrubber view model this manager drives.
        /// </summary>
        IPlaybackScrubberViewModel ScrubberViewModel { get;  set; }

        /// <summary>
        /// Follows the current master cell; refresh it through UpdateAllowFrameStepping.
        /// </summary>
        bool AllowFrameStepping { get; }

        /// <summary>
        /// Updates the value of <see cref="AllowFrameStepping"/> by swapping master cells if necessary.
        /// </summary>
        void UpdateAllowFrameStepping();

        /// <summary>
        /// True while a StartSuspendCommands scope is open.
        /// </summary>
        bool SuspendCommands { get; }

        /// <summary>
        /// Commands are ignored until the returned IDisposable is disposed; always dispose it,
        /// typically in a using block.
        /// </summary>
        IDisposable StartSuspendCommands();

        /// <summary>
        /// Commands the UI binds to for this manager.
        /// </summary>
        IPlaybackCommands UICommands { get; }

        /// <summary>
        /// Playback permission for the current user.
        /// </summary>
        bool HasPlaybackPermission { get; }

        /// <summary>
        /// Cells controlled together by this manager.
        /// </summary>
        IList<ICanDoPlayback> PlaybackGroup { get; }
    }
}
