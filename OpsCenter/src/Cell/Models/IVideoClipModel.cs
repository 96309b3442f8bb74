using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    /// <summary>
    /// Video Specific Clip Model
    /// </summary>
    public interface IVideoClipModel : IClipModel, IEquatable<IClipModel>
    {
        /// <summary>
        /// Resolution Property
        /// </summary>
        Size Resolution { get; }
    }
}
