namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>
    /// A cell hosting a plug-in: while true, the client (not the plug-in) takes what is dropped on it.
    /// </summary>
    public interface ICanBeDropTarget
    {
        bool MakeOpsCenterDropTarget { get; set; }
    }
}
