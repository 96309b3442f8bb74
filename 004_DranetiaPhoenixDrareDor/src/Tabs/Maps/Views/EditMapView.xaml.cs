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
        }

        private void DataSourceGrid_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Marking the event handled stops other handlers from changing the cursor.
            e.UseDefaultCursors = true;
            e.Handled = true;
        }
    }
}
