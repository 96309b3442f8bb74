using System;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    /// <summary>
    /// Two clip models are compared through IEquatable, so collections can match clips by equality.
    /// </summary>
    public interface IClipModel : IEquatable<IClipModel>
    {
        /// <summary>
        /// StartTime and EndTime bound the clip in time.
        /// </summary>
        DateTime StartTime { get; }
        DateTime EndTime { get; }
        ClipType ClipType { get; }
        RecordFramerate Framerate { get; }
        ISerClip SerClip { get; }
        ISerDataSource SerDataSource { get; }

        /// <summary>
        /// DataEncodingID for edge devices. Should always refer to a mXXX DataEncoding.
        /// </summary>
        string DataEncodingID { get; }
    }
}
