namespace Dranetia.Phoenix.EventViewer.Controls.SelectBoxControl
{
    /// <summary>
    /// The Implement ISelectBox interface provides a select name for the select component in the drop-down box.
    /// </summary>
    internal interface ISelectBox
    {
        /// <summary>
        /// The text shown for this item in the drop-down select box.
        /// </summary>
        string SelectName { get; }
    }
}
