namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>PTZ configurations loaded per system; a cell's unload lets its system's configurations go.</summary>
    public interface IPtzConfigData
    {
        void UnloadConfigs(string systemId);
    }
}
