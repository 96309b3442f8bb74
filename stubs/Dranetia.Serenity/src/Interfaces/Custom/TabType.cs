// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces.Custom
{
    /// <summary>A tab's kind; the first (the value of a new tab) is the standard tab of video cells, also named Normal.</summary>
    public enum TabType
    {
        Standard,
        Investigation,
        TrafficXpert,
        Tiled,
        BlankMonitorWall,
        User,
        MonitorWall,
        Transportation,
        Spot,
        MonitorTab,
        Prime,
        Map,
        VIDEO,
        Playback,
        OneOff,
        Normal = Standard,
    }
}
