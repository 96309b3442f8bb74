using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PlayParameter = Dranetia.Phoenix.DataTypes.Streaming.PlayParameter;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// Provides capabilities that are needed to run individual playback requests.
    /// </summary>
    public interface IPlaybackRequestAbilities
    {
        /// <summary>
        /// Shared position used by individual requests.
        /// </summary>
        DateTime Position { get; set; }

        /// <summary>
        /// Shared speed used by individual requests.
        /// </summary>
        double Speed { get; set; }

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
        /// Parameter most recently applied by a play request.
        /// </summary>
        PlayParameter CurrentPlayParameter { get; set; }

        /// <summary>
        /// When true, playback commands will be ignored because some other entity has taken control of playback.
        /// </summary>
        bool SuspendCommands { get; }

        /// <summary>
        /// When set, holds the time at which position pulling is locked; null means no lock.
        /// </summary>
        DateTime? PullPositionTimerLock { get; set; }

        /// <summary>
        /// Returns a read-only snapshot of the cells taking part.
        /// </summary>
        IReadOnlyList<ICanDoPlayback> GetCurrentMembers();

        /// <summary>
        /// The master cell that position and clip lookups follow.
        /// </summary>
        ICanDoPlayback GetMasterItem();

        /// <summary>
        /// Lets a request report user-visible feedback after it runs.
        /// </summary>
        void FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback feedbackType);

        /// <summary>
        /// Called just before an individual playback command begins executing.  
        /// Allows an individual playback manager to update its own state.
        /// </summary>
        void OnPlaybackCommandExecuting();
    }
}
