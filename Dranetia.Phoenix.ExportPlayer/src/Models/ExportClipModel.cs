using Dranetia.Phoenix.ExportPlayer.DataTypes;

namespace Dranetia.Phoenix.ExportPlayer.Models
{
    /// <summary>
    /// A clip as the playlist hands it to the cells (dragged or selected); each cell that shows it holds one count.
    /// </summary>
    public class ExportClipModel : ExportClipFileInfo
    {
        public ExportClipModel(FileMetadata metadata)
            : base(metadata)
        {
        }

        public int CellsViewingCount { get; set; }
    }
}
