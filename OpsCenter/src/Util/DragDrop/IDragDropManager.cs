using System.Windows;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// Central dispatcher that routes WPF drag enter and drop events to their target views.
    /// </summary>
    public interface IDragDropManager
    {
        /// <summary>
        /// Called when a draggable control does a DoDragDrop
        /// </summary>
        UIElement CurrentDragSource  { get; }

        /// <summary>
        /// Handles the DragDrop
        /// </summary>
        /// <param name="view">The target element receiving the drop</param>
        /// <param name="e">DragEventArgs</param>
        void HandleDrop(FrameworkElement view, DragEventArgs e);

        /// <summary>
        /// Handles a drag enter
        /// </summary>
        /// <param name="view">The target element receiving the drop</param>
        /// <param name="e">DragEventArgs</param>
        void HandleDragEnter(FrameworkElement view, DragEventArgs e);
    }
}
