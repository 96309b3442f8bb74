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
            DataContextChanged += VideoCellView_DataContextChanged;
        }

        // The view model places the cell's video and takes its snapshots through this panel, as 011's cell view hands it its own.
        private void VideoCellView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is VideoCellViewModelBase vm) vm.Element = OverlayPanel;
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
