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

        private void OverlayPanel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (DataContext as VideoCellViewModelBase)?.OnCellMouseMove(e);
        }

        protected override Tucson.Controls.OverlayPanel VideoOverlayPanel
        {
            get { return OverlayPanel; }
        }
    }
}
