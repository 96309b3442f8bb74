namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Values for determing whether the TabSaveAsWindow is allow event Save As mode or Edit mode
    /// </summary>
    public enum TabSaveAsWindowMode
    {
        /// <summary>
        /// The window saves the tab as a new definition.
        /// </summary>
        SaveAs,
        /// <summary>
        /// The window changes an existing tab definition and does not create a new one.
        /// </summary>
        Edit
    }
}
