/*
 * Code-behind for the bookmark edit view: it sets up a ViewOverCellHelper when the control loads
 * and cleans it up on unload. It moves keyboard focus whenever the view loads or gets a new data
 * context. Focus goes to the cancel button while the bookmark is being deleted; otherwise it
 * selects all the title text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    public partial class EditBookmarkView
    {
         private readonly ViewOverCellHelper _viewOverCellHelper;

        public EditBookmarkView()
        {
            InitializeComponent();
            _viewOverCellHelper = new ViewOverCellHelper(this);
            UpdateCaretAlignment();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewOverCellHelper.Setup();
            SetFocus();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _viewOverCellHelper.Cleanup();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetFocus();
        }

        /// <summary>
        /// Focus is queued at ContextIdle priority so it runs after higher-priority dispatcher work
        /// such as layout and data binding.
        /// </summary>
        private void SetFocus()
        {
            var dc = DataContext as IEditBookmarkView;
            if (dc != null && dc.EditBookmark != null && dc.EditBookmark.IsDeleting)
            {
                DispatchHelper.DispatchIfNeededAsync(this, () => cancelButton.Focus(), DispatcherPriority.ContextIdle);
            }
            else
            {
                DispatchHelper.DispatchIfNeededAsync(this, () =>
                {
                    titleTextBox.Focus();
                    titleTextBox.SelectAll();
                }, DispatcherPriority.ContextIdle);
            }
        }

        public void UpdateCaretAlignment(bool isPlacementTop = true)
        {
        }

        private void UserControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling preview event handled stops the double click from routing
            // further to the elements beneath.
            e.Handled = true;
        }
    }
}
