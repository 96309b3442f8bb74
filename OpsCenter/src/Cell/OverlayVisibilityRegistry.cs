namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Who asked for a cell's overlay to be shown; an unloaded cell takes back all it asked for. In this version the
    /// cell sets its overlay itself (UpdateOverlayVisibility) and nothing registers here, so there is nothing to take back.
    /// </summary>
    public class OverlayVisibilityRegistry
    {
        public void UnregisterAll(object owner)
        {
        }
    }
}
