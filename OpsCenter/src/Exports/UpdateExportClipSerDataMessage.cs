using System;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// Asks to update the server data of an export clip; the timestamp lets the helper wait until the clip stops changing.
    /// </summary>
    public class UpdateExportClipSerDataMessage
    {
        public UpdateExportClipSerDataMessage(ExportClipModel exportClip)
        {
            ExportClip = exportClip;
            Timestamp = DateTime.UtcNow;
        }

        public ExportClipModel ExportClip { get; }

        public DateTime Timestamp { get; }
    }
}
