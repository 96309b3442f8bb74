/*
 * Keeps this view's MonitorWallsViewModel across unload and reload. On unload it saves the view
 * model and clears DataContext, so bindings no longer reach the view model while the view is
 * detached. On load it puts the saved view model back if no context is set, or otherwise records
 * the current one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    public partial class PreviewMonitorWallsView : UserControl
    {
        private MonitorWallsViewModel _savedDataContext = null;

        #region Constructor

        public PreviewMonitorWallsView()
		{
			this.InitializeComponent();
            Loaded += PreviewMonitorWallsView_Loaded;
            Unloaded += PreviewMonitorWallsView_Unloaded;
        }

        #endregion

        private void PreviewMonitorWallsView_Loaded(object sender, RoutedEventArgs e)
        {
            // The null set on unload is a local value and blocks any inherited context, so it has
            // to be replaced here.
            if (DataContext == null)
            {
                DataContext = _savedDataContext;
            }
            else
            {
                _savedDataContext = DataContext as MonitorWallsViewModel;
            }
        }

        private void PreviewMonitorWallsView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is MonitorWallsViewModel)
            {
                _savedDataContext = DataContext as MonitorWallsViewModel;
                DataContext = null;
            }
        }
    }
}
