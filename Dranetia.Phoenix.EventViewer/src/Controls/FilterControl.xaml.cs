/*
 * Code-behind for a filter panel that forwards user gestures to the MainViewModel in DataContext,
 * and does nothing when none is set.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.EventViewer.ViewModels;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    /// <summary>
    /// Interaction logic for FilterControl.xaml
    /// </summary>
    internal partial class FilterControl : UserControl
    {
        public FilterControl()
        {
            InitializeComponent();
        }

        public MainViewModel MainViewModel => DataContext as MainViewModel;

        private void SeverityRangeControl_SeverityRangeChanged(string arg1, string arg2)
        {
            // Both range values are passed through unchanged.
            MainViewModel?.SeverityRangeChanged(arg1, arg2);
        }

        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MainViewModel != null)
            {
                // Each double-click flips UseMatchCamera.
                MainViewModel.UseMatchCamera = !MainViewModel.UseMatchCamera;
            }
        }
    }
}
