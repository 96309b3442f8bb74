namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>A helper that a video cell holds and cleans up when the cell is cleaned up.</summary>
    public interface ICellHelper
    {
        void CleanUp();
    }
}
