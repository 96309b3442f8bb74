// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum CellContentType
    {
        Video,
        Camera,
        Empty,
        DataSource,
        Device,
        None,
        Map,
        Plugin,
        // The client names a cell that shows a plug-in in several ways (a map or another plug-in dragged into a new
        // window, a collaborative tab's content plug-in, a multi-content start); all are the one plug-in cell kind
        // that the tab builds a plug-in cell for.
        MapPlugin = Plugin,
        GenericPlugin = Plugin,
        ContentPlugin = Plugin,
        UserControl = Plugin,
        UserWindow = Plugin,
        Overlay,
        OverlayPlugin,
        ExplorerTrigger,
        NoContentType,
        IPVideoSource,
        VIDEO,
    }
}
