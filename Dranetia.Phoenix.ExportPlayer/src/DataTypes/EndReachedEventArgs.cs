using System;

namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    /// <summary>Playback reached the end of a clip; the clip, or the speed it was playing at.</summary>
    public class EndReachedEventArgs : EventArgs
    {
        public EndReachedEventArgs()
        {
        }

        public EndReachedEventArgs(ExportClipFileInfo clip)
        {
            Clip = clip;
        }

        public ExportClipFileInfo Clip { get; }

        public double LastPlaySpeed { get; set; }
    }
}
