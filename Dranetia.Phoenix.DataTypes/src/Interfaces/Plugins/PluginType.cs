namespace Dranetia.Phoenix.Interfaces.Plugins
{
    /// <summary>
    /// What kind of plug-in a cell hosts. A content plug-in is one kind that the parts name Generic (the tab),
    /// Regular and Content (the plug-in lists) and Unknown (021's launch); OverlayPlugin is another name of Overlay.
    /// </summary>
    public enum PluginType
    {
        Generic,
        Unknown = Generic,
        Regular = Generic,
        Content = Generic,
        Overlay,
        Map,
        LiveShared,
        UserControl,
        OverlayPlugin = Overlay
    }
}
