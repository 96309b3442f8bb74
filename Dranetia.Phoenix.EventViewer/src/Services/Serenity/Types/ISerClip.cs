using System;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    /// <summary>
    /// Defines utility functions related to playing back a clip.
    /// Clips are independent of cameras.
    /// </summary>
    internal interface ISerClip
    {
        /// <summary>
        /// Timestamp of the start of this clip.
        /// </summary>
        DateTime StartTime { get; }

        /// <summary>
        /// Timestamp of the end of this clip.
        /// </summary>
        DateTime EndTime { get; }

        /// <summary>
        /// Requests a snapshot whose timestamp is within this clip's duration.
        /// </summary>
        /// <param name="time">Timestamp of the requested snapshot</param>
        Task<BitmapSource> GetSnapshot(DateTime time);
    }
}
