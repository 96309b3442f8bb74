/*
 * Code-behind for a dialog that widens its list view's first column to fill whatever width the
 * other columns and the vertical scrollbar leave, never below 342.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public partial class AddRoleWindow : LargeHighVisibilityDialog
    {
        public AddRoleWindow()
        {
            InitializeComponent();
        }

        private void SelectedSchemaList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView view = sender as ListView;
            GridView gView = view?.View as GridView;

            if (gView != null)
            {
                double w = view.ActualWidth - SystemParameters.VerticalScrollBarWidth;

                for (int i = 1; i < gView.Columns.Count; i++)
                {
                    w -= gView.Columns[i].ActualWidth;
                }
                // Example: width 800, scrollbar 17 and other columns of 300 give 483; if they took
                // 500, the 283 left is raised to 342.
                if (w < 342)
                {
                    w = 342;
                }

                gView.Columns[0].Width = w;
            }
        }
    }
}
