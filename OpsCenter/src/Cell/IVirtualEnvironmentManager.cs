namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>The cell's virtual environment helper: it follows the data source's events until unregistered.</summary>
    public interface IVirtualEnvironmentManager : ICellHelper
    {
        void UnregisterForDataSourceEvents();
    }
}
