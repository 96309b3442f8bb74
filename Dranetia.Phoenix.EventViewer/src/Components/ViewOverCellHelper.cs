using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.EventViewer.Components
{
    /// <summary>
    /// Allows a resuable UI element to be placed over a DataGridCell.
    /// This is useful to overlay a ComboBox, ListBox or similar WPF element over a DataGridCell.
    /// </summary>
    public class ViewOverCellHelper
    {
        private UIElement _sourceView;

        public ViewOverCellHelper(UIElement sourceView)
        {
            _sourceView = sourceView;
        }

        internal void Setup()
        {
            _sourceView.MouseDown += new MouseButtonEventHandler(IgnoreMouseButtonEvent);
            _sourceView.MouseUp += new MouseButtonEventHandler(IgnoreMouseButtonEvent);
            _sourceView.MouseMove += new MouseEventHandler(sourceView_MouseMove);
        }

        internal void Cleanup()
        {
            _sourceView.MouseDown -= new MouseButtonEventHandler(IgnoreMouseButtonEvent);
            _sourceView.MouseUp -= new MouseButtonEventHandler(IgnoreMouseButtonEvent);
            _sourceView.MouseMove -= new MouseEventHandler(sourceView_MouseMove);
        }

        /// <summary>
        /// Marks mouse button events handled so they do not bubble from the overlay to the cell or
        /// grid below.
        /// </summary>
        private void IgnoreMouseButtonEvent(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Drags with the left button held are stopped at the overlay, while plain mouse moves
        /// still pass through.
        /// </summary>
        private void sourceView_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
            }
        }
    }
}
