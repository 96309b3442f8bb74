using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Audio
{
    /// <summary>
    /// Plays one sound file at a time (custom alert sounds); every call runs on the UI thread, whichever thread makes it.
    /// </summary>
    public interface IMediaPlayer
    {
        event EventHandler MediaOpened;

        event EventHandler MediaEnded;

        event EventHandler MediaFailed;

        /// <summary>
        /// The file that is open, null when none is.
        /// </summary>
        Uri MediaSource { get; }

        /// <summary>
        /// The length of the open file in whole seconds, -1 when it is not known.
        /// </summary>
        int TotalSeconds { get; }

        TimeSpan Position { get; }

        /// <summary>
        /// Opens the file; true once it can be played, false when it cannot be opened.
        /// </summary>
        Task<bool> OpenFromUIAsync(Uri source);

        void PlayFromUI();

        void StopFromUI();

        void CloseFromUI();
    }
}
