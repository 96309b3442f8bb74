namespace Dranetia.Phoenix.Interfaces.Plugins
{
    /// <summary>
    /// What kind of plug-in a cell hosts (OverlayPlugin is another name of Overlay).
    /// </summary>
    public enum PluginType
    {
        Unknown,
        Regular,
        Content,
        Overlay,
        Map,
        Generic,
        LiveShared,
        UserControl,
        OverlayPlugin = Overlay
    }
}
