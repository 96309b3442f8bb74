namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// State of a cell while a source is dragged over the grid.
    /// </summary>
    public enum CellDropStatus
    {
        Empty,
        Vacant,
        Occupied,
        Dropped
    }
}
