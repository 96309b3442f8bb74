using System;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    /// <summary>
    /// A cell's clip changed (null when it was cleared). The playback manager answers with the play parameter the
    /// new clip starts with, so it joins the other cells in sync.
    /// </summary>
    public class ClipChangedEventArgs : EventArgs
    {
        public ClipChangedEventArgs(ExportClipFileInfo newClipFileInfo, Guid cellId)
        {
            NewClipFileInfo = newClipFileInfo;
            CellId = cellId;
        }

        public ExportClipFileInfo NewClipFileInfo { get; }

        public Guid CellId { get; }

        public PlayParameter AddPlayParameter { get; set; }
    }
}
