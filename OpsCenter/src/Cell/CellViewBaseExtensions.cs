using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>Keyboard focus for a cell view.</summary>
    public static class CellViewBaseExtensions
    {
        /// <summary>Gives the cell view the keyboard focus, so the keys go to its cell.</summary>
        public static void SetKeyboardFocus(this CellViewBase cellView)
        {
            cellView.Focusable = true;
            Keyboard.Focus(cellView);
        }
    }
}
