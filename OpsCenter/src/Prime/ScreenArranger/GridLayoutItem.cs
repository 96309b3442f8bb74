namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// One entry of the layout list (its DataContext is the layout's TabDefinitionModel): the element that a drag
    /// or a double-click on the list starts from.
    /// </summary>
    public class GridLayoutItem : TabListItemBase
    {
    }
}
