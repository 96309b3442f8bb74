/*
 * Keeps mouse presses, releases and left-button drags on one element from reaching handlers higher
 * in the visual tree by marking those routed events handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// This helper class is for Cell component.
    /// The purpose of this class is to disable the mouse over effect for the source view
    /// </summary>
    public class ViewOverCellHelper
    {
        #region Fields and Propertyies

        private UIElement _sourceView;

        #endregion

        public ViewOverCellHelper(UIElement sourceView)
        {
            _sourceView = sourceView;
        }

        #region Internal methods

        /// <summary>
        /// Pair each call with Cleanup; a second call attaches every handler twice, and the
        /// element's subscriptions keep this helper reachable.
        /// </summary>
        internal void Setup()
        {
            _sourceView.MouseDown += IgnoreMouseButtonEvent;
            _sourceView.MouseUp += IgnoreMouseButtonEvent;
            _sourceView.MouseMove += sourceView_MouseMove;
        }

        internal void Cleanup()
        {
            _sourceView.MouseDown -= IgnoreMouseButtonEvent;
            _sourceView.MouseUp -= IgnoreMouseButtonEvent;
            _sourceView.MouseMove -= sourceView_MouseMove;
        }

        #endregion

        #region Event handlers

        private void IgnoreMouseButtonEvent(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void sourceView_MouseMove(object sender, MouseEventArgs e)
        {
            // Reads the global mouse state, so plain hover movement still bubbles while a
            // left-button drag does not.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
