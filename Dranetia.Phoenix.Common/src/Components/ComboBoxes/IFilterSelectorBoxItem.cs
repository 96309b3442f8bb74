namespace Dranetia.Phoenix.Common.Components.ComboBoxes
{
    /// <summary>
    /// An item of a filter selector box: the text the box shows while the item is selected.
    /// </summary>
    public interface IFilterSelectorBoxItem
    {
        string SelectionText { get; }
    }
}
