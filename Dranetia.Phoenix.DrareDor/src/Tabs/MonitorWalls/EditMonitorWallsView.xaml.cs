using Dranetia.Phoenix.Common.Extensions;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    /// <summary>
    /// Interaction logic for EditMonitorWallsView.xaml
    /// </summary>
    public partial class EditMonitorWallsView : UserControl, IDropTarget
    {
        /// <summary>
        /// Holds the view model across Unloaded/Loaded so switching tabs does not lose the walls
        /// being edited.
        /// </summary>
        MonitorWallsViewModel _savedDataContext;

        public EditMonitorWallsView()
        {
            InitializeComponent();
            Loaded += this.EditMonitorWallsView_Loaded;
            Unloaded += this.EditMonitorWallsView_Unloaded;
            this.monitorWallNameTextBox.IsVisibleChanged += this.MonitorWallNameTextBox_IsVisibleChanged;
        }

        /// <summary>
        /// The wall's drop target hands a dragged monitor to the view model with the drop position
        /// on the wall.
        /// </summary>
        void IDropTarget.DragOver(IDropInfo dropInfo) => (DataContext as IMonitorWallDropTarget)?.DragOver(dropInfo);

        void IDropTarget.Drop(IDropInfo dropInfo) => (DataContext as IMonitorWallDropTarget)?.Drop(dropInfo, dropInfo.DropPosition);

        private void EditMonitorWallsView_Loaded(object sender,  RoutedEventArgs e)
        {
            // If the data context is null, we've been swapped back into the window.
            // Use the data context we saved when we unloaded.
            if (DataContext == null)
            {
                // Reinstating the saved context restores the bindings without building a new view
                // model.
                DataContext = _savedDataContext;
            }
            else
            {
                // Else, we are still loading a new window, so save the data context
                // for when we need it later.
                _savedDataContext = DataContext as MonitorWallsViewModel;
            }
        }

        private void EditMonitorWallsView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The MVVM Base here unregisters the MVVM Base with the exit event handler
            // if we switch to another window.  Unfortunately, it also clears out the data context
            // here, and thus on reload of this window, the data context is null.
            if (DataContext is MonitorWallsViewModel)
            {
                _savedDataContext = DataContext as MonitorWallsViewModel;
                // DataContext is cleared on unload so the view stays detached while hidden; Loaded
                // puts the saved one back.
                DataContext = null;
            }
        }

        private void MonitorWallNameTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This checks the view's own visibility, not the text box's, so focus only moves while
            // the whole view is shown.
            if (IsVisible)
            {
                // Focus goes through the dispatcher so it applies after layout; SelectAll lets
                // typing replace the old name.
                this.monitorWallNameTextBox.DispatcherFocus(this.monitorWallNameTextBox.Dispatcher);
                this.monitorWallNameTextBox.SelectAll();
            }
        }
    }
}
