using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    public partial class EditMapView : UserControl
    {
        public EditMapView()
        {
            InitializeComponent();
            // The default drag cursors are forced while dragging from the data source grid.
            this.dataSourceGrid.GiveFeedback += DataSourceGrid_GiveFeedback;
            this.dataSourceGrid.PreviewMouseMove += DataSourceGrid_PreviewMouseMove;
        }

        /// <summary>
        /// Drags the selected source under its own type, which the map's drop reads.
        /// </summary>
        private void DataSourceGrid_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var item = this.dataSourceGrid.SelectedItem;
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed && item != null)
            {
                DragDrop.DoDragDrop(this.dataSourceGrid, new DataObject(item.GetType(), item), DragDropEffects.Copy);
            }
        }

        private void DataSourceGrid_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Marking the event handled stops other handlers from changing the cursor.
            e.UseDefaultCursors = true;
            e.Handled = true;
        }
    }
}
