using System;

namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    /// <summary>A clip was chosen in the playlist.</summary>
    public class ClipSelectedEventArgs : EventArgs
    {
        public ClipSelectedEventArgs(ExportClipFileInfo clip)
        {
            Clip = clip;
        }

        public ExportClipFileInfo Clip { get; }
    }
}
