/*
 * A ComboBox with fixed keyboard behavior. Tab, Return and Escape close the drop-down and make
 * sure some item is selected. Down opens the drop-down before the normal key handling runs. Losing
 * keyboard focus also forces a selection, so the box is never left with SelectedIndex at -1.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    public class FilteredComboBox : ComboBox
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // For Tab, Return and Escape the method returns before calling the base handler, so
            // ComboBox's own key handling does not run for these keys. The event is not marked
            // handled here.
            if (e.Key == Key.Tab || e.Key == Key.Return)
            {
                IsDropDownOpen = false;
                EnsureSelection();
                return;
            }
            else if (e.Key == Key.Escape)
            {
                IsDropDownOpen = false;
                EnsureSelection();
                return;
            }
            else if (e.Key == Key.Down)
            {
                IsDropDownOpen = true;
            }

            base.OnPreviewKeyDown(e);
        }

        private void EnsureSelection()
        {
            // When nothing is selected, the first item is chosen. An existing selection is kept as
            // it is.
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            EnsureSelection();
            base.OnPreviewLostKeyboardFocus(e);
        }
    }
}
