// Stand-in for the video server's client SDK (Dranetia.Serenity): the kinds of device that views are sent to.
namespace Dranetia.Serenity.Resources.Custom
{
    public enum DestinationTypeEnum
    {
        Workstation,
        MonitorWall
    }
}
