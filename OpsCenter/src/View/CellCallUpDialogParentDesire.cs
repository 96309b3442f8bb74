namespace Dranetia.Phoenix.UI.View
{
    /// <summary>
    /// Defines whether a cell wants to activate a cell call up dialog, if the call leaves the
    /// decision to set the call up dialog to the cell's parent.
    /// </summary>
    public enum CellCallUpDialogParentDesire
    {
        /// <summary>
        /// The dialog will be set based on the SetCellCallUpDialog flags and the cell selection state of the cell's tab 
        /// and/or cell
        /// </summary>
        UseSelected,

        /// <summary>
        /// Wants call up dialog regardless of view and cell's selected state of the cell's tab and/or cell.
        /// </summary>
        WantsCellCallUpDialog,

        /// <summary>
        /// Does not want cell call up dialog regardless of view and cell's selected state of the cell's tab and/or cell.
        /// </summary>
        DoesNotWantCellCallUpDialog
    }
}
