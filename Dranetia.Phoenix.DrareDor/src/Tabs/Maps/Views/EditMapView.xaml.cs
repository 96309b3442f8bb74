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
            // Maps, doors (access points) and alarm inputs are dragged onto the map the same way.
            foreach (var list in new[] { this.mapsList, this.otherDevicesList })
            {
                list.GiveFeedback += DataSourceGrid_GiveFeedback;
                list.PreviewMouseMove += DataSourceGrid_PreviewMouseMove;
            }
        }

        /// <summary>
        /// Drags the selected source under its own type, which the map's drop reads.
        /// </summary>
        private void DataSourceGrid_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var source = (System.Windows.Controls.Primitives.Selector)sender;
            var item = source.SelectedItem;
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed && item != null)
            {
                DragDrop.DoDragDrop(source, new DataObject(item.GetType(), item), DragDropEffects.Copy);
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
