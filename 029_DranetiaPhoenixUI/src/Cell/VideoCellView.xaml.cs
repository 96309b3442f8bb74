namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The view of a video cell (CellViewProvider makes one for each video or overlay plug-in cell): the
    /// overlay panel over the cell's native video, which a drag of the cell starts from.
    /// </summary>
    public partial class VideoCellView : VideoCellViewBase
    {
        public VideoCellView()
        {
            InitializeComponent();
        }

        protected override Tucson.Controls.OverlayPanel VideoOverlayPanel
        {
            get { return OverlayPanel; }
        }
    }
}
