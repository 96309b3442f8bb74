// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum TabType
    {
        Investigation,
        TrafficXpert,
        Tiled,
        BlankMonitorWall,
        Standard,
        User,
        MonitorWall,
        Transportation,
        Spot,
        MonitorTab,
        Normal,
        Prime,
        Map,
        VIDEO,
        Playback,
        OneOff,
    }
}
