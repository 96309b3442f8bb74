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
        MapPlugin,
        GenericPlugin,
        None,
        Map,
        Plugin,
        Overlay,
        OverlayPlugin,
        ContentPlugin,
        ExplorerTrigger,
        NoContentType,
        IPVideoSource,
        UserControl,
        UserWindow,
        VIDEO,
    }
}
